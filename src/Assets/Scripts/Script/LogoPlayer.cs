/*
 * Plays an intro video before the menu: Start hides the ad banner, menu layer and sphere and waits
 * for the video to prepare; once prepared it plays, and at the clip's end it stops, hides itself
 * and brings back menu, sphere and banner.
 */
using MainGame;
using UnityEngine;
using UnityEngine.Video;

public class LogoPlayer : MonoBehaviour {

    public VideoPlayer videoPlayer;
	// Use this for initialization
	void Start () {
        if(ADManager.instance!=null)
        {
            ADManager.instance.HideBanner();
        }
        UnityEngine.Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().m_canvas.GetComponent<RollyCanvas>().getBeginer().gameObject.SetActive(false);
        UnityEngine.Camera.main.GetComponent<cameraFollow>().m_Sphere.gameObject.SetActive(false);

        videoPlayer.prepareCompleted += VideoPrepareCompleted;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    void VideoPrepareCompleted(VideoPlayer video)
    {
        video.Play();
        // The end handler is attached only after preparation completes, so if the video never
        // prepares the menu stays hidden.
        video.loopPointReached += VideoLoopReached;
    }

    void VideoLoopReached(VideoPlayer video)
    {
        video.Stop();
        gameObject.SetActive(false);

        UnityEngine.Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().m_canvas.GetComponent<RollyCanvas>().getBeginer().gameObject.SetActive(true);
        UnityEngine.Camera.main.GetComponent<cameraFollow>().m_Sphere.gameObject.SetActive(true);

        if (ADManager.instance != null)
        {
            ADManager.instance.ShowBanner();
        }
    }
}
