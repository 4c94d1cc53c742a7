/*
 * Runs the panel shown after a death while no resume has been used. A progress bar counts down to
 * returning to the player panel, and the buttons offer a rewarded ad to resume or an immediate
 * return, possibly after an interstitial. SphereControl.DisableObj activates it and calls
 * initProgress, and HandleDisplay is the shared way out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class stopLayerControl : MonoBehaviour {
	private Button m_btnSeeAdv;
	private Button m_btnStartAgain;
	private Image m_imgProgress;

	// Use this for initialization
	void Start () {
		InitUI ();
		initProgress ();

	}
	void InitUI(){
		m_btnSeeAdv = transform.Find ("btn_adv").GetComponent<Button> ();
		m_btnStartAgain = transform.Find ("btn_restart").GetComponent<Button> ();
		EventTriggerListener.Get (m_btnSeeAdv.gameObject).onClick = OnAdv;
		EventTriggerListener.Get (m_btnStartAgain.gameObject).onClick = OnAdvInv;
	}

	public void initProgress(){
		m_imgProgress = transform.Find ("btn_adv/progress_bar").GetComponent<Image>();
		// Started by name so StopCoroutine("startProgress") can stop it; the bar continues from
		// its current fillAmount, which HandleDisplay resets to 0.
		StartCoroutine("startProgress");
	}

	void OnAdv(GameObject ob)
	{
		Debug.Log ("OnAdv");
		if (MainGame.ADManager.instance.isRemovedAds) {
			HandleDisplay ();
			OnFinishedResume ();
		} else {
			StopCoroutine ("startProgress");
			// The countdown pauses while the rewarded ad shows, and the second callback restarts
			// it.
			MainGame.ADManager.instance.ShowRewardAds (OnFinishedResume, () => StartCoroutine ("startProgress"));
		}
	}

	void OnAdvInv(GameObject ob)
	{
		// An interstitial shows only when ads are not removed and Global.countTime has reached 60,
		// which is then reset; HandleDisplay runs as its callback.
		if (!MainGame.ADManager.instance.isRemovedAds && Global.countTime >= 60) {
			MainGame.ADManager.instance.ShowIntAds (HandleDisplay);
			Global.countTime = 0;
		} else {
			HandleDisplay ();
		}
	}

	void OnRestart(GameObject ob)
	{
		Debug.Log ("OnRestart");
		StopCoroutine ("startProgress");
		HandleDisplay ();
	}

	public void HandleDisplay(){
		transform.gameObject.SetActive (false);
		transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().gameObject.SetActive (true);
		transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().IsDisplayOpt (true);
		transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().IsDisplayBest (true);
		transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().IsDisplayBtnPause (false);
		m_imgProgress.fillAmount = 0;
		Global.runTag = false;
	}

	IEnumerator startProgress(){
		while (true) {
			m_imgProgress.fillAmount += 0.01f;
			if (m_imgProgress.fillAmount >= 1.0f) {
				Debug.Log ("SetActive");
				HandleDisplay ();
				if (Global.countTime >= 60) {
					MainGame.ADManager.instance.ShowIntAds (null);
					Global.countTime = 0;
				}
				StopCoroutine ("startProgress");
				yield break;
			}
			// A realtime wait keeps the bar moving even when timeScale is 0; 100 steps of 0.01
			// every 0.05 s fill it in about 5 s.
			yield return new WaitForSecondsRealtime (0.05f);
		}
	}

	void OnFinishedResume(){
		HandleDisplay ();
		// Only the first resume removes the obstacle that was hit and puts the player back in
		// play; resumeCount 1 then makes later deaths skip this panel.
		if (Global.resumeCount == 0) {
			Destroy (Camera.main.GetComponent<cameraFollow> ().m_Sphere.GetComponent<SphereControl> ().getColliderParent ());
			transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().gameObject.SetActive (true);
			transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().IsDisplayOpt (false);
			transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().IsDisplayBest (false);
			transform.parent.gameObject.GetComponent<RollyCanvas> ().getPlayer ().IsDisplayBtnPause (true);
			Global.rotateTag = true;
			Global.resumeCount = 1;
			Global.resumeTag = true;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
