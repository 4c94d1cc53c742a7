/*
 * Steers the player's craft around a circle from mouse or touch drags, handles its collisions with
 * obstacles and pickups, and drives the death flow. Update turns horizontal drag distance into an
 * angle for setPosition, and a qualifying press switches the canvas from its beginer panel to the
 * player panel and sets Global.runTag. OnTriggerEnter either ends the run through DeadHandle and a
 * delayed DisableObj, or consumes a pickup child. State is shared through static Global fields and
 * RollyCanvas panels, and setGameStart gates both input and obstacle hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class SphereControl : MonoBehaviour {

	public AudioClip[] effectAudio;
	private AudioSource audio_resource;  
	private Vector2 m_endPos;
	public bool m_down;
	private Vector3 m_startPos = new Vector3 (0.0f, -0.32f, -0.46f);
	private Vector3 m_centerPos = new Vector3 (0.0f, 0.0f,0.0f);
	/// <summary>
	/// Angle in degrees on the circle; -90 is the bottom, where the craft starts after OnEnable or
	/// a death.
	/// </summary>
	private float m_angle = -90;
	public GameObject m_canvas;
	private bool m_gameStart = true;
	private float radius = 0.32f;
	private float posY;
	public Camera c ;
	private Vector3 screen;

	public GameObject energy_effect;
	public GameObject pluse_effect;
	public GameObject speed_effect;
	public GameObject dead_effect;
	public GameObject jiasu_qiliu;
	public GameObject effect_hudun_bao;
	public GameObject effect_reward_speed_up;
	private GameObject m_colliderObj;
	private int lastCount = 0;
	private GameObject m_fj;
	void Awake(){
		m_fj = transform.Find ("feixingqi_01").gameObject;
	}

	void Start(){
		m_fj.SetActive (true);
		audio_resource = this.gameObject.GetComponent<AudioSource>();  
		// The int key 'mute' is nonzero when muted; a missing key reads as 0, so sound is on by
		// default.
		audio_resource.mute =System.Convert.ToBoolean (PlayerPrefs.GetInt ("mute"));
		GameObject obj = GameObject.Find ("GameObjectFlag");
		// The flag object's screen y becomes the input threshold that countPos applies while the
		// beginer panel is shown.
		screen = c.WorldToScreenPoint(obj.transform.position);
		setFj ();
	}

	void OnEnable(){
		m_fj.SetActive (true);
		m_angle = -90;
	}

	public GameObject getFj(){
		return m_fj;
	}
	/// <summary>
	/// Expects underscore-separated parts with red, green and blue values from 0 to 255 at
	/// positions 1 to 3; for example 'rgb_255_128_0' gives (1, 0.502, 0, 1), and the first part is
	/// ignored.
	/// </summary>
	Color splitString(string rgbString){
		string[] strArr  = rgbString.Split ('_');
		return new Color (float.Parse (strArr [1]) / 255, float.Parse (strArr [2]) / 255, float.Parse (strArr [3]) / 255, 1);
	}

	void setFj(){
		string matName = PlayerPrefs.GetString ("mat_route");
		// GetString returns an empty string when the key was never saved, so the craft keeps its
		// prefab material.
		if(matName == null || matName == string.Empty)
		{return;}
		SetMaterialByName (matName);
		string texName = PlayerPrefs.GetString ("mat_type");
		// Any saved type containing 'rgb_' is treated as a colour; anything else is a texture name
		// under Resources/sprite/airplane.
		if (texName.Contains ("rgb_")) {
			setAirPlaneColor (splitString (texName));
		} else {
			var tx = Resources.Load ("sprite/airplane/" + texName, typeof(Texture)) as Texture;
			setAirPlaneTexture (tx);
		}
	}
	public void SetMaterialByName(string matName)
	{
		var renderer = m_fj.GetComponent<Renderer>();
		Material newMat = Resources.Load<Material>(matName);   
		Material oldMat = renderer.sharedMaterial;
		// Cloning the loaded material and copying the current _MainTex onto it keeps the craft's
		// existing texture under the new shader; assigning renderer.material gives this renderer
		// its own copy.
		Material material = new Material(newMat);
		material.SetTexture ("_MainTex",oldMat.GetTexture("_MainTex"));
		renderer.material = material;
	}

	public void setAirPlaneTexture(Texture tx){
		
		m_fj.GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = tx;
	}
	public void setAirPlaneColor(Color _color){
		m_fj.GetComponent<Renderer>().material.SetVector("_color",_color);
	}
	public void setFjActive(){
		m_fj.SetActive (true);
	}

	/// <summary>
	/// Call whenever Global.count is reset: if a run ended at count 7 and lastCount stays 7, Update
	/// plays no sound until count passes 7 again.
	/// </summary>
	public void resetLastCount(){
		lastCount = 0;
	}
	void Update () {
		// While timeScale is 0, steering and the threshold update are skipped.
		if (Time.timeScale > 0) {
			countPos ();
			FingerSwipe ();
		}
		audio_resource.mute =System.Convert.ToBoolean (PlayerPrefs.GetInt ("mute"));
		// Plays effectAudio[5] once in each frame where Global.count has grown; indices 0 to 5 are
		// used in this class, so effectAudio needs at least six clips.
		if (Global.count > lastCount) {
			audio_resource.clip = effectAudio [5];
			audio_resource.Play ();
			lastCount = Global.count;
		}
		
	}


	void LateUpdate(){
	}
	void FixedUpdate () {
	}

	private void countPos(){
		// While the beginer panel is active, presses count only above the flag's screen y; once it
		// is hidden, any y above 0 counts.
		if (m_canvas.GetComponent<RollyCanvas> ().getBeginer ().gameObject.activeSelf) {
			posY = screen.y;
		} else {
			posY = 0;
		}
	}

	public void resetPos(){
		transform.parent.eulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
		transform.eulerAngles =new Vector3(-105.0f,0.0f,0.0f) ;
	}

	private void FingerSwipe(){
		// In the editor the mouse is used: a button press arms m_down, and while it is armed and
		// above posY the run starts and the pointer steers.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			if (!m_gameStart) {
				return;
			}
			if (m_gameStart) {
				Debug.Log ("FingerSwipe");
				if (Input.GetMouseButtonDown (0)) {
					m_down = true;
					m_startPos = Input.mousePosition;
				}
			}
			if (m_down && Input.mousePosition.y > posY) {
				Global.runTag = true;
				m_canvas.GetComponent<RollyCanvas> ().getBeginer ().gameObject.SetActive (false);
				m_canvas.GetComponent<RollyCanvas> ().getPlayer ().gameObject.SetActive (true);
				m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBest (false);
				m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayOpt (false);
				m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBtnPause (true);
			}

			if (m_down && m_gameStart) {
				if (Input.mousePosition.y > posY) {
					
					m_endPos = Input.mousePosition;
					// A horizontal step of more than one pixel turns the angle by a third of that
					// distance in degrees, so dragging 30 pixels left lowers m_angle by 10.
					if (m_startPos.x - m_endPos.x > 1.0f) {
						m_angle =m_angle- (m_startPos.x - m_endPos.x) / 3;
						setPosition ();
					}
					if (m_endPos.x - m_startPos.x > 1.0) {
						//传进来操作值
						m_angle =m_angle+ (m_endPos.x - m_startPos.x) / 3;
						setPosition ();
					}
					// Resetting the start each frame makes the next step relative to this frame,
					// not to where the drag began.
					m_startPos = m_endPos;
				}
			}
		}


		// On devices, a touch released above posY is a tap that starts the run; steering needs a
		// Began touch to arm m_down, and the run also starts on the first Moved phase.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!m_gameStart) {
				return;
			}
			if (m_gameStart) {
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Ended) {
						if (Input.GetTouch (0).position.y > posY) {
							m_down = true;
							if (m_gameStart) {
								if (Input.GetTouch (0).position.y > posY) {
									Global.runTag = true;
									m_canvas.GetComponent<RollyCanvas> ().getBeginer ().gameObject.SetActive (false);
									m_canvas.GetComponent<RollyCanvas> ().getPlayer ().gameObject.SetActive (true);
									m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBest (false);
									m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayOpt (false);
									m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBtnPause (true);
								}
							}
						}
					}
				}
			}
			if (m_gameStart) {
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).position.y > posY) {
						if (Input.GetTouch (0).phase == TouchPhase.Began) {
							m_down = true;
							m_startPos = Input.GetTouch (0).position;
						} else if (Input.GetTouch (0).phase == TouchPhase.Moved && m_down) {
							Global.runTag = true;
							m_canvas.GetComponent<RollyCanvas> ().getBeginer ().gameObject.SetActive (false);
							m_canvas.GetComponent<RollyCanvas> ().getPlayer ().gameObject.SetActive (true);
							m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBest (false);
							m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayOpt (false);
							m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBtnPause (true);
							m_endPos = Input.GetTouch (0).position;
							if (m_startPos.x - m_endPos.x > 1.0f) {
								m_angle =m_angle- (m_startPos.x - m_endPos.x) / 3;
								setPosition ();
							}
							if (m_endPos.x - m_startPos.x > 1.0) {
								//传进来操作值
								m_angle =m_angle+ (m_endPos.x - m_startPos.x) / 3;
								setPosition ();
							}
							m_startPos = m_endPos;
						}
					}

				}

			}

		}
	}

	private void setPosition(){
		// The parent rotates by m_angle+90 while the craft sits on a circle of radius 0.32: at -90
		// it is at (0, -0.32) with rotation 0, at 0 it is at (0.32, 0) with rotation 90, and z is
		// kept.
		transform.parent.eulerAngles = new Vector3 (0.0f, 0.0f, m_angle + 90); 
		float x = m_centerPos.x + radius * Mathf.Cos (m_angle * Mathf.PI / 180);
		float y = m_centerPos.y + radius * Mathf.Sin (m_angle * Mathf.PI / 180);
		transform.position =new Vector3 (x, y, transform.position.z);
		Global.moveCount++;
	}


	public GameObject getColliderParent(){
		return m_colliderObj;
	}

	void OnTriggerEnter(Collider other){
		// Obstacle hits count only while Global.colliderTag is true; setGameStart sets it and
		// DisableObj clears it.
		if (other.name == "xwcj_cj_p_01" && Global.colliderTag) {
			setGameStart (false);
			m_down = false;
			m_fj.SetActive (false);
			dead_effect.SetActive (false);
			dead_effect.SetActive (true);
			// The obstacle's grandparent is kept so stopLayerControl.OnFinishedResume can destroy
			// it on the first resume.
			m_colliderObj = other.transform.parent.parent.gameObject;
			DeadHandle ();
		}

		if (other.name == "Box002") {
			Debug.Log("Energy");
			// Each pickup has an outer trigger and an inner child; destroying the child makes
			// later entries into the same trigger do nothing, so a pickup is consumed once.
			if (other.gameObject.transform.Find ("sqw_fangkuai")!=null) {
				energy_effect.SetActive (false);
				energy_effect.SetActive (true);
				Destroy (other.gameObject.transform.Find ("sqw_fangkuai").gameObject);
				m_canvas.GetComponent<RollyCanvas>().getPlayer().GetComponent<playLayerControl> ().TimeTick (5.0f);
				audio_resource.clip = effectAudio [2];
				audio_resource.Play ();
			}

			if (other.gameObject.transform.Find ("chufa_hudun")!= null) {
				other.gameObject.transform.Find ("chufa_hudun").gameObject.SetActive (true);
			}
		}

		if (other.name == "sqw_leidian") {
			if (other.gameObject.transform.Find ("sqw_leidian")!=null) {
				pluse_effect.SetActive (false);
				pluse_effect.SetActive (true);
				m_canvas.GetComponent<RollyCanvas>().getPlayer().GetComponent<playLayerControl> ().TimeTick (3.0f);

				Debug.Log ("Pulse");

				Destroy (other.gameObject.transform.Find ("sqw_leidian").gameObject);
				audio_resource.clip = effectAudio [1];
				audio_resource.Play (); 
			}

			if (other.gameObject.transform.Find ("chufa_shandian") != null) {
				other.gameObject.transform.Find ("chufa_shandian").gameObject.SetActive (true);
			}

		}

		if (other.name == "sqw_jt") {
			if (other.gameObject.transform.Find ("sqw_jiantou")!=null) {
				speed_effect.SetActive (false);
				speed_effect.SetActive (true);
				jiasu_qiliu.SetActive (false);
				jiasu_qiliu.SetActive (true);
				m_canvas.GetComponent<RollyCanvas>().getPlayer().GetComponent<playLayerControl> ().TimeTick (2.0f);

				Destroy (other.gameObject.transform.Find ("sqw_jiantou").gameObject);
				Debug.Log ("SpeedUp");
				audio_resource.clip = effectAudio [3];
				audio_resource.Play ();
			}

			if (other.gameObject.transform.Find ("chufa_jiasu")!= null) {
				other.gameObject.transform.Find ("chufa_jiasu").gameObject.SetActive (true);
			}
		}

		if (other.name == "sqw_zuanshi") {
			if (other.gameObject.transform.Find ("sqw_zuanshi")!= null) {
				Global.diamond_count ++;
				Debug.Log ("Diamond");
				m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().SetDiamond (Global.diamond_count);
				Destroy (other.gameObject.transform.Find ("sqw_zuanshi").gameObject);
				audio_resource.clip = effectAudio [0];
				audio_resource.Play ();
			}

			if (other.gameObject.transform.Find ("chufa_zs") != null) {
				other.gameObject.transform.Find ("chufa_zs").gameObject.SetActive (true);
			}
		}
	}

	void DeadHandle(){
		Global.count = 0;
		stopAllEffects ();
		// Adds this run's diamonds minus Global.resumeDia to the stored total: with diamond_count
		// 12 and resumeDia 5, 'Diamond' grows by 7.
		PlayerPrefs.SetInt ("Diamond", PlayerPrefs.GetInt ("Diamond") + (Global.diamond_count - Global.resumeDia));
		m_angle = -90;
		m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayBtnPause (false);
		m_canvas.GetComponent<RollyCanvas> ().getPlayer ().GetComponent<playLayerControl> ().IsDisplayTime (false);
		audio_resource.clip = effectAudio [4];
		audio_resource.Play ();
		// The 0.7 s delay lets the dead effect and sound play before the object is deactivated.
		Invoke("DisableObj",0.7f);
	}

	void DisableObj(){
		dead_effect.SetActive (false);
		// The stop panel and its countdown appear only before the first resume; after that the
		// game goes straight back through HandleDisplay, since OnFinishedResume sets resumeCount
		// to 1.
		if(Global.resumeCount == 0){
			m_canvas.GetComponent<RollyCanvas> ().getStop().gameObject.SetActive (true);
			m_canvas.GetComponent<RollyCanvas> ().getStop().initProgress ();
		}else{
			m_canvas.GetComponent<RollyCanvas> ().getStop().HandleDisplay ();
		}
		Global.colliderTag = false;
		Global.rotateTag = false;
		Global.runTag = false;
		transform.gameObject.SetActive (false);
		m_fj.SetActive (false);
		effect_reward_speed_up.SetActive (false);
	}

	/// <summary>
	/// 关闭飞机上的 所有特效
	/// </summary>
	public void stopAllEffects(){
		energy_effect.SetActive (false);
		pluse_effect.SetActive (false);
		speed_effect.SetActive (false);
		jiasu_qiliu.SetActive (false);
	}

	/// <summary>
	/// 设置飞机是否运行
	/// </summary>
	/// <param name="isStart">If set to <c>true</c> is start.</param>
	public void setGameStart(bool isStart){
		Debug.Log ("setGameStart");
		m_gameStart = isStart;
		Global.colliderTag = isStart;
	}

	/// <summary>
	/// 获取飞机当前状态(是否运行)
	/// </summary>
	/// <returns><c>true</c>, if game state was gotten, <c>false</c> otherwise.</returns>
	public bool getGameState(){
		return m_gameStart;
	}
}
