/*
 * Runs the main menu layer: Awake looks up child controls by path, routes each button's click to a
 * handler and starts a looping hint animation, and every OnEnable resets the menu to its operation
 * buttons and refreshes sound icon, diamond total, player counters, sphere effects and camera
 * speed. Sound is an int under the "mute" key, 0 for on and 1 for muted, shared with the pause
 * layer. Game start goes through the parent RollyCanvas's sphere: FinishedTip stops it and shows
 * the tip, and OK hides the tip and restarts it a second later.
 */
using DG.Tweening;
using GameAnalyticsSDK.Setup;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class beginLayerControl : MonoBehaviour
{
    Button m_btnRank;

    Button m_btnVoice;
    Button m_btnShop;
    Button m_btnDropAdv;
    Button m_btnSet;
    Button m_btnRestore;

    Transform m_transMove;


    GameObject m_mute;
    GameObject m_voice;

    Transform m_setGroup;
    Transform m_opGroup;

    [HideInInspector]
    public Transform m_flag;

    GameObject m_Tip;
    Button m_btnOk;
    /// <summary>
    /// Awake runs before OnEnable, so initUI has filled the fields OnEnable uses; a progression
    /// start event is sent on each Awake.
    /// </summary>
    void Awake ()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Space Vortex");
        initUI();
    }
    void Start()
    {

    }

    void initUI()
    {
        // Find paths are relative to this object; a missing child makes the chained GetComponent
        // or gameObject access throw.
        m_Tip = transform.Find("ok_tip").gameObject;
        m_btnOk = transform.Find("ok_tip/ok").GetComponent<Button>();

        m_flag = transform.Find("GameObjectFlag");
        m_setGroup = transform.Find("setGroup");
        m_opGroup = transform.Find("opGroup");
        m_btnSet = transform.Find("btn_set").GetComponent<Button>();

        m_btnRank = transform.Find("opGroup/btn_rank").GetComponent<Button>();
        m_btnShop = transform.Find("opGroup/btn_shop").GetComponent<Button>();
        m_btnDropAdv = transform.Find("opGroup/btn_dropAdv").GetComponent<Button>();
        m_btnVoice = transform.Find("setGroup/btn_voice").GetComponent<Button>();
        m_btnRestore = transform.Find("setGroup/btn_restore").GetComponent<Button>();

        m_mute = m_btnVoice.transform.Find("img_mute").gameObject;
        m_voice = m_btnVoice.transform.Find("img_voice").gameObject;

        // Each assignment replaces any handler set earlier on that button's listener.
        EventTriggerListener.Get(m_btnRank.gameObject).onClick = OnRank;
        EventTriggerListener.Get(m_btnVoice.gameObject).onClick = OnVoice;
        EventTriggerListener.Get(m_btnShop.gameObject).onClick = OnShop;
        EventTriggerListener.Get(m_btnDropAdv.gameObject).onClick = OnDropAdv;
        EventTriggerListener.Get(m_btnRestore.gameObject).onClick = OnRestore;
        EventTriggerListener.Get(m_btnSet.gameObject).onClick = OnSet;
        EventTriggerListener.Get(m_btnOk.gameObject).onClick = OnOK;
        m_transMove = transform.Find("progress_bg/group");
        DoHandMoveAction();
    }
    public GameObject getTip()
    {
        return m_Tip;
    }
    void OnOK(GameObject ob)
    {
        m_Tip.SetActive(false);
        // Invoke uses scaled time, so the one-second delay never elapses while Time.timeScale is
        // 0.
        Invoke("delayBegin", 1.0f);
    }
    void delayBegin()
    {
       transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(true);
    }
    public void FinishedTip()
    {
        transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(false);
        m_Tip.SetActive(true);
    }
    void OnEnable()
    {
        m_setGroup.gameObject.SetActive(false);
        m_opGroup.gameObject.SetActive(true);
        handleDisplayVoice();
        DisplayDiamond();
        transform.parent.GetComponent<RollyCanvas>().getPlayer().resetCountAndTag();
        transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().stopAllEffects();
        Camera.main.GetComponent<cameraFollow>().resetSpeed();

    }

    void handleDisplayVoice()
    {
        // GetInt returns 0 when the key is absent, so sound counts as on until first toggled.
        if (PlayerPrefs.GetInt("mute") == 0)
        {
            m_voice.SetActive(true);
            m_mute.SetActive(false);
        }
        else
        {
            m_voice.SetActive(false);
            m_mute.SetActive(true);
        }
    }

    public void DisplayDiamond()
    {
        transform.Find("Diamond/txt_diamond").GetComponent<Text>().text = string.Format("{0}", PlayerPrefs.GetInt("Diamond"));
    }

    void OnSet(GameObject go)
    {

        // Shows exactly one of the settings and operation groups, flipping which one.
        if (m_setGroup.gameObject.activeSelf)
        {
            m_setGroup.gameObject.SetActive(false);
            m_opGroup.gameObject.SetActive(true);
        }
        else
        {
            m_setGroup.gameObject.SetActive(true);
            m_opGroup.gameObject.SetActive(false);
        }
    }

    void OnRank(GameObject go)
    {
        GameServiceHelper.instance.ShowLeaderBoard();
    }

    public void OnVoice(GameObject go)
    {
        // Only a stored 1 turns sound back on; 0 or a missing key becomes 1. mainControl and
        // ButtonAudioManager read the key every frame, so the change is heard on the next frame.
        if (PlayerPrefs.GetInt("mute") == 1)
        {
            m_voice.SetActive(true);
            m_mute.SetActive(false);
            PlayerPrefs.SetInt("mute", 0);
        }
        else
        {
            m_voice.SetActive(false);
            m_mute.SetActive(true);
            PlayerPrefs.SetInt("mute", 1);
        }
    }

    void OnShop(GameObject go)
    {
        Global.moveCount = 7;
        if (MainGame.ADManager.instance != null)
        {
            MainGame.ADManager.instance.HideBanner();
        }
        // The shop replaces both the sphere and this layer; the banner is hidden before the
        // switch.
        transform.parent.GetComponent<RollyCanvas>().m_sphere.gameObject.SetActive(false);
        transform.parent.GetComponent<RollyCanvas>().getBeginer().gameObject.SetActive(false);
        transform.parent.GetComponent<RollyCanvas>().getShop().gameObject.SetActive(true);
    }

    void OnDropAdv(GameObject go)
    {
        GameServiceHelper.instance.BuyItem("selnera_space_vortex_004");
    }

    void OnRestore(GameObject go)
    {
        GameServiceHelper.instance.restoreBuy();
    }


    void DoHandMoveAction()
    {
        // Each step lasts two seconds; SetLoops(-1, Yoyo) repeats the sequence forever, playing
        // alternate loops backward.
        DOTween.Sequence()
            .Append(m_transMove.DOLocalMoveX(400, 2))
            .Append(m_transMove.DOLocalMoveX(-400, 2))
            .SetRelative()
            .SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {

    }
}
