/*
 * Moves the run forward: each LateUpdate, while Global.runTag is set and the sphere reports an
 * active game, the sphere, three effect transforms and the camera advance by speed times deltaTime
 * along Z. Speed is 3.6 up to a count of 60, then rises 0.5 per 30; setCameraSpeed multiplies it
 * by 1.5, and resetSpeed or Update drops that boost.
 */
using UnityEngine;

public class cameraFollow : MonoBehaviour
{


	private Vector3 offsetPosition;

	public Transform m_Plane;

	public Transform m_Plane1;

	public Transform m_Sphere;


	public Transform m_maiChong;
	public Transform m_speedLine;
	public Transform m_jiangliBg;


	public bool run = false;

	private float speed = 3.6f;
	void Start()
	{

	}

	public void handleCamera()
	{
        Global.bCamera = true;
        GetComponent<Camera>().fieldOfView = 40f;
        // Field of view narrows to 40 for half a second of scaled time while Global.bCamera is
        // true.
        Invoke("resetCam", 0.5f);
    }

    void resetCam()
    {
        GetComponent<Camera>().fieldOfView = 60f;
        Global.bCamera = false;
    }

    public void setRun(bool _runTag)
    {
        run = _runTag;
    }

    void FixedUpdate()
    {

		
	}



  
    void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (Global.runTag && m_Sphere.GetComponent<SphereControl>().getGameState())
        {
            float move = speed * Time.deltaTime;

            m_Sphere.position += new Vector3(0, 0, transform.forward.z * move);

            m_maiChong.position += new Vector3(0, 0, transform.forward.z * move);
            m_speedLine.position += new Vector3(0, 0, transform.forward.z * move);
            m_jiangliBg.position += new Vector3(0, 0, transform.forward.z * move);
            // Translate defaults to local space, so this matches the world-Z moves above only
            // while the camera faces along world Z.
            transform.Translate(0, 0, transform.forward.z * move);
        }



    }

    public void setCameraSpeed()
    {
        if (Global.count <= 60)
        {
            speed = 3.6f;
            speed = speed * 1.5f;
        }
        else
        {
            // Integer division runs before Floor: count 90 gives 60/30 = 2, so 3.6 + 1.0 = 4.6,
            // boosted to 6.9; counts 61 to 89 give 4.1.
            speed = 3.6f + 0.5f * Mathf.Floor((Global.count - 30) / 30);
            speed = speed * 1.5f;
        }
    }

    public void resetSpeed()
    {
        if (Global.count <= 60)
        {
            speed = 3.6f;
        }
        else
        {
            speed = 3.6f + 0.5f * Mathf.Floor((Global.count - 30) / 30);
        }
    }

    public void ResetCameraAndSphere()
    {
        resetSpeed();
        m_Sphere.localPosition = new Vector3(0, -0.32f, -0.46f);
        m_Sphere.parent.eulerAngles = new Vector3(0, 0, 0);
        m_Sphere.eulerAngles = new Vector3(-105, 0, 0);
        transform.localPosition = new Vector3(0, 0, -1.75f);
        m_maiChong.position = new Vector3(0, 0, 0);
        m_speedLine.position = new Vector3(0, 0, 0);
        m_jiangliBg.position = new Vector3(0, 0, 0);
        m_jiangliBg.gameObject.SetActive(false);
        EnableObjs();
    }

    void EnableObjs()
    {
        for (int i = 0; i < m_Plane1.childCount; i++)
        {
            m_Plane1.GetChild(i).gameObject.SetActive(true);
        }
    }

	// Update is called once per frame
	void Update () {

		// On counts 60, 90, 120 and so on this resets speed to the unboosted value every frame; at
		// 60 it gives 4.1, where resetSpeed gives 3.6.
		if(Global.count>=60&&Global.count%30==0)
		{
			 speed =3.6f + 0.5f * Mathf.Floor((Global.count - 30) / 30);
		}

	}
}
