using UnityEngine;

public class ButtonAudioManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Polled every frame so a mute toggle on any panel applies here at once; an unset pref
        // reads as 0, which means unmuted.
        gameObject.GetComponent<AudioSource>().mute = System.Convert.ToBoolean(PlayerPrefs.GetInt("mute"));

    }

}
