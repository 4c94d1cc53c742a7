/*
 * Drives one fresh Game per job through scripted player commands (wait, touch, tap, swipe, drag,
 * hit and send a message) and checks the outcome on scene objects, Global statics, PlayerPrefs and
 * the lines the game prints. Run returns only the output of its own commands, so Contains checks
 * on it are tied to that step, while g.Log holds everything since launch. Relaunch keeps the same
 * prefs file, which is how saved values are checked across a restart, and disposing each Game also
 * fails the job if any exception was printed.
 */
using MainGame;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One test a job of ../shared/GAME.md, through the scene and the game's own scripts.
public class JobTests
{
    /// <summary>
    /// The craft; its child feixingqi_01 holds the renderer whose texture shows the equipped skin.
    /// </summary>
    const string Plane = "SpherePivot/Sphere";

    [Fact]
    public void J1_LogoPlaysThenStartScreenWithPlaneAndBanner()
    {
        using var g = new Game();
        g.Run("wait 1");
        Assert.True(Game.Shown("Canvas/logo"));
        Assert.False(Game.Shown("Canvas/beginLayer"));
        // This brings the total to 3.5 seconds, by which point the logo has given way to the start
        // screen. The banner line must be printed within these last 2.5 seconds, since Run returns
        // only what they printed.
        string log = g.Run("wait 2.5");
        Assert.False(Game.Shown("Canvas/logo"));
        Assert.True(Game.Shown("Canvas/beginLayer"));
        Assert.True(Game.Shown(Plane + "/feixingqi_01"));
        Assert.Contains("banner shown", log);
    }

    [Fact]
    public void J2_StartScreenDiamondsSettingsVoiceAndOkTip()
    {
        using var g = new Game();
        // The diamond count is written to prefs and then read by the relaunched player, the same
        // way a value saved in an earlier session would be.
        PlayerPrefs.SetInt("Diamond", 30);
        g.Relaunch();
        g.Run("wait 3.5");
        Assert.Equal("30", Game.Text("Canvas/beginLayer/Diamond/txt_diamond"));
        g.Run("tap Canvas/beginLayer/btn_set");
        Assert.True(Game.Shown("Canvas/beginLayer/setGroup"));
        Assert.False(Game.Shown("Canvas/beginLayer/opGroup"));
        g.Run("tap Canvas/beginLayer/setGroup/btn_voice\nwait 0.1");
        Assert.True(Game.Shown("Canvas/beginLayer/setGroup/btn_voice/img_mute"));
        Assert.True(Game.Get<AudioSource>("MainControl").mute);
        // Relaunch keeps the prefs file, so the mute chosen above must survive. The mute mark is
        // back once settings reopen, and the craft's own AudioSource is muted too, not only the
        // music on MainControl.
        g.Relaunch();
        g.Run("wait 3.5\ntap Canvas/beginLayer/btn_set");
        Assert.True(Game.Shown("Canvas/beginLayer/setGroup/btn_voice/img_mute"));
        Assert.True(Game.Get<AudioSource>(Plane).mute);

        var sphere = Game.Get<SphereControl>(Plane);
        // A FinishedTip message to the start screen raises the ok tip, and the game stays not
        // ready while the tip is up.
        g.Run("send FinishedTip Canvas/beginLayer");
        Assert.True(Game.Shown("Canvas/beginLayer/ok_tip"));
        Assert.False(sphere.getGameState());
        g.Run("tap Canvas/beginLayer/ok_tip/ok\nwait 0.5");
        Assert.False(Game.Shown("Canvas/beginLayer/ok_tip"));
        Assert.False(sphere.getGameState());
        // The game becomes ready only between 0.5 and 1.1 seconds after ok is tapped: still false
        // at 0.5, true after the next 0.6.
        g.Run("wait 0.6");
        Assert.True(sphere.getGameState());
    }

    [Fact]
    public void J3_TouchStartsRunSwipeTurnsCameraFliesRingsAndScoreClimb()
    {
        using var g = new Game();
        g.Run("wait 3.5");
        var music = Game.Get<AudioSource>("MainControl");
        Assert.Equal("menu", music.clip.name);
        float z = Game.CameraZ;
        // Of the two touches, only the one at mid-screen (y 960) starts the run; the one at y 300
        // leaves the start screen up.
        g.Run("touch 540 300");
        Assert.True(Game.Shown("Canvas/beginLayer"));
        g.Run("touch 540 960");
        Assert.False(Game.Shown("Canvas/beginLayer"));
        Assert.True(Game.Shown("Canvas/playLayer/btn_pause"));
        Vector3 before = Game.Find(Plane).transform.position;
        // A 300-pixel swipe to the left must move the craft more than 0.1 units toward negative x.
        g.Run("swipe 540 960 -300");
        Assert.True(Game.Find(Plane).transform.position.x - before.x < -0.1f);
        // A ring and a tunnel segment just behind the camera, a little off the track's axis, are passed and hidden.
        Transform ring = Game.Find("Plane").transform.GetChild(0), segment = Game.Find("Plane").transform.GetChild(1);
        ring.position = segment.position = new Vector3(0, 0.05f, Game.CameraZ - 0.5f);
        g.Run("wait 0.1");
        Assert.False(ring.gameObject.activeSelf);
        Assert.False(segment.gameObject.activeSelf);
        // Eight seconds later several checks must hold. The camera is over 25 units on, and Plane
        // has more than ten children. More than five rings have been counted. The digit sprites
        // spell Global.score, and the music has switched from the menu clip to the run clip.
        g.Run("wait 8");
        Assert.True(Game.CameraZ > z + 25);
        Assert.True(Game.Find("Plane").transform.childCount > 10);
        Assert.True(Global.count > 5);
        Assert.Equal(Global.score.ToString(), Game.Digits("Canvas/playLayer/txt_white_ob"));
        Assert.Equal("run", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void J4_PropsDiamondPulseSpeedAndShield()
    {
        using var g = new Game();
        g.StartRun();
        // Raising the ring count to 31 gets props of higher bands into new rings sooner. RuleTests
        // sees pulse props at count 25 and speed props at 40, and the count keeps climbing as
        // rings are passed during the waits.
        Global.count = 31;
        Assert.True(g.WaitFor(() => GameObject.Find("sqw_zuanshi") != null));
        g.Run("hit sqw_zuanshi");
        Assert.Equal("1", Game.Text("Canvas/playLayer/Diamond/txt_diamond"));

        Assert.True(g.WaitFor(() => GameObject.Find("sqw_leidian") != null));
        g.Run("hit sqw_leidian");
        Assert.True(Game.Shown("Canvas/playLayer/GroupTime/PulseTime"));
        // While the pulse timer runs, Global.rotateTag is false; RuleTests shows it back to true
        // when that timer ends.
        Assert.False(Global.rotateTag);

        Assert.True(g.WaitFor(() => GameObject.Find("sqw_jt") != null));
        g.Run("hit sqw_jt");
        Assert.True(Game.Shown("Canvas/playLayer/GroupTime/SpeedTime"));
        // The speed prop's green score text must be up within two seconds.
        Assert.True(g.WaitFor(() => Game.Shown("Canvas/playLayer/txt_green_ob"), 2));

        Assert.True(g.WaitFor(() => GameObject.Find("Box002") != null));
        // A shield prop is taken, then the craft hits a brick a tenth of a second later. After a
        // second the craft is still shown, no stop screen has come, and the brick clones are half
        // transparent (alpha 0.5).
        g.Run("hit Box002\nwait 0.1\nhit xwcj_cj_p_01\nwait 1");
        Assert.True(Game.Shown("Canvas/playLayer/GroupTime/EnergyTime"));
        Assert.True(Game.Shown(Plane));
        Assert.False(Game.Shown("Canvas/stopLayer"));
        Assert.Equal(0.5f, GameObject.Find("xwcj_cj_02(Clone)").GetComponent<Renderer>().material.color.a);
        // The shield timer is gone within 6.1 seconds of the shield being taken (0.1 + 1 + 5).
        g.Run("wait 5");
        Assert.False(Game.Shown("Canvas/playLayer/GroupTime/EnergyTime"));
    }

    [Fact]
    public void J5_CrashStopScreenRewardedResumeOnceThenResults()
    {
        using var g = new Game();
        g.StartRun(6);
        g.Run("hit xwcj_cj_p_01");
        // The ring the craft hit, kept so it can be checked after the rewarded resume.
        GameObject ring = Game.Get<SphereControl>(Plane).getColliderParent();
        g.Run("wait 1");
        Assert.True(Game.Shown("Canvas/stopLayer"));
        Assert.True(Game.Get<UnityEngine.UI.Image>("Canvas/stopLayer/btn_adv/progress_bar").fillAmount > 0);
        g.Run("tap Canvas/stopLayer/btn_adv\nwait 0.5");
        // Unity's == treats a destroyed object as null, so this passes once the resume has
        // destroyed the ring that was hit.
        Assert.True(ring == null);
        Assert.False(Game.Shown("Canvas/stopLayer"));
        Assert.True(Game.Shown("Canvas/playLayer/btn_pause"));
        Assert.True(Game.Shown(Plane));
        // A new touch restarts play. The second crash of the run brings no stop screen after a
        // second. It goes straight to the results, with a new record, the score saved as HisScore
        // and the same score drawn in yellow digits.
        g.Run("touch 540 960\nwait 2\nhit xwcj_cj_p_01\nwait 1");
        Assert.False(Game.Shown("Canvas/stopLayer"));
        Assert.True(Game.Shown("Canvas/playLayer/groupBest/new_record"));
        Assert.Equal(Global.score, PlayerPrefs.GetInt("HisScore"));
        Assert.Equal(Global.score.ToString(), Game.Digits("Canvas/playLayer/groupBest/txt_yellow_ob"));
    }

    [Fact]
    public void J6_ResultsScreenGoogleRestartAndBack()
    {
        using var g = new Game();
        g.StartRun(4);
        // Four seconds after the crash the stop screen has run out and the results (optGroup) are
        // shown, as RuleTests also checks.
        g.Run("hit xwcj_cj_p_01\nwait 4");
        Assert.True(Game.Shown("Canvas/playLayer/optGroup"));
        // The Google button's effect is seen only as the open line it prints for the store page.
        Assert.Contains("open https://play.google.com/store/apps/details", g.Run("tap Canvas/playLayer/optGroup/btn_google"));
        float z = Game.CameraZ;
        // Restart moves the camera back and goes straight into a run. No start screen appears, no
        // touch is needed, and over 3 units are covered in the next second.
        g.Run("tap Canvas/playLayer/optGroup/btn_restart\nwait 1");
        Assert.True(Game.CameraZ < z);
        Assert.False(Game.Shown("Canvas/beginLayer"));
        Assert.False(Game.Shown("Canvas/playLayer/optGroup"));
        Assert.True(Game.Shown("Canvas/playLayer/btn_pause"));
        z = Game.CameraZ;
        g.Run("wait 1");
        Assert.True(Game.CameraZ > z + 3);
        // After a crash and seven seconds the results are up; btn_share there returns to the start
        // screen and hides the play layer.
        g.Run("hit xwcj_cj_p_01\nwait 7\ntap Canvas/playLayer/optGroup/btn_share\nwait 0.5");
        Assert.True(Game.Shown("Canvas/beginLayer"));
        Assert.False(Game.Shown("Canvas/playLayer"));
    }

    [Fact]
    public void J7_PauseStopsTimeAndMusicContinueVoiceRemoveAdsMainMenu()
    {
        using var g = new Game();
        g.StartRun(2);
        var music = Game.Get<AudioSource>("MainControl");
        g.Run("tap Canvas/playLayer/btn_pause");
        Assert.True(Game.Shown("Canvas/pauseLayer"));
        // The wait keeps running frames, so an unchanged camera z and stopped music show that the
        // run itself is frozen at time scale 0.
        float z = Game.CameraZ;
        g.Run("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(z, Game.CameraZ);
        Assert.False(music.isPlaying);
        g.Run("tap Canvas/pauseLayer/btn_voice");
        // The pause screen's voice button saves mute as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("mute"));
        // Without a test payment, the remove-ads button only prints a not paid line.
        Assert.Contains("not paid", g.Run("tap Canvas/pauseLayer/btn_dropadv"));
        g.Run("tap Canvas/pauseLayer/btn_continue\nwait 1");
        Assert.False(Game.Shown("Canvas/pauseLayer"));
        Assert.True(Game.CameraZ > z + 3);
        Assert.True(music.isPlaying);
        g.Run("tap Canvas/playLayer/btn_pause\ntap Canvas/pauseLayer/btn_menu\nwait 0.5");
        // Going to the menu from pause puts the time scale back to 1 and clears Global.runTag.
        Assert.Equal(1, Time.timeScale);
        Assert.True(Game.Shown("Canvas/beginLayer"));
        Assert.False(Game.Shown("Canvas/playLayer"));
        Assert.False(Global.runTag);
    }

    [Fact]
    public void J8_ShopPagesMarksUnlockForDiamondsEquipAdAndBack()
    {
        using var g = new Game();
        // Set before the first frame, so the start screen and the shop read 550. Trace: 550 plus
        // 50 from the shop's ad button gives 600, then unlocking item_2 for 500 leaves 100.
        PlayerPrefs.SetInt("Diamond", 550);
        g.Run("wait 3.5");
        // Opening the shop hides both the banner and the start screen.
        Assert.Contains("banner hidden", g.Run("tap Canvas/beginLayer/opGroup/btn_shop\nwait 0.1"));
        Assert.False(Game.Shown("Canvas/beginLayer"));
        Assert.Equal(9, Game.Find("Canvas/shopLayer/img_center/ScrollView/page_1").transform.childCount);
        // Dragging 400 pixels left moves to page_1 and lights toggle child 2. On reopening, page_0
        // is back at x 0 with child 1 lit, so the toggle children run one ahead of the page index.
        g.Run("drag Canvas/shopLayer/img_center/ScrollView -400");
        Assert.True(Game.Find("Canvas/shopLayer/toggle_panel").transform.GetChild(2).GetComponent<UnityEngine.UI.Toggle>().isOn);
        g.Run("tap Canvas/shopLayer/img_top/btn_back\nwait 1\ntap Canvas/beginLayer/opGroup/btn_shop");
        Assert.True(Game.Find("Canvas/shopLayer/toggle_panel").transform.GetChild(1).GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.Equal(0, Game.Find("Canvas/shopLayer/img_center/ScrollView/page_0").transform.localPosition.x);

        g.Run("tap Canvas/shopLayer/img_bottom/btn_adv\nwait 0.1");
        Assert.Equal("600", Game.Text("Canvas/shopLayer/img_top/txt_diamond"));
        g.Run("tap Canvas/shopLayer/img_center/ScrollView/page_0/item_2");
        Assert.True(Game.Shown("Canvas/shopLayer/img_top/btn_original_price"));
        g.Run("tap Canvas/shopLayer/img_top/btn_original_price");
        Assert.Equal(100, PlayerPrefs.GetInt("Diamond"));
        Assert.False(Game.Shown("Canvas/shopLayer/img_center/ScrollView/page_0/item_2/img_lock"));
        Assert.True(Game.Shown("Canvas/shopLayer/img_center/ScrollView/page_0/item_2/img_choose"));
        // Buying also equips the skin: the lock goes, the choose mark shows and the craft's
        // texture becomes feiji_2.
        Assert.Equal("feiji_2", PlaneTexture());

        // Leaving the shop shows the banner again and a start screen that is ready to play.
        Assert.Contains("banner shown", g.Run("tap Canvas/shopLayer/img_top/btn_back\nwait 1"));
        Assert.True(Game.Shown("Canvas/beginLayer"));
        Assert.True(Game.Get<SphereControl>(Plane).getGameState());
        // The equipped skin must still be on after a relaunch.
        g.Relaunch();
        g.Run("wait 3.5");
        Assert.Equal("feiji_2", PlaneTexture());
    }

    static string PlaneTexture()
    {
        // Reads the name of the shared material's main texture, the one the equipped skin sets.
        return Game.Get<Renderer>(Plane + "/feixingqi_01").sharedMaterial.GetTexture("_MainTex").name;
    }

    [Fact]
    public void J9_SignInAtStartRankShowsBoardWithNewBest()
    {
        using var g = new Game();
        Assert.Contains("signed in", g.Run("wait 3.5"));
        // A full run: start, six seconds of play, a crash, four seconds to the results, then share
        // back to the start screen. By then the run's score must have been saved as the best.
        g.Run("touch 540 960\nwait 6\nhit xwcj_cj_p_01\nwait 4\ntap Canvas/playLayer/optGroup/btn_share\nwait 0.5");
        Assert.True(PlayerPrefs.GetInt("HisScore") > 0);
        // The rank button prints the board, with the local player first at that best score.
        Assert.Contains("1. local " + PlayerPrefs.GetInt("HisScore"), g.Run("tap Canvas/beginLayer/opGroup/btn_rank"));
    }

    [Fact]
    public void J10_RemoveAdsUnpaidThenRestoredForGood()
    {
        using var g = new Game();
        // Without payment, the remove-ads button leaves ads on.
        g.Run("wait 3.5\ntap Canvas/beginLayer/opGroup/btn_dropAdv");
        Assert.False(ADManager.instance.isRemovedAds);
        // PayForTest marks the remove-ads product as paid, so the restore button in settings
        // grants it and hides the banner.
        UnityPurchasing.PayForTest("selnera_space_vortex_004");
        Assert.Contains("banner hidden", g.Run("tap Canvas/beginLayer/btn_set\ntap Canvas/beginLayer/setGroup/btn_restore"));
        Assert.True(ADManager.instance.isRemovedAds);
        g.Relaunch();
        // After a relaunch the purchase still holds: no banner appears through start, run and
        // crash.
        Assert.DoesNotContain("banner shown", g.Run("wait 3.5\ntouch 540 960\nwait 2\nhit xwcj_cj_p_01\nwait 1"));
        // Sixty seconds of play is what makes a restart from the stop screen show an interstitial
        // (see RuleTests). With ads removed none is printed, and the results appear instead.
        Global.countTime = 60;
        Assert.DoesNotContain("interstitial", g.Run("tap Canvas/stopLayer/btn_restart"));
        Assert.True(Game.Shown("Canvas/playLayer/optGroup"));
    }

    [Fact]
    public void J11_AnalyticsInitialisedProgressionStartAndCompleteWithScore()
    {
        using var g = new Game();
        // Both lines are printed while the Game is built, before any command runs. The Start
        // progression event must follow straight after the initialized line, with only the log's
        // prefix token (\S+) between them.
        Assert.Matches("initialized\\s+\\S+ progression Start Space Vortex", g.Log);
        g.StartRun(5);
        g.Run("hit xwcj_cj_p_01\nwait 4");
        // The Complete event carries the run's final score.
        Assert.Contains("progression Complete Space Vortex score " + Global.score, g.Log);
    }

    [Fact]
    public void J12_CameraZoomsToFortyForHalfASecond()
    {
        using var g = new Game();
        g.Run("wait 3.5");
        // A handleCamera message to the main camera narrows the view to 40 degrees.
        g.Run("send handleCamera Main Camera");
        Assert.Equal(40, Camera.main.fieldOfView);
        g.Run("wait 0.4");
        Assert.Equal(40, Camera.main.fieldOfView);
        // The zoom lasts between 0.4 and 0.6 seconds before the view returns to 60.
        g.Run("wait 0.2");
        Assert.Equal(60, Camera.main.fieldOfView);
    }
}
