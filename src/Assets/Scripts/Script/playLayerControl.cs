/*
 * Drives the in-game HUD: the score digits, diamond count, best-score panel and three power-up
 * countdowns. TimeTick picks a countdown by the value passed in (2 speed, 3 pulse, 5 energy),
 * restarts its coroutine and counts it in _count. Each coroutine keeps its sphere effects and a
 * Global flag set while it runs. At zero it undoes them, decrements _count and re-stacks the
 * remaining timers through HandlePos and setPos. The buttons reset Global counters and call back
 * into the RollyCanvas on this object's parent, which every such call requires.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class playLayerControl : MonoBehaviour {
    private Button m_btnGoogle ;
    private Button m_btnRestart ;
    private Button m_btnShare ;

    private Button m_btnPause ;

    private Text m_txtCurScore ;
    private Text m_txtBestScore ;
    private Text m_txtDiamond ;
    private Text m_txtSpeed ;
    private Text m_txtPulse ;
    private Text m_txtEnergy ;

    private GameObject m_objDiamondGroup ;
    private GameObject m_objOptGroup ;
    private GameObject m_objBestGroup ;

    private GameObject m_speed_up_tip ;

    public GameObject txt_green_ob;
    public GameObject txt_white_ob;
    public GameObject txt_yellow_ob;


    /// <summary>
    /// Seconds left on each countdown; set by TimeTick and counted down by the matching coroutine.
    /// </summary>
    private float Energy_time;
    private float Speed_time;
    private float Pulse_time;

    /// <summary>
    /// True while a countdown holds a slot in the stack, so retriggering an active power-up refills
    /// its time without raising _count again.
    /// </summary>
    private bool tag_speed;
    private bool tag_energy;
    private bool tag_pulse;

    /// <summary>
    /// Number of visible countdowns, used as the slot index for setPos; cleared by resetCountAndTag
    /// and OnDisable.
    /// </summary>
    private int _count;

    void Awake () {
        InitUI();
        InitTexts();
        
    }

    void Start () {
    }

    public void resetCountAndTag()
    {
        _count = 0;
        tag_speed = false;
        tag_energy = false;
        tag_pulse = false;
    }

    private void InitUI()
    {
        m_objDiamondGroup = transform.Find("Diamond").gameObject;
        m_objOptGroup = transform.Find("optGroup").gameObject;
        m_objBestGroup = transform.Find("groupBest").gameObject;
        m_speed_up_tip = transform.Find("speed/font_speed").gameObject;


        m_btnGoogle = transform.Find("optGroup/btn_google").GetComponent<Button>() ;
        m_btnRestart = transform.Find("optGroup/btn_restart").GetComponent<Button>();
        m_btnShare = transform.Find("optGroup/btn_share").GetComponent<Button>();
        m_btnPause = transform.Find("btn_pause").GetComponent<Button>();

        EventTriggerListener.Get(m_btnGoogle.gameObject).onClick = OnComment ;
        EventTriggerListener.Get(m_btnRestart.gameObject).onClick = OnReStart ;
        EventTriggerListener.Get(m_btnShare.gameObject).onClick = OnBack ;
        EventTriggerListener.Get(m_btnPause.gameObject).onClick = OnPause ;

    }

    void OnEnable()
    {
        // Each time the layer is enabled, the white display shows 0 and the green one is hidden.
        SetWhiteScore(0);
    }

    void SetYellowScore(int num)
    {
        txt_yellow_ob.GetComponent<UIAtlasFontNumber>().m_fontWidth = 65;
        txt_yellow_ob.GetComponent<UIAtlasFontNumber>().SetNumber(num, 23, false);
    }

    /// <summary>
    /// The green and white displays are never shown together; Update chooses between them by
    /// tag_speed.
    /// </summary>
    void SetGreenScore(int num)
    {

        txt_green_ob.SetActive(true);
        txt_white_ob.SetActive(false);

        txt_green_ob.GetComponent<UIAtlasFontNumber>().m_fontWidth = 81;
        txt_green_ob.GetComponent<UIAtlasFontNumber>().SetNumber(num, 30, true);
    }

    void SetWhiteScore(int num)
    {
        txt_green_ob.SetActive(false);
        txt_white_ob.SetActive(true);

        txt_white_ob.GetComponent<UIAtlasFontNumber>().m_fontWidth = 81;
        txt_white_ob.GetComponent<UIAtlasFontNumber>().SetNumber(num, 30, true);
    }

    public GameObject getSpeedTip()
    {
        return m_speed_up_tip;
    }

    void setPos(GameObject ob, int _index)
    {
        float pos;
        // Slot 1 sits at y = 315 and each later slot is 150 lower: slot 2 gives 165 and slot 3
        // gives 15. Slot 0, passed when the last countdown ends, gives 465 for an object that is
        // already hidden.
        pos = 315 - (_index-1) * 150;
        ob.transform.localPosition = new Vector3(-30, pos, 0);
    }

    void InitTexts()
    {
        m_txtCurScore = transform.Find("CurrentScore").GetComponent<Text>() ;
        m_txtDiamond = transform.Find("Diamond/txt_diamond").GetComponent<Text>();
        m_txtSpeed = transform.Find("GroupTime/SpeedTime").GetComponent<Text>();
        m_txtPulse = transform.Find("GroupTime/PulseTime").GetComponent<Text>();
        m_txtEnergy = transform.Find("GroupTime/EnergyTime").GetComponent<Text>();


    }

    void IsDisplayNewRecord(bool _bTag)
    {
        m_objBestGroup.transform.Find("new_record").gameObject.SetActive(_bTag);
    }

    public void IsDisplayOpt(bool _bTag)
    {
        m_objOptGroup.SetActive(_bTag);
    }

    public void IsDisplayBtnPause(bool _bTag)
    {
         m_btnPause.gameObject.SetActive(_bTag);
    }


    //whether diamond be displayed
    public void IsDisplayDiamond(bool _bTag)
    {
        m_objDiamondGroup.gameObject.SetActive(_bTag);
    }

    public void IsDisplayTime(bool _bTag)
    {
        m_txtSpeed.gameObject.SetActive(_bTag);
        m_txtPulse.gameObject.SetActive(_bTag);
        m_txtEnergy.gameObject.SetActive(_bTag);
    }

    public void IsDisplayBest(bool _bTag)
    {
        m_objBestGroup.gameObject.SetActive(_bTag);
        if (!_bTag)
        {
            return;
        }
        else
        {
            SetBestScore();
        }

    }

    public void TimeTick(float time)
    {
        // Only the exact values 2, 3 and 5 start a countdown, and any other value does nothing.
        // The value is both the selector and the starting time.
        if (time == 2f)
        {
            // Stopping by string name only works because the coroutine is started with the string
            // overload below. It keeps a retrigger from running two countdowns on the same field.
            StopCoroutine("cor_tick_Speed");
            Speed_time = time;
            m_txtSpeed.gameObject.SetActive(true);
            m_txtSpeed.text = string.Format("{0:F2}", Speed_time);
            // Example: speed is already running (_count 1) and pulse starts, so _count becomes 2
            // and pulse is first placed in slot 2 before HandlePos re-sorts.
            if (!tag_speed)
            {
                tag_speed = true;
                _count++;

            }
            setPos(m_txtSpeed.gameObject, _count);
            
            HandlePos();
            StartCoroutine("cor_tick_Speed");
        }

        if (time == 3f)
        {
            StopCoroutine("cor_tick_Pulse");
            Pulse_time = time;
            m_txtPulse.gameObject.SetActive(true);
            m_txtPulse.text = string.Format("{0:F2}", Pulse_time);
            if (!tag_pulse)
            {
                tag_pulse = true;
                _count++;
            }
            setPos(m_txtPulse.gameObject, _count);

            HandlePos();
            StartCoroutine("cor_tick_Pulse");
        }

        if (time == 5f)
        {
            StopCoroutine("cor_tick_Energy");
            Energy_time = time;
            m_txtEnergy.gameObject.SetActive(true);
            m_txtEnergy.text = string.Format("{0:F2}", Energy_time);
            if (!tag_energy)
            {
                tag_energy = true;
                _count++;
            }
            setPos(m_txtEnergy.gameObject, _count);

            HandlePos();
            StartCoroutine("cor_tick_Energy");
        }

    }

    IEnumerator cor_tick_Energy()
    {
        
        // The same field is refilled by TimeTick on a retrigger, so the running loop simply
        // continues from the new value.
        while (Energy_time > 0)
        {
            // 0.017 × deltaTime × 60 ≈ 1.02 × deltaTime, so 5 s lasts about 4.9 s of game time.
            // The loop waits in real time, but with timeScale 0 deltaTime is 0, so the countdown
            // freezes while paused.
            Energy_time -= 0.017f * Time.deltaTime * 60;
            m_txtEnergy.text = string.Format("{0:F2}", Energy_time);
            transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().energy_effect.SetActive(true);
            // Colliders stay off for the whole energy countdown and are turned back on only when
            // it reaches zero.
            Global.colliderTag = false;
            if (Energy_time <= 0)
            {
                Global.colliderTag = true;
                transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().energy_effect.SetActive(false);
                // Deactivating and reactivating effect_hudun_bao in the same frame runs its
                // OnEnable again, restarting it as the shield ends.
                transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().effect_hudun_bao.SetActive(false);
                transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().effect_hudun_bao.SetActive(true);
                Energy_time = 0;
                m_txtEnergy.gameObject.SetActive(false);
                // The guard keeps _count from going negative when OnDisable has already cleared
                // it.
                if (_count > 0)
                {
                    _count--;
                }
                tag_energy = false;
                setPos(m_txtEnergy.gameObject, _count);
                HandlePos();
                StopCoroutine("cor_tick_Energy");
                break;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }


    IEnumerator cor_tick_Pulse()
    {
       
        while (Pulse_time > 0)
        {
            Pulse_time -= 0.017f * Time.deltaTime * 60;
            m_txtPulse.text = string.Format("{0:F2}", Pulse_time);
            transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().pluse_effect.SetActive(true);
            // Rotation stays blocked while the pulse countdown runs; it is released at zero.
            Global.rotateTag = false;
            if (Pulse_time <= 0)
            {
                Global.rotateTag = true;
                transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().pluse_effect.SetActive(false);
                Pulse_time = 0;
                m_txtPulse.gameObject.SetActive(false);
                if (_count > 0)
                {
                    _count--;
                }
                tag_pulse = false;
                setPos(m_txtPulse.gameObject, _count);

                HandlePos();
                StopCoroutine("cor_tick_Pulse");
                break;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }

        
    }


    IEnumerator cor_tick_Speed()
    {
        
        while (Speed_time > 0)
        {
            Speed_time -= 0.017f * Time.deltaTime * 60;
            // Called on every tick, not just once, for as long as the speed countdown runs;
            // resetSpeed undoes it at zero.
            Camera.main.GetComponent<cameraFollow>().setCameraSpeed();
            transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().jiasu_qiliu.SetActive(true);
            transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().speed_effect.SetActive(true);
            m_txtSpeed.text = string.Format("{0:F2}", Speed_time);
            if (Speed_time <= 0)
            {
                transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().jiasu_qiliu.SetActive(false);
                transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().speed_effect.SetActive(false);
                Debug.Log("cor_tick_Speed");
                Speed_time = 0;
                Camera.main.GetComponent<cameraFollow>().resetSpeed();
                m_txtSpeed.gameObject.SetActive(false);
                if (_count > 0)
                {
                    _count--;
                }
                tag_speed = false;
                setPos(m_txtSpeed.gameObject, _count);

                HandlePos();
                StopCoroutine("cor_tick_Speed");
                break;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }

       
    }

    public bool getSpeedTag()
    {
        return tag_speed;
    }

    public bool getEnergyTag()
    {
        return tag_energy;
    }

    public void setEnergyTag(bool tag)
    {
        tag_energy = tag;
    }

    void FixedUpdate()
    {
    }


    // Update is called once per frame
    void Update () {
       
        // The display is only updated for positive scores; a score of 0 leaves whatever OnEnable
        // or the last update drew.
        if (Global.score > 0)
        {
            if (!tag_speed)
            {
                SetWhiteScore(Global.score);
            }
            else
            {
                SetGreenScore(Global.score);
            }

        }

    }

    public void SetDiamond(int count)
    {
        m_txtDiamond.text =  string.Format("{0}", count);
    }

    public void SetBestScore()
    {
        // GetInt returns 0 when "HisScore" was never saved, so the first positive score is always
        // a new record.
        int bestScore = PlayerPrefs.GetInt("HisScore");
        if (bestScore < Global.score)
        {
            IsDisplayNewRecord(true);
            PlayerPrefs.SetInt("HisScore", Global.score);
            SetYellowScore(Global.score);

            // The score is posted and the analytics event sent only when the stored record is
            // beaten.
            GameServiceHelper.instance.PostScore(Global.score);

            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Space Vortex", Global.score);

        }
        else
        {
            IsDisplayNewRecord(false);
            SetYellowScore(bestScore);
        }


    }

    void OnComment(GameObject go)
    {
        GameServiceHelper.instance.Share();

    }

    /// <summary>
    /// Clears the round's Global counters, hides this layer and lets ResetState bring back the
    /// begin layer and restart the sphere after its delay.
    /// </summary>
    public void OnBack(GameObject go)
    {
        Global.resumeDia = 0;
        Global.count = 0;
        Global.score = 0;
        Global.gCount = 0;
        transform.parent.GetComponent<RollyCanvas>().m_plane_1.GetComponent<ChuChangEffect>().setGuangDisable();
        transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().effect_hudun_bao.SetActive(false);
        getSpeedTip().SetActive(false);
        transform.parent.GetComponent<RollyCanvas>().getMainControl().resetMain();
        transform.gameObject.SetActive(false);
        Global.moveCount = 0;

        Global.diamond_count = 0;
        m_txtCurScore.text = "0";
        SetDiamond(0);
        transform.parent.gameObject.GetComponent<RollyCanvas>().ResetState();
    }

    /// <summary>
    /// Runs the same reset as OnBack but goes straight back into play. It keeps this layer active
    /// and hides the begin layer that ResetState just showed.
    /// </summary>
    public void OnReStart(GameObject go)
    {
        Global.resumeDia = 0;
        Global.count = 0;
        Global.score = 0;
        Global.gCount = 0;
        transform.parent.GetComponent<RollyCanvas>().m_plane_1.GetComponent<ChuChangEffect>().setGuangDisable();
        transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().effect_hudun_bao.SetActive(false);
        getSpeedTip().SetActive(false);
        transform.parent.GetComponent<RollyCanvas>().getMainControl().resetMain();
        m_objOptGroup.SetActive(false);
        m_objBestGroup.SetActive(false);
        Global.moveCount = 0;

        Global.diamond_count = 0;
        m_txtCurScore.text = "0";
        SetDiamond(0);
        transform.parent.gameObject.GetComponent<RollyCanvas>().ResetState();
        transform.parent.gameObject.GetComponent<RollyCanvas>().getBeginer().gameObject.SetActive(false);
        // The game starts at once here; ResetState's delayed coroutine will call
        // setGameStart(true) again 0.2 s later.
        transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(true);
        transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().m_down= true;
        Global.runTag = true;
        m_btnPause.gameObject.SetActive(true);
        this.transform.gameObject.SetActive(true);
    }



    void OnPause(GameObject go)
    {
        // Freezes rotation and collisions, stops the sphere, then shows the pause layer and runs
        // its own pause handler with no sender.
        Global.rotateTag = false;
        transform.parent.gameObject.GetComponent<RollyCanvas>().getPause().SetActive(true);
        transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(false);
        transform.parent.gameObject.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().m_down = false;
        Global.colliderTag = false;
        transform.parent.gameObject.GetComponent<RollyCanvas>().getPause().gameObject.GetComponent<pauseLayerControl>().OnPause(null);

    }

    public void setPauseBgPos()
    {
        m_btnPause.transform.Find("img_lan").transform.localPosition= new Vector3(-90, -5, 0);
    }

    void HandlePos()
    {

        // With one countdown left, whichever text is still active moves to the top slot.
        if (_count == 1)
        {
            if (m_txtSpeed.gameObject.activeSelf)
                setPos(m_txtSpeed.gameObject, 1);

            if (m_txtPulse.gameObject.activeSelf)
                setPos(m_txtPulse.gameObject, 1);

            if (m_txtEnergy.gameObject.activeSelf)
                setPos(m_txtEnergy.gameObject, 1);
            

        }else if (_count == 2) 
        {
            // Only the pair whose members are both active changes anything; the other two calls
            // return without effect.
            HandlePosCompare(m_txtSpeed.gameObject, m_txtPulse.gameObject);
            HandlePosCompare(m_txtPulse.gameObject, m_txtEnergy.gameObject);
            HandlePosCompare(m_txtSpeed.gameObject, m_txtEnergy.gameObject);
        }else if (_count == 3)
        {
            // With all three shown, the order is fixed as pulse, speed, energy regardless of which
            // started first.
            setPos(m_txtPulse.gameObject,1 );
            setPos(m_txtSpeed.gameObject, 2);
            setPos(m_txtEnergy.gameObject, 3);
        }

    }


    void HandlePosCompare(GameObject ob_1,GameObject ob_2)
    {
        if (ob_1.activeSelf && ob_2.activeSelf)
        {
            // Compares world heights, so the one already higher keeps slot 1. Example: speed at
            // 315 and energy at 15 become 315 and 165, and a tie puts ob_1 first.
            if (ob_1.transform.position.y >= ob_2.transform.position.y)
            {
                setPos(ob_1, 1);
                setPos(ob_2, 2);

            }
            else
            {
                setPos(ob_1, 2);
                setPos(ob_2, 1);
            }
        }
    }




    void OnDisable()
    {
        // When this comes from deactivating the GameObject, Unity also stops the countdown
        // coroutines, so their end-of-countdown cleanup does not run.
        _count = 0;
    }
}
