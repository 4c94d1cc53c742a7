/*
 * Pins down the rules under the jobs by reaching each state quickly and then letting frames run.
 * Tests often set Global statics, call playLayerControl.TimeTick directly or build rings from a
 * prefab, then check scene objects, statics, PlayerPrefs and printed lines. The rules cover what
 * rings hold at a given ring count, colour changes and the diamond reward stretch, speed and
 * scoring, and prop timers. They also cover when a crash counts, diamond banking, the stop screen
 * and interstitials, the best score, and the shop's prices and unlocks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MainGame;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The rules the jobs rest on, through the scene and the game's own scripts.
public class RuleTests
{
    const string Plane = "SpherePivot/Sphere";
    const string Timers = "Canvas/playLayer/GroupTime/";
    const string Page = "Canvas/shopLayer/img_center/ScrollView/";

    /// <summary>
    /// Compares components exactly, unlike Quaternion's ==, which counts nearly equal rotations as
    /// equal, so even a tiny turn is caught.
    /// </summary>
    static bool Same(Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }

    [Fact]
    public void Rings_SixBrickPatterns_NoTurningBefore11_PropsByCountBand()
    {
        using var g = new Game();
        var prefab = (GameObject)Resources.Load("prefabs/Plane_0");
        var brick = (GameObject)Resources.Load("prefabs/xwcj_cj_02");
        var names = new[] { "sqw_leidian", "sqw_jt", "Box002", "sqw_zuanshi" };

        (HashSet<string> props, HashSet<int> patterns, int turning) Make(int count)
        {
            // The three calls differ only in this count, so any difference in props, patterns or
            // turning between them comes from the count in force when the rings are set up.
            Global.count = count;
            var rings = new List<Transform>();
            // 300 rings, so each random pattern and each prop of the band is almost sure to turn
            // up at least once.
            for (int i = 0; i < 300; i++)
            {
                GameObject ring = Object.Instantiate(prefab);
                ring.GetComponent<PlaneControl>().Obstacle(Color.white, brick, 0);
                rings.Add(ring.transform.Find("GameObject"));
            }
            // Rotations of each ring's inner GameObject before a tenth of a second runs; any ring
            // whose rotation then differs at all counts as turning.
            var before = rings.Select(r => r.rotation).ToList();
            g.Run("wait 0.1");
            var props = new HashSet<string>(names.Where(n => rings.Any(r => r.Find(n).gameObject.activeSelf)));
            // -1 stands for a ring showing the solid piece xwcj_cj_003, otherwise the value is the
            // number of brick clones, so 0 is an empty ring. At count 5 this gives six patterns:
            // empty, solid, and 4, 6, 8 or 9 bricks.
            var patterns = new HashSet<int>(rings.Select(r => r.Find("xwcj_cj_003").gameObject.activeSelf ? -1
                : Enumerable.Range(0, r.childCount).Count(i => r.GetChild(i).name == "xwcj_cj_02(Clone)")));
            int turning = rings.Where((r, i) => !Same(before[i], r.rotation)).Count();
            // Each ring's parent is the instance made above; destroying it leaves the next count's
            // rings alone in the scene.
            foreach (Transform r in rings) Object.Destroy(r.parent.gameObject);
            return (props, patterns, turning);
        }

        // At count 5 only shield and diamond props appear and no ring turns. Count 25 adds pulse
        // props but not speed props, and 40 adds speed props and turning rings.
        var low = Make(5);
        Assert.Equal(new HashSet<string> { "Box002", "sqw_zuanshi" }, low.props);
        Assert.Equal(new HashSet<int> { 0, -1, 4, 6, 8, 9 }, low.patterns);
        Assert.Equal(0, low.turning);
        var middle = Make(25);
        Assert.Contains("sqw_leidian", middle.props);
        Assert.DoesNotContain("sqw_jt", middle.props);
        var high = Make(40);
        Assert.Contains("sqw_jt", high.props);
        Assert.True(high.turning > 0);
    }

    [Fact]
    public void NewColourEveryTenRings_RewardStretchOfTenDiamondRingsAfterThirty()
    {
        using var g = new Game();
        g.StartRun();
        Transform plane = Game.Find("Plane").transform;
        // Children of Plane with the given clone name, read afresh on each call as rings come and
        // go.
        IEnumerable<Transform> Rings(string name) { return Enumerable.Range(0, plane.childCount).Select(plane.GetChild).Where(t => t.name == name); }
        // Colour switches, counted by the result: lines printed so far.
        int Colours() { return Regex.Matches(g.Log, "result:").Count; }

        // At the first reward ring (Plane_D), exactly 30 obstacle rings with a solid piece or
        // bricks have been laid. Three colours have been used, one per ten rings (30 / 10 = 3),
        // and the reward background is shown.
        Assert.True(g.WaitFor(() => Rings("Plane_D(Clone)").Any()));
        Assert.Equal(30, Rings("Plane_0(Clone)").Count(r => r.Find("GameObject/xwcj_cj_003").gameObject.activeSelf
            || r.Find("GameObject/xwcj_cj_02(Clone)") != null));
        Assert.Equal(3, Colours());
        Assert.True(Game.Shown("jiangliBg"));
        // By the fourth colour the reward stretch is complete: ten Plane_D rings, each with its
        // diamond shown.
        Assert.True(g.WaitFor(() => Colours() == 4));
        Assert.Equal(10, Rings("Plane_D(Clone)").Count());
        Assert.All(Rings("Plane_D(Clone)"), r => Assert.True(r.Find("GameObject/sqw_zuanshi").gameObject.activeSelf));
    }

    [Fact]
    public void CameraSpeedByCount_SpeedUpFasterGreenAndTwoPointsARing()
    {
        using var g = new Game();
        g.StartRun(1);
        // Camera speed in units per second, from the z distance covered over a wait.
        float Speed(float seconds)
        {
            float z = Game.CameraZ;
            g.Run("wait " + seconds);
            return (Game.CameraZ - z) / seconds;
        }
        // Trace: the base speed is about 3.6. The speed prop from TimeTick(2f) raises it to about
        // 5.4 (1.5 × 3.6), with two points per ring and the green score text. After it ends, 2.1
        // seconds in, speed is back to 3.6 with one point per ring and white text. At ring count
        // 90 the base is about 4.6.
        Assert.InRange(Speed(1), 3.55f, 3.65f);
        int count = Global.count, score = Global.score;
        Game.Get<playLayerControl>("Canvas/playLayer").TimeTick(2f);
        Assert.InRange(Speed(1.5f), 5.35f, 5.45f);
        Assert.True(Global.count > count);
        Assert.Equal(2 * (Global.count - count), Global.score - score);
        Assert.True(Game.Shown("Canvas/playLayer/txt_green_ob"));
        g.Run("wait 0.6");
        count = Global.count; score = Global.score;
        Assert.InRange(Speed(2), 3.55f, 3.65f);
        Assert.Equal(Global.count - count, Global.score - score);
        Assert.True(Game.Shown("Canvas/playLayer/txt_white_ob"));
        Global.count = 90;
        // A short wait before measuring lets the speed follow the new count.
        g.Run("wait 0.02");
        Assert.InRange(Speed(1), 4.55f, 4.65f);
    }

    [Fact]
    public void PropTimersStackAndRunOut()
    {
        using var g = new Game();
        g.StartRun(0.5f);
        var play = Game.Get<playLayerControl>("Canvas/playLayer");
        // Timer lengths follow the argument, as the checks below work out: 2 seconds of speed, 3
        // of pulse, 5 of shield (the Energy timer).
        play.TimeTick(5f);
        play.TimeTick(3f);
        play.TimeTick(2f);
        float Y(string timer) { return Game.Find(Timers + timer).transform.localPosition.y; }
        // Shown timers sit in slots 150 apart, at 315, 165 and 15, and close up as each one ends.
        // While they run, the collider and rotate tags are false.
        Assert.Equal(new[] { 315f, 165f, 15f }, new[] { Y("PulseTime"), Y("SpeedTime"), Y("EnergyTime") });
        Assert.False(Global.colliderTag);
        Assert.False(Global.rotateTag);
        // At 2.1 seconds the speed timer is gone and the other two move up one slot.
        g.Run("wait 2.1");
        Assert.False(Game.Shown(Timers + "SpeedTime"));
        Assert.Equal(new[] { 315f, 165f }, new[] { Y("PulseTime"), Y("EnergyTime") });
        // At 3.1 seconds the pulse ends and rotateTag is true again. The shield timer, now alone,
        // takes the top slot with 5 − 3.1 = 1.9 seconds left, hence the 1. prefix.
        g.Run("wait 1");
        Assert.False(Game.Shown(Timers + "PulseTime"));
        Assert.True(Global.rotateTag);
        Assert.Equal(315f, Y("EnergyTime"));
        Assert.StartsWith("1.", Game.Text(Timers + "EnergyTime"));
        // At 5.1 seconds the shield ends: colliderTag is set again and the shield's
        // effect_hudun_bao object shows on the craft.
        g.Run("wait 2");
        Assert.False(Game.Shown(Timers + "EnergyTime"));
        Assert.True(Global.colliderTag);
        Assert.True(Game.Shown(Plane + "/effect_hudun_bao"));
    }

    [Fact]
    public void CrashWhileShieldedOrPausedDoesNothing()
    {
        using var g = new Game();
        g.StartRun(1);
        // A five-second shield means the first crash is survived. 4.5 seconds later the shield is
        // over, yet a crash during pause still leaves the craft flying after continue. Only the
        // next crash in play brings the stop screen.
        Game.Get<playLayerControl>("Canvas/playLayer").TimeTick(5f);
        g.Run("hit xwcj_cj_p_01\nwait 1");
        Assert.True(Game.Shown(Plane));
        g.Run("wait 4.5\ntap Canvas/playLayer/btn_pause\nhit xwcj_cj_p_01\ntap Canvas/pauseLayer/btn_continue\nwait 1");
        Assert.True(Game.Shown(Plane));
        Assert.False(Game.Shown("Canvas/stopLayer"));
        g.Run("hit xwcj_cj_p_01\nwait 1");
        Assert.True(Game.Shown("Canvas/stopLayer"));
    }

    [Fact]
    public void DiamondsBankedAtCrash_SecondCrashAfterResumeBanksOnlyTheNewOnes()
    {
        using var g = new Game();
        g.StartRun();
        // True while an active diamond prop still has its inner sqw_zuanshi child, the one hit
        // below.
        bool DiamondAhead()
        {
            GameObject prop = GameObject.Find("sqw_zuanshi");
            return prop != null && prop.transform.Find("sqw_zuanshi") != null;
        }
        Assert.True(g.WaitFor(DiamondAhead));
        // Trace: one diamond, then a crash, banks 1 at once. After the rewarded resume, a second
        // diamond and crash make the run's total 2. The prefs rise only by the new one, 1 + 1 = 2,
        // not 1 + 2 = 3.
        g.Run("hit sqw_zuanshi\nhit xwcj_cj_p_01\nwait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Diamond"));
        g.Run("tap Canvas/stopLayer/btn_adv\nwait 0.5\ntouch 540 960");
        Assert.True(g.WaitFor(DiamondAhead));
        g.Run("hit sqw_zuanshi\nhit xwcj_cj_p_01\nwait 1");
        Assert.Equal(2, Global.diamond_count);
        Assert.Equal(2, PlayerPrefs.GetInt("Diamond"));
    }

    [Fact]
    public void FullStopBarShowsResults_InterstitialOnlyAfterAMinute()
    {
        using var g = new Game();
        g.StartRun(2);
        // Four seconds after a crash, the stop screen's bar has run out into the results, with no
        // interstitial in the first minute.
        g.Run("hit xwcj_cj_p_01\nwait 4");
        Assert.False(Game.Shown("Canvas/stopLayer"));
        Assert.True(Game.Shown("Canvas/playLayer/optGroup"));
        Assert.DoesNotContain("interstitial", g.Log);
        g.Run("tap Canvas/playLayer/optGroup/btn_restart\nwait 2\nhit xwcj_cj_p_01\nwait 1");
        // Setting a minute of play makes the stop screen's restart print an interstitial and reset
        // the play-time count to 0. This restart leads to the results rather than to a new run.
        Global.countTime = 60;
        Assert.Contains("interstitial", g.Run("tap Canvas/stopLayer/btn_restart"));
        Assert.Equal(0, Global.countTime);
        Assert.True(Game.Shown("Canvas/playLayer/optGroup"));
    }

    [Fact]
    public void BestScoreKept_NewRecordOnlyWhenBeaten()
    {
        using var g = new Game();
        // The first run, six seconds long, sets the best. The second crashes half a second in, so
        // the results show the old best in yellow digits with no new-record mark, and the saved
        // best stays.
        g.StartRun(6);
        g.Run("hit xwcj_cj_p_01\nwait 4");
        int best = PlayerPrefs.GetInt("HisScore");
        Assert.True(best > 0);
        g.Run("tap Canvas/playLayer/optGroup/btn_restart\nwait 0.5\nhit xwcj_cj_p_01\nwait 7");
        Assert.True(Game.Shown("Canvas/playLayer/groupBest"));
        Assert.False(Game.Shown("Canvas/playLayer/groupBest/new_record"));
        Assert.Equal(best.ToString(), Game.Digits("Canvas/playLayer/groupBest/txt_yellow_ob"));
        Assert.Equal(best, PlayerPrefs.GetInt("HisScore"));
    }

    [Fact]
    public void ShopTooFewDiamondsFadesInTipAndUnlocksNothing()
    {
        using var g = new Game();
        PlayerPrefs.SetInt("Diamond", 200);
        var tip = Game.Get<UnityEngine.UI.Image>("Canvas/shopLayer/img_center/Tips");
        // With 200 diamonds, unlocking item_1 fails: the tip fades in within half a second and out
        // again within three more.
        g.Run("wait 3.5\ntap Canvas/beginLayer/opGroup/btn_shop\ntap " + Page + "page_0/item_1\ntap Canvas/shopLayer/img_top/btn_original_price\nwait 0.5");
        Assert.True(tip.color.a > 0.2f);
        g.Run("wait 3");
        Assert.Equal(0, tip.color.a);
        // The random unlock, which costs 250 in the next test, fails the same way. The tip shows,
        // no draw mask appears, and the diamonds and the lock are unchanged.
        g.Run("tap Canvas/shopLayer/img_bottom/btn_unlock\nwait 0.5");
        Assert.True(tip.color.a > 0.2f);
        Assert.False(Game.Shown("Canvas/shopLayer/img_mask"));
        Assert.Equal(200, PlayerPrefs.GetInt("Diamond"));
        Assert.True(Game.Shown(Page + "page_0/item_1/img_lock"));
    }

    [Fact]
    public void ShopRandomUnlockWinsALockedSkinOfThePage_PageTwoCountsAds()
    {
        using var g = new Game();
        PlayerPrefs.SetInt("Diamond", 250);
        // Trace: 250 − 250 leaves 0 and the mask covers the draw. Once it lifts, the won skin is
        // unlocked and equipped; it is one of items 1 to 8 of page_0.
        g.Run("wait 3.5\ntap Canvas/beginLayer/opGroup/btn_shop\ntap Canvas/shopLayer/img_bottom/btn_unlock");
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.True(Game.Shown("Canvas/shopLayer/img_mask"));
        Assert.True(g.WaitFor(() => !Game.Shown("Canvas/shopLayer/img_mask"), 5));
        int won = int.Parse(PlayerPrefs.GetString("equip_shop_id"));
        Assert.InRange(won, 1, 8);
        Assert.False(Game.Shown(Page + "page_0/item_" + won + "/img_lock"));

        // Skins on page_1 such as item_11 have no diamond unlock. They take two ad views, counted
        // down 2, 1, and the second view unlocks and equips item 11.
        g.Run("drag Canvas/shopLayer/img_center/ScrollView -400\ntap " + Page + "page_1/item_11");
        Assert.False(Game.Shown("Canvas/shopLayer/img_bottom/btn_unlock"));
        Assert.Equal("2", Game.Text("Canvas/shopLayer/img_top/btn_adv_count/Text"));
        g.Run("tap Canvas/shopLayer/img_top/btn_adv_count\nwait 0.1");
        Assert.Equal("1", Game.Text("Canvas/shopLayer/img_top/btn_adv_count/Text"));
        Assert.True(Game.Shown(Page + "page_1/item_11/img_lock"));
        g.Run("tap Canvas/shopLayer/img_top/btn_adv_count\nwait 0.1");
        Assert.Equal("11", PlayerPrefs.GetString("equip_shop_id"));
        Assert.False(Game.Shown(Page + "page_1/item_11/img_lock"));
    }

    [Fact]
    public void RemoveAdsBoughtOnceTheStoreIsPaid()
    {
        using var g = new Game();
        g.Run("wait 3.5");
        // Unlike J10's unpaid tap, once the store is paid the remove-ads button grants the removal
        // at once and hides the banner.
        UnityPurchasing.PayForTest("selnera_space_vortex_004");
        Assert.Contains("banner hidden", g.Run("tap Canvas/beginLayer/opGroup/btn_dropAdv"));
        Assert.True(ADManager.instance.isRemovedAds);
    }
}
