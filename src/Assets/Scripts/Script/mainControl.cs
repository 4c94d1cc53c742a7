/*
 * Builds the track ahead of the player and drives the background music. Start loads the piece
 * prefabs and starts a real-time second counter; each Update syncs mute, picks menu or gameplay
 * music from which layer is active, fills the first four pieces once a run begins, adds one piece
 * whenever Global.gCount has grown, and restarts the sphere after a resume. Pieces go at a z that
 * starts at 12.4 and grows by 0.9 per object, and resetMain returns all of this to its start
 * values.
 */
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mainControl : MonoBehaviour
{
    public GameObject m_canvas;
    public GameObject m_sphere;
    public GameObject m_plane;
    public GameObject m_plane_1;


    public AudioClip[] bgAudio;
    private AudioSource audio_resource;

    GameObject m_cube;
    GameObject m_module;
    GameObject m_module_D;

    GameObject m_PlaneChild;
    GameObject m_PlaneChild_D;

    public GameObject m_camera;

    Color m_color;

    int last_result = 0;

    float z =12.4f;

    int count_plane=0;
    int count_reward_diamond = 0;
    int chushi_count = 0;

    private int m_count=0;

    /// <summary>
    /// -1 so the first colorConfig call always picks a colour.
    /// </summary>
    private int m_diff = -1;

    void Awake()
    {
        GameAnalytics.Initialize();
    }
    void Start()
    {
        m_PlaneChild = (GameObject)Resources.Load("prefabs/Plane_0");
        m_PlaneChild_D = (GameObject)Resources.Load("prefabs/Plane_D");

        m_cube = (GameObject)Resources.Load("prefabs/xwcj_cj_02");
        m_module = (GameObject)Resources.Load("prefabs/PlaneModule");
        m_module_D = (GameObject)Resources.Load("prefabs/PlaneModule_D"); 


		// Runs for the object's lifetime, adding 1 to Global.countTime per real second, paused or
		// not.
		StartCoroutine (countTime());

        audio_resource = gameObject.GetComponent<AudioSource>();
    }

    public AudioSource GetAudioResource()
    {
        return audio_resource;
    }

    IEnumerator countTime ()
	{

		while(true)
		{
			yield return new WaitForSecondsRealtime(1.0f);
			Global.countTime=Global.countTime+1;
		}



	}

    void productPanel()
    {
          if (m_sphere.GetComponent<SphereControl>().getGameState()&&Global.runTag)
        {
            InitPanel();
        }
    }

    void initPanel_begin()
    {
        if (m_sphere.GetComponent<SphereControl>().getGameState()&&Global.runTag)
        {
            m_plane_1.GetComponent<ChuChangEffect>().setGuangEnable();
            // chushi_count only rises in InitPanel and is cleared in resetMain, so the four
            // starting pieces are built once per reset.
            while (chushi_count < 4)
            {
                InitPanel();
            }
        }
    }

    public void resetMain()
    {
        Global.gCount = 0;
        count_plane = 0;
        count_reward_diamond = 0;
        m_count = 0;

        z = 12.4f;
        chushi_count = 0;
        last_result = 0;
        m_diff = -1;
    }




    GameObject instancePlane_obj(GameObject PlaneChild)
    {
        GameObject go = Instantiate(PlaneChild);

        go.transform.position = new Vector3(0, 0, z);
        go.transform.parent = m_plane.transform;

        go.SetActive(true);

        // Every placed object advances z by 0.9: a normal InitPanel adds 1.8, a reward one adds
        // 3.6.
        z = z + 0.9f;

        return go;
    }

    void InitPanel()
    {
        int indextag = 0;
        chushi_count = chushi_count + 1;

        // Reward branch when m_count is a multiple of 30 from 30 up. m_count only grows when
        // Obstacle returns false, and the D branch never raises it, so at 30 ten calls build D
        // pieces with three D modules each and the eleventh builds an indextag 2 piece.
        if (m_count >= 30 && ((m_count % 30) == 0))
        {
            indextag = 1;
            m_camera.GetComponent<cameraFollow>().m_jiangliBg.gameObject.SetActive(true);

            count_reward_diamond = count_reward_diamond + 1;

            if (count_reward_diamond > 10)
            {
                indextag = 2;

                count_reward_diamond = 0;

                colorConfig();

                bool bresult=instancePlane_obj(m_PlaneChild).GetComponent<PlaneControl>().Obstacle(m_color, m_cube, indextag);

                if(!bresult)
                {
                    m_count = m_count + 1;
                }


                initPanel_Module();

            }

            else
            {
                // Uses the colour left by the last colorConfig call.
                instancePlane_obj(m_PlaneChild_D).GetComponent<PlaneControl>().Obstacle(m_color, m_cube, indextag);

                initPanel_Module_D();
                initPanel_Module_D();
                initPanel_Module_D();
            }

        }

        else
        {

            indextag = 0;

            colorConfig();

            bool bresult = instancePlane_obj(m_PlaneChild).GetComponent<PlaneControl>().Obstacle(m_color, m_cube, indextag);

            if (!bresult)
            {
                m_count = m_count + 1;
            }

            initPanel_Module();
        }
    }


    void initPanel_Module()
    {
        GameObject gb = Instantiate(m_module);
        gb.transform.position = new Vector3(0, 0, z);
        gb.transform.parent = m_plane.transform;

        gb.SetActive(true);

        z = z + 0.9f;
    }

    void initPanel_Module_D()
    {
        GameObject gb = Instantiate(m_module_D);
        gb.transform.position = new Vector3(0, 0, z);
        gb.transform.parent = m_plane.transform;

        gb.SetActive(true);

        z = z + 0.9f;
    }



    void Update()
    {
        audio_resource.mute = System.Convert.ToBoolean(PlayerPrefs.GetInt("mute"));

        if (m_canvas.GetComponent<RollyCanvas>().getBeginer().gameObject.activeSelf)
        {
            audio_resource.clip = bgAudio[0];
            if(!audio_resource.isPlaying)
            {
                audio_resource.Play();
            }
        }

        // Requires timeScale above 0, so while paused the source is neither switched nor
        // restarted.
        if (m_canvas.GetComponent<RollyCanvas>().getPlayer().gameObject.activeSelf&&Global.runTag&&Time.timeScale > 0)
        {
            audio_resource.clip = bgAudio[1];
            if (!audio_resource.isPlaying)
            {
                audio_resource.Play();
            }
        }

        initPanel_begin();

        if (!m_sphere.GetComponent<SphereControl>().getGameState() && !Global.runTag)
        {
            audio_resource.Stop();
            m_camera.GetComponent<cameraFollow>().setRun(false);
        }

        // count_plane jumps straight to Global.gCount, so several increments between frames still
        // yield a single piece.
        if (Global.gCount> count_plane && m_sphere.GetComponent<SphereControl>().getGameState())
            {
			
				InitPanel();
		      	count_plane=Global.gCount;
            }

        if(Global.resumeTag)
        {
            // Snapshots the diamond count at the moment of resuming.
            Global.resumeDia = Global.diamond_count;
            StartCoroutine(delayStart());
        }
    }

    IEnumerator delayStart()
    {
        // Cleared before the wait so Update does not start another coroutine on the next frame.
        Global.resumeTag = false;
        yield return new WaitForSecondsRealtime(0.2f);
        m_sphere.GetComponent<SphereControl>().resetPos();
        m_sphere.gameObject.SetActive(true);
        m_sphere.GetComponent<SphereControl>().setGameStart(true);
    }

    void colorConfig()
    {
        // Integer division groups m_count in bands of 10, and a colour is chosen only on the first
        // call in a new band: with m_diff 2, m_count 25 returns early and 30 picks.
        if (Mathf.FloorToInt((m_count / 10)) <= m_diff)
        {
            return;
        }
        else
        {
            m_diff = Mathf.FloorToInt((m_count / 10));

            // Int Range excludes 7, giving 1 to 6; the single reroll on a repeat lowers but does
            // not rule out the same colour twice.
            int result = UnityEngine.Random.Range(1, 7);

            if (result == last_result)
            {
                result = UnityEngine.Random.Range(1, 7);
            }

            UnityEngine.Debug.Log("result:" + result);

            if (result == 1)
            {

                m_color = new Color(0.6617f, 0.3315f, 0.0778f, 0);


            }
            if (result == 2)
            {

                m_color = new Color(0.2397f, 0.0908f, 0.6176f, 0);


            }
            if (result == 3)
            {

                m_color = new Color(0.3182f, 0.625f, 0.0689f, 0);


            }
            if (result == 4)
            {

                m_color = new Color(0.75f, 0.5583f, 0.0606f, 0);

            }
            if (result == 5)
            {

                m_color = new Color(0.0648f, 0.5882f, 0.5451f, 0);


            }
            if (result == 6)
            {
                m_color = new Color(0.7205f, 0.1642f, 0.1642f, 0);
            }

            last_result = result;
        }
    }
}
