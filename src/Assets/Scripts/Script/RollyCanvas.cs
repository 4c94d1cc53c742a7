/*
 * Holds the canvas's UI layers and resets a round back to the start screen. initUI runs in Awake
 * and caches the five child layers by name. The getters return either the layer object or its
 * control component. ResetState clears the level objects under m_plane and resets the sphere,
 * camera and Global flags. It then shows only the begin layer, and delayStart reactivates the
 * sphere and starts the game after a short real-time delay.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class RollyCanvas : MonoBehaviour {
    public Transform m_plane;
    public GameObject m_plane_1;
    public Transform m_sphere;
    public Transform m_mainControl;

    private GameObject ob_player;
    private GameObject ob_beginer;
    private GameObject ob_pause;
    private GameObject ob_stop;

    private GameObject ob_shop;

    void Awake()
    {
        initUI();


    }

    void Start()
    {

    }

    void initUI()
    {
        // transform.Find returns null for a missing child name, so a renamed layer makes
        // .gameObject throw here and leaves every later field unset.
        ob_player = transform.Find("playLayer").gameObject;
        ob_beginer = transform.Find("beginLayer").gameObject;
        ob_pause= transform.Find("pauseLayer").gameObject;
        ob_stop = transform.Find("stopLayer").gameObject;

        ob_shop = transform.Find("shopLayer").gameObject;
    }

    public playLayerControl getPlayer()
    {
        return ob_player.GetComponent<playLayerControl>();
    }

    public beginLayerControl getBeginer()
    {
        return ob_beginer.GetComponent<beginLayerControl>();
    }

    public GameObject getPause()
    {
        return ob_pause;
    }

    public stopLayerControl getStop()
    {
        return ob_stop.GetComponent<stopLayerControl>();
    }

    public shopLayerControl getShop()
    {
        return ob_shop.GetComponent<shopLayerControl>();
    }

    public mainControl getMainControl()
    {
        return m_mainControl.GetComponent<mainControl>();
    }


    void DestroyChild()
    {
        // Destroy only takes effect at the end of the frame, so childCount does not shrink during
        // this loop and each index stays valid.
        for (int i = 0; i < m_plane.childCount; i++)
        {
            Destroy(m_plane.GetChild(i).gameObject);
        }
    }

    public void ResetState()
    {
        DestroyChild();
        m_sphere.GetComponent<SphereControl>().resetLastCount();
        m_sphere.GetComponent<SphereControl>().m_down =false;
        m_sphere.GetComponent<SphereControl>().effect_reward_speed_up.SetActive(false);
        Camera.main.GetComponent<cameraFollow>().ResetCameraAndSphere();
        ob_player.GetComponent<playLayerControl>().getSpeedTip().SetActive(false);
        ob_player.SetActive(false);
        ob_beginer.SetActive(true);
        ob_pause.SetActive(false);
        ob_stop.SetActive(false);
        getBeginer().DisplayDiamond();
        Global.resumeCount = 0;
        Global.moveCount = 0;
        Global.rotateTag = true;
        Global.runTag = false;

        getMainControl().resetMain();
        // ResetState hides the play layer first, so the restart waits 0.2 s before the sphere
        // comes back.
        StartCoroutine(delayStart());
        
    }

    IEnumerator delayStart()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so this delay still ends while game time
        // is scaled or stopped.
        yield return new WaitForSecondsRealtime(0.2f);
        m_sphere.gameObject.SetActive(true);
        m_sphere.GetComponent<SphereControl>().setGameStart(true);
    }

	void Update () {

	}

    void FixedUpdate()
    {
        
    }

}
