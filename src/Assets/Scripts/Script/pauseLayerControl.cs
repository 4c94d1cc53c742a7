/*
 * Runs the pause overlay: Awake finds its buttons and routes clicks, and OnEnable syncs the sound
 * icon with the stored mute flag. Pause freezes scaled time and pauses the music; Continue
 * restores both, resumes the sphere and hides the overlay; Main menu restores time, clears the
 * run, hides the sphere and its effects and hands over to the player's OnBack. Each of the three
 * marks only its own button's img_choose child.
 */
using UnityEngine;
using UnityEngine.UI;

public class pauseLayerControl : MonoBehaviour
{

    Button m_btnPause;
    Button m_btnContinue;
    Button m_btnMainMenu;
    Button m_btnVoice;
    Button m_btnDropAdv;



    GameObject m_mute;
    GameObject m_voice;

    public GameObject mainObj;
    void Awake()
    {
        initUI();
    }
    void Start()
    {

    }

    void initUI()
    {
        m_btnPause = transform.Find("btn_pause").GetComponent<Button>();
        m_btnContinue = transform.Find("btn_continue").GetComponent<Button>();
        m_btnMainMenu = transform.Find("btn_menu").GetComponent<Button>();
        m_btnVoice = transform.Find("btn_voice").GetComponent<Button>();
        m_btnDropAdv = transform.Find("btn_dropadv").GetComponent<Button>();

        m_mute = m_btnVoice.transform.Find("img_mute").gameObject;
        m_voice = m_btnVoice.transform.Find("img_voice").gameObject;

        EventTriggerListener.Get(m_btnPause.gameObject).onClick = OnPause;
        EventTriggerListener.Get(m_btnVoice.gameObject).onClick = OnVoice;
        EventTriggerListener.Get(m_btnContinue.gameObject).onClick = OnContinue;
        EventTriggerListener.Get(m_btnDropAdv.gameObject).onClick = OnDropAdv;
        EventTriggerListener.Get(m_btnMainMenu.gameObject).onClick = OnMainMenu;
    }

    void OnEnable()
    {
        handleDisplayVoice();
    }

    void handleDisplayVoice()
    {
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

    public void OnPause(GameObject ob)
    {
        // With timeScale 0, deltaTime-driven movement and Invoke delays stop while Update keeps
        // running; Pause rather than Stop lets UnPause resume the track where it was.
        Time.timeScale = 0;
        mainObj.GetComponent<mainControl>().GetAudioResource().Pause();
        m_btnPause.transform.Find("img_choose").gameObject.SetActive(true);
        m_btnContinue.transform.Find("img_choose").gameObject.SetActive(false);
        m_btnMainMenu.transform.Find("img_choose").gameObject.SetActive(false);
    }

    void OnContinue(GameObject ob)
    {
        Time.timeScale = 1;
        mainObj.GetComponent<mainControl>().GetAudioResource().UnPause();
        m_btnPause.transform.Find("img_choose").gameObject.SetActive(false);
        m_btnContinue.transform.Find("img_choose").gameObject.SetActive(true);
        m_btnMainMenu.transform.Find("img_choose").gameObject.SetActive(false);
        // Order: pause background repositioned, sphere game state resumed, then collisions and
        // rotation re-enabled through the shared flags.
        transform.parent.GetComponent<RollyCanvas>().getPlayer().setPauseBgPos();
        transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(true);
        Global.colliderTag = true;
        Global.rotateTag = true;

        // Hidden last; OnEnable resyncs the sound icon the next time it opens.
        transform.gameObject.SetActive(false);
    }

    void OnMainMenu(GameObject ob)
    {
        // Time is restored first, otherwise the menu and any delayed Invoke calls would stay
        // frozen.
        Time.timeScale = 1;
        Global.rotateTag = true;
        mainObj.GetComponent<mainControl>().GetAudioResource().UnPause();

        // Hides all 14 light effects at once.
        transform.parent.GetComponent<RollyCanvas>().m_plane_1.GetComponent<ChuChangEffect>().setGuangDisable();



        m_btnPause.transform.Find("img_choose").gameObject.SetActive(false);
        m_btnContinue.transform.Find("img_choose").gameObject.SetActive(false);
        m_btnMainMenu.transform.Find("img_choose").gameObject.SetActive(true);
        transform.parent.GetComponent<RollyCanvas>().getPlayer().resetCountAndTag();

        transform.parent.GetComponent<RollyCanvas>().getPlayer().IsDisplayTime(false);

        // With runTag false cameraFollow stops moving the run, and once the game state is off too
        // mainControl stops the music.
        Global.runTag = false;
       mainObj.GetComponent<mainControl>().m_sphere.gameObject.SetActive(false);
        mainObj.GetComponent<mainControl>().m_sphere.GetComponent<SphereControl>().getFj().SetActive(false);
        mainObj.GetComponent<mainControl>().m_sphere.GetComponent<SphereControl>().stopAllEffects();
        Global.colliderTag = true;
        // OnBack receives null as its GameObject argument.
        transform.parent.GetComponent<RollyCanvas>().getPlayer().OnBack(null);
        transform.gameObject.SetActive(false);
    }

    void OnVoice(GameObject ob)
    {
        // Same toggle as the menu layer: only a stored 1 turns sound on, anything else becomes 1.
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

    void OnDropAdv(GameObject ob)
    {
        // Same product id as the menu layer's purchase button.
        GameServiceHelper.instance.BuyItem("selnera_space_vortex_004");
    }
    void Update()
    {

    }
}
