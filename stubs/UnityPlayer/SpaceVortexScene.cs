// Stand-in for the scene and prefabs that Unity would load: builds in code the scene the scripts expect
// (../shared/GAME.md, "The scene the scripts expect"), with the inspector's links, and registers the prefabs.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class SpaceVortexScene
{
    // The child at path under parent (or a root), made with the missing objects on the way.
    static GameObject Make(GameObject parent, string path, bool active = true)
    {
        GameObject go = parent;
        foreach (string name in path.Split('/'))
        {
            Transform found = go == null ? null : go.transform.Find(name);
            if (found != null) { go = found.gameObject; continue; }
            var child = new GameObject(name);
            if (go != null) child.transform.SetParent(go.transform);
            // Unity's SetParent keeps the world position by default, so the local position is
            // zeroed after it to put the child on its parent.
            child.transform.localPosition = Vector3.zero;
            go = child;
        }
        // Only the last object of the path gets this flag: after Make(begin, "ok_tip", false),
        // Btn(begin, "ok_tip/ok") leaves ok_tip hidden and makes ok itself active.
        go.SetActive(active);
        return go;
    }

    static Button Btn(GameObject parent, string path, bool active = true) { return Make(parent, path, active).AddComponent<Button>(); }

    static Text Txt(GameObject parent, string path, string text = "", bool active = true)
    {
        Text t = Make(parent, path, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static AudioClip[] Clips(params string[] names)
    {
        var clips = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip { name = names[i] };
        return clips;
    }

    static UIAtlasFontNumber Number(GameObject parent, string path, Sprite[] digits)
    {
        var number = Make(parent, path).AddComponent<UIAtlasFontNumber>();
        number.m_numberSprites = digits;
        number.m_prefab = Make(number.gameObject, "digit", false);
        number.m_prefab.AddComponent<Image>();
        return number;
    }

    public static void Build()
    {
        GameObject camera = Make(null, "Main Camera");
        camera.transform.position = new Vector3(0, 0, -1.75f);
        Camera cam = camera.AddComponent<Camera>();
        cameraFollow follow = camera.AddComponent<cameraFollow>();
        follow.m_maiChong = Make(null, "maiChong").transform;
        follow.m_speedLine = Make(null, "speedLine").transform;
        follow.m_jiangliBg = Make(null, "jiangliBg", false).transform;

        GameObject sphere = Make(Make(null, "SpherePivot"), "Sphere");
        sphere.transform.localPosition = new Vector3(0, -0.32f, -0.46f);
        sphere.transform.eulerAngles = new Vector3(-105, 0, 0);
        SphereControl sc = sphere.AddComponent<SphereControl>();
        sphere.AddComponent<AudioSource>();
        sphere.AddComponent<Collider>();
        sc.effectAudio = Clips("diamond", "pulse", "energy", "speed", "dead", "ring");
        sc.c = cam;
        sc.energy_effect = Make(sphere, "energy_effect", false);
        sc.pluse_effect = Make(sphere, "pluse_effect", false);
        sc.speed_effect = Make(sphere, "speed_effect", false);
        sc.dead_effect = Make(sphere, "dead_effect", false);
        sc.jiasu_qiliu = Make(sphere, "jiasu_qiliu", false);
        sc.effect_hudun_bao = Make(sphere, "effect_hudun_bao", false);
        sc.effect_reward_speed_up = Make(sphere, "effect_reward_speed_up", false);
        // Unity's Material has no constructor without a shader; here one is made bare, with only a
        // name and a texture.
        var planeMaterial = new Material { name = "feiji" };
        planeMaterial.mainTexture = new Texture { name = "feiji_0" };
        Make(sphere, "feixingqi_01").AddComponent<MeshRenderer>().sharedMaterial = planeMaterial;
        follow.m_Sphere = sphere.transform;

        GameObject plane = Make(null, "Plane");
        GameObject plane1 = Make(null, "Plane_1");
        follow.m_Plane = plane.transform;
        follow.m_Plane1 = plane1.transform;
        ChuChangEffect chuChang = plane1.AddComponent<ChuChangEffect>();
        chuChang.effectGuang = new GameObject[14];
        for (int i = 0; i < 14; i++) chuChang.effectGuang[i] = Make(plane1, "effectGuang/guang_" + i, false);
        for (int i = 0; i < 4; i++)
        {
            GameObject segment = Make(plane1, "PlaneModule_" + i);
            segment.transform.position = new Vector3(0, 0, 3 * i);
            segment.AddComponent<PlaneModuleControl>();
        }

        GameObject main = Make(null, "MainControl");
        mainControl mc = main.AddComponent<mainControl>();
        main.AddComponent<AudioSource>();
        mc.m_sphere = sphere;
        mc.m_plane = plane;
        mc.m_plane_1 = plane1;
        mc.m_camera = camera;
        mc.bgAudio = Clips("menu", "run");

        Make(null, "ADManager").AddComponent<MainGame.ADManager>();
        Make(null, "GameServiceHelper").AddComponent<GameServiceHelper>();

        GameObject canvas = Make(null, "Canvas");
        canvas.transform.position = new Vector3(0, 0, -0.75f);
        mc.m_canvas = canvas;
        sc.m_canvas = canvas;
        RollyCanvas rolly = canvas.AddComponent<RollyCanvas>();
        rolly.m_plane = plane.transform;
        rolly.m_plane_1 = plane1;
        rolly.m_sphere = sphere.transform;
        rolly.m_mainControl = main.transform;

        GameObject logo = Make(canvas, "logo");
        VideoPlayer video = logo.AddComponent<VideoPlayer>();
        // VideoClip.length is read-only in Unity; here the clip's length is set directly to three
        // seconds.
        video.clip = new VideoClip { name = "logo", length = 3 };
        logo.AddComponent<LogoPlayer>().videoPlayer = video;

        BuildBeginLayer(canvas);
        BuildPlayLayer(canvas);
        BuildPauseLayer(canvas, main);
        BuildStopLayer(canvas);
        BuildShopLayer(canvas);

        GameObject buttonAudio = Make(canvas, "ButtonAudio");
        buttonAudio.AddComponent<AudioSource>();
        buttonAudio.AddComponent<ButtonAudioManager>();

        BuildPrefabs();
    }

    static void BuildBeginLayer(GameObject canvas)
    {
        GameObject begin = Make(canvas, "beginLayer");
        begin.AddComponent<beginLayerControl>();
        // Low on the screen: a fifth of its height up, as the camera sees it.
        Make(begin, "GameObjectFlag").transform.localPosition = new Vector3(0, -0.35f, 0);
        Txt(begin, "Diamond/txt_diamond", "0");
        Btn(begin, "btn_set");
        Btn(begin, "opGroup/btn_rank");
        Btn(begin, "opGroup/btn_shop");
        Btn(begin, "opGroup/btn_dropAdv");
        Btn(begin, "setGroup/btn_voice");
        Make(begin, "setGroup/btn_voice/img_mute");
        Make(begin, "setGroup/btn_voice/img_voice");
        Btn(begin, "setGroup/btn_restore");
        Make(begin, "progress_bg/group");
        Make(begin, "ok_tip", false);
        Btn(begin, "ok_tip/ok");
    }

    static void BuildPlayLayer(GameObject canvas)
    {
        GameObject play = Make(canvas, "playLayer", false);
        playLayerControl control = play.AddComponent<playLayerControl>();
        Txt(play, "Diamond/txt_diamond", "0");
        Txt(play, "CurrentScore", "0");
        Btn(play, "optGroup/btn_google");
        Btn(play, "optGroup/btn_restart");
        Btn(play, "optGroup/btn_share");
        Make(play, "groupBest/new_record");
        Btn(play, "btn_pause");
        Make(play, "btn_pause/img_lan");
        Make(play, "speed/font_speed", false).AddComponent<Animator>();
        Txt(play, "GroupTime/SpeedTime", "", false);
        Txt(play, "GroupTime/PulseTime", "", false);
        Txt(play, "GroupTime/EnergyTime", "", false);
        var digits = new Sprite[10];
        for (int i = 0; i < 10; i++) digits[i] = new Sprite { name = i.ToString() };
        control.txt_white_ob = Number(play, "txt_white_ob", digits).gameObject;
        control.txt_green_ob = Number(play, "txt_green_ob", digits).gameObject;
        control.txt_yellow_ob = Number(play, "groupBest/txt_yellow_ob", digits).gameObject;
    }

    static void BuildPauseLayer(GameObject canvas, GameObject main)
    {
        GameObject pause = Make(canvas, "pauseLayer", false);
        pause.AddComponent<pauseLayerControl>().mainObj = main;
        foreach (string button in new[] { "btn_pause", "btn_continue", "btn_menu" })
        {
            Btn(pause, button);
            Make(pause, button + "/img_choose", false);
        }
        Btn(pause, "btn_voice");
        Make(pause, "btn_voice/img_mute");
        Make(pause, "btn_voice/img_voice");
        Btn(pause, "btn_dropadv");
    }

    static void BuildStopLayer(GameObject canvas)
    {
        GameObject stop = Make(canvas, "stopLayer", false);
        stop.AddComponent<stopLayerControl>();
        Btn(stop, "btn_adv");
        Make(stop, "btn_adv/progress_bar").AddComponent<Image>().fillAmount = 0;
        Btn(stop, "btn_restart");
    }

    static void BuildShopLayer(GameObject canvas)
    {
        GameObject shop = Make(canvas, "shopLayer", false);
        shopLayerControl control = shop.AddComponent<shopLayerControl>();
        Btn(shop, "img_top/btn_back");
        Txt(shop, "img_top/txt_diamond", "0");
        Btn(shop, "img_top/btn_adv_count");
        Txt(shop, "img_top/btn_adv_count/Text");
        Btn(shop, "img_top/btn_original_price");
        Txt(shop, "img_top/btn_original_price/Text");
        Btn(shop, "img_bottom/btn_adv");
        Btn(shop, "img_bottom/btn_unlock").gameObject.AddComponent<Image>();
        Txt(shop, "img_bottom/btn_unlock/Text");
        Make(shop, "img_bottom/btn_unlock/Image").AddComponent<Image>();
        Make(shop, "img_center/Tips").AddComponent<Image>().color = new Color(1, 1, 1, 0);
        PageView pageView = Make(shop, "img_center/ScrollView").AddComponent<PageView>();
        Make(shop, "img_mask", false).AddComponent<Image>();

        control.toggle_panel = Make(shop, "toggle_panel");
        PageViewMark mark = control.toggle_panel.AddComponent<PageViewMark>();
        mark.toggleGroup = control.toggle_panel.AddComponent<ToggleGroup>();
        mark.togglePrefab = Make(control.toggle_panel, "toggle", false).AddComponent<Toggle>();
        mark.togglePrefab.group = mark.toggleGroup;
        mark.pageView = pageView;

        control.getDiamondEffect = Make(shop, "getDiamondEffect", false);
        control.defPage = Make(shop, "defPage", false);
        control.gridItem = Make(shop, "gridItem", false);
        control.gridItem.AddComponent<Button>();
        Make(control.gridItem, "img_lock");
        Make(control.gridItem, "img_choose", false);
        Make(control.gridItem, "img_lock_choose", false);
        Make(control.gridItem, "img_goods").AddComponent<Image>();
        Make(control.gridItem, "img_shake_kuang", false);
    }

    static GameObject Prefab(string path)
    {
        // The template is named after the last part of its path, for example xwcj_cj_02 for
        // prefabs/xwcj_cj_02, as a Unity prefab is named after its asset.
        GameObject prefab = Make(null, path.Substring(path.LastIndexOf('/') + 1));
        Engine.RegisterPrefab(path, prefab);
        return prefab;
    }

    static void BuildPrefabs()
    {
        var brickMaterial = new Material { name = "xwcj_cj" };
        foreach (string path in new[] { "prefabs/Plane_0", "prefabs/Plane_D" })
        {
            GameObject ring = Prefab(path);
            ring.AddComponent<PlaneControl>();
            string[][] props =
            {
                new[] { "sqw_leidian", "chufa_shandian" }, new[] { "sqw_jt", "sqw_jiantou", "chufa_jiasu" },
                new[] { "Box002", "sqw_fangkuai", "chufa_hudun" }, new[] { "sqw_zuanshi", "chufa_zs" },
            };
            foreach (string[] prop in props)
            {
                GameObject holder = Make(ring, "GameObject/" + prop[0], false);
                holder.AddComponent<Collider>();
                // A three-name entry puts a model of the middle name under the holder, a two-name
                // one reuses the holder's name: Box002 gets a child sqw_fangkuai, sqw_zuanshi a
                // child sqw_zuanshi; the last name is then made hidden.
                Make(holder, prop.Length == 3 ? prop[1] : prop[0]);
                Make(holder, prop[prop.Length - 1], false);
            }
            GameObject two = Make(ring, "GameObject/xwcj_cj_003", false);
            two.AddComponent<MeshRenderer>().sharedMaterial = brickMaterial;
            Make(two, "xwcj_cj_p_01").AddComponent<Collider>();
        }

        GameObject brick = Prefab("prefabs/xwcj_cj_02");
        brick.AddComponent<MeshRenderer>().sharedMaterial = brickMaterial;
        Make(brick, "xwcj_cj_p_01").AddComponent<Collider>();

        Prefab("prefabs/PlaneModule").AddComponent<PlaneModuleControl>();
        Prefab("prefabs/PlaneModule_D").AddComponent<PlaneModuleControl>();
    }
}
