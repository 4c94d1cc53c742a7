/*
 * Builds one ring-shaped obstacle section on a child plane and retires it once it has passed the
 * camera. Obstacle is the entry point: it stores the brick prefab and glow color, then either
 * shows one prop (diamond, energy, pulse or speed-up) or lays out one of six brick patterns, turns
 * the plane by a random amount and may start a coroutine that swings it back and forth. Awake must
 * run first because Obstacle relies on the child references it finds. Update fades the bricks
 * while the section is on screen, and after it leaves the view updates the shared Global counters
 * and score and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class PlaneControl : MonoBehaviour
{

    private float angle;//障碍生成的角度

    /// <summary>
    /// Degrees turned per coroutine step; with 1.4 a 30-degree swing takes 22 steps (30.8) and a
    /// 90-degree swing takes 65 steps (91.0) before reversing.
    /// </summary>
    private float speed = 1.4f; //旋转速度

    private bool isRendering;   //是否进入镜头

    /// <summary>
    /// Phase flag for rotate_clock_wise: true while turning outward, false while turning back
    /// toward the start angle.
    /// </summary>
    private bool _tag = true;

    /// <summary>
    /// Same phase flag for rotate_anti_clock_wise, kept separate so each direction tracks its own
    /// phase.
    /// </summary>
    private bool _tag_anti = true;

    /// <summary>
    /// Chosen per Obstacle call by setObstacleRotateRate; both swing coroutines exit once it or
    /// Global.rotateTag is false.
    /// </summary>
    private bool m_rotateTag;   //障碍物是否旋转

    private Transform m_plane;  //障碍物

    private GameObject m_cube;  //预置体砖块

    /// <summary>
    /// Prebuilt body under m_plane rather than an instantiated brick; while it is active the random
    /// turn and the swing range are narrowed.
    /// </summary>
    private GameObject m_obstacleTwo;   //障碍物body

    private GameObject m_pulse; //脉冲

    private GameObject m_speedup;   //加速

    private GameObject m_energy;    //能量

    private GameObject m_diamond;   //钻石

    private playLayerControl m_player;  //玩家

    private Color m_col;

    private GameObject m_obj;   //预置体2

    /// <summary>
    /// Every brick and the body shown for this section, so Update can fade them together.
    /// </summary>
    private List<GameObject> m_obs = new List<GameObject>();

    // Use this for initialization
    void Awake()
    {
        // Running in Awake means these lookups exist before a caller invokes Obstacle, since Awake
        // runs as soon as an active instance is created, ahead of Start.
        InitObjects();
    }

    void Start()
    {
        
    }

    /// <summary>
    /// 初始化参数
    /// </summary>
    private void InitObjects()
    {
        // All obstacle parts are children of this node, so rotating it turns bricks and props
        // together.
        m_plane = transform.Find("GameObject");
        m_pulse = m_plane.Find("sqw_leidian").gameObject;
        m_speedup = m_plane.Find("sqw_jt").gameObject;
        m_energy = m_plane.Find("Box002").gameObject;
        m_diamond = m_plane.Find("sqw_zuanshi").gameObject;
        m_obstacleTwo = m_plane.Find("xwcj_cj_003").gameObject;
        // The player script is reached by walking from the main camera's cameraFollow to the
        // sphere, then to its canvas.
        m_player =  Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().
            m_canvas.GetComponent<RollyCanvas>().getPlayer();
    }

    /// <summary>
    /// 生成预制体砖块
    /// </summary>
    /// <param name="angle"></param>
    private void GenerateObj(float angle)
    {
        GameObject tempGO = GameObject.Instantiate(m_cube);//实例化出的物体
        // Emission gives the brick its glow, while the main color starts fully transparent so the
        // fade in Update brings it in.
        tempGO.GetComponent<Renderer>().material.SetColor("_EmissionColor", m_col);//发光色
        tempGO.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0f);//主材质灰色
        tempGO.transform.parent = m_plane;//指定父物体
        // Parenting first, then zeroing the local position, puts every brick on the plane's pivot;
        // only the rotation set next separates them.
        tempGO.transform.localPosition = new Vector3(0, 0, 0);//重置砖块的本地坐标 --> 0,0,0
        // World Euler angles: the first component sets where around the ring the brick sits, for
        // example 22.5, 45 or 67.5 in createObstacleOne.
        tempGO.transform.eulerAngles = new Vector3(angle, -90, 90);//指定角度
        tempGO.SetActive(true);
        tempGO.transform.localScale = new Vector3(0.0416f, 0.0702f, 0.0416f);//更改砖块大小
        m_obs.Add(tempGO);//砖块加入到集合
    }

    /// <summary>
    /// 顺时针
    /// </summary>
    /// <returns></returns>
    IEnumerator rotate_clock_wise()
    {
        // Accumulated swing in degrees, relative to where the plane stood when the coroutine
        // started.
        float rotated = 0.0f;
        while (Global.rotateTag && m_rotateTag)
        {
            // Outward phase: turns about world Z by speed each step with a short realtime wait, so
            // the pause ignores Time.timeScale.
            if (_tag)
            {
                //绕Z speed度
                m_plane.Rotate(new Vector3(0, 0, speed), Space.World);//自转
                rotated += speed;
                if (m_obstacleTwo.gameObject.activeSelf)
                {
                    // With the body present the swing limit is 30 degrees, otherwise 90; reaching
                    // it flips the phase and waits slightly longer.
                    if (rotated >= 30)
                    {
                        _tag = false;
                        yield return new WaitForSecondsRealtime(0.003f);
                    }else
                        yield return new WaitForSecondsRealtime(0.001f);
                }
                else
                {
                    if (rotated >= 90)
                    {
                        _tag = false;
                        yield return new WaitForSecondsRealtime(0.003f);//自转停顿等待
                    }
                    else
                        yield return new WaitForSecondsRealtime(0.001f);
                }
                
            }
            // Not an else: after the outward phase flips, the return step runs in the same loop
            // pass once the wait ends. Returning stops when rotated reaches 0 or below, then the
            // phase flips outward again.
            if (!_tag)
            {
                m_plane.Rotate(new Vector3(0, 0, -speed), Space.World);
                rotated -= speed;
                if (rotated <= 0)
                {
                    _tag = true;
                    yield return new WaitForSecondsRealtime(0.003f);
                }else
                    yield return new WaitForSecondsRealtime(0.001f);
            }
        }

    }

    /// <summary>
    /// 逆时针
    /// </summary>
    /// <returns></returns>
    IEnumerator rotate_anti_clock_wise()
    {
        // Mirror of rotate_clock_wise: rotated goes negative first, to a limit of -30 or -90, then
        // climbs back to 0.
        float rotated = 0.0f;
        while (Global.rotateTag && m_rotateTag)
        {
            if (_tag_anti)
            {
                //绕Z speed度
                m_plane.Rotate(new Vector3(0, 0, -speed), Space.World);//自转
                rotated -= speed;
                if (m_obstacleTwo.gameObject.activeSelf)
                {
                    if (rotated <= -30)
                    {
                        _tag_anti = false;
                        yield return new WaitForSecondsRealtime(0.003f);
                    }
                    else
                        yield return new WaitForSecondsRealtime(0.001f);
                }
                else
                {
                    if (rotated <= -90)
                    {
                        _tag_anti = false;
                        yield return new WaitForSecondsRealtime(0.003f);//自转停顿等待
                    }
                    else
                        yield return new WaitForSecondsRealtime(0.001f);
                }

            }
            if (!_tag_anti)
            {
                m_plane.Rotate(new Vector3(0, 0, speed), Space.World);
                rotated += speed;
                if (rotated >= 0)
                {
                    _tag_anti = true;
                    yield return new WaitForSecondsRealtime(0.003f);
                }
                else
                    yield return new WaitForSecondsRealtime(0.001f);
            }
        }
    }

    /// <summary>
    /// 障碍物1
    /// </summary>
    private void createObstacleOne()
    {
        // Each loop adds 22.5 before placing, so bricks land at 22.5, 45 and 67.5, then at 202.5,
        // 225 and 247.5: two opposite arcs of three.
        angle = 0;//障碍砖块摆放角度
        while (angle < 67.5)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }

        angle = 180;
        while (angle < 180 + 67.5)
        {
            angle += 22.5f;
            GenerateObj(angle);
        }
    }


    /// <summary>
    /// 障碍物2
    /// </summary>
    private void createObstacleTwo()
    {
        // Reuses the single prebuilt body instead of instantiating, and adds it to m_obs so it
        // fades like the bricks.
        m_obstacleTwo.SetActive(true);
        m_obstacleTwo.GetComponent<Renderer>().material.SetColor("_EmissionColor", m_col);//发光色
        m_obstacleTwo.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0f);//主材质灰色
        m_obs.Add(m_obstacleTwo);//砖块加入到集合
    }


    /// <summary>
    /// 障碍物3
    /// </summary>
    private void createObstacleThree()
    {
        // Four bricks, at 90, 180, 270 and 360 degrees.
        angle = 0;//障碍砖块摆放角度
        while (angle < 360)
        {
            angle += 90;
            GenerateObj(angle);//生成砖块
        }
    }

    /// <summary>
    /// 障碍物4
    /// </summary>
    private void createObstacleFour()
    {
        // Two bricks per quarter: 22.5 and 45, 112.5 and 135, 202.5 and 225, 292.5 and 315.
        angle = 0;//障碍砖块摆放角度
        while (angle < 0 + 45)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }

        angle = 90;
        while (angle < 90 + 45)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }

        angle = 180;
        while (angle < 180 + 45)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }

        angle = 270;
        while (angle < 270 + 45)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }
    }

    /// <summary>
    /// 障碍物5
    /// </summary>
    private void createObstacleFive()
    {
        // Three bricks 60 degrees apart (60, 120, 180), then an arc at 272.5, 295 and 317.5.
        angle = 0;//障碍砖块摆放角度
        while (angle < 180)
        {
            angle += 60;
            GenerateObj(angle);//生成砖块
        }

        angle = 250;
        while (angle < 250 + 67.5)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }
    }

    /// <summary>
    /// 障碍物6
    /// </summary>
    private void createObstacleSix()
    {
        // Three arcs of three in 22.5-degree steps: 22.5 to 67.5, 145 to 190, and 265 to 310.
        angle = 0;//障碍砖块摆放角度
        while (angle < 0 + 67.5)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }

        angle = 122.5f;
        while (angle < 122.5f + 60)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }

        angle = 242.5f;
        while (angle < 242.5f + 60)
        {
            angle += 22.5f;
            GenerateObj(angle);//生成砖块
        }
    }

    /// <summary>
    /// 随机生成的障碍物
    /// </summary>
    /// <param name="col"></param>
    /// <param name="cube"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    public bool Obstacle(Color col,GameObject cube,int tag)
    {
        // Prefab and color are stored for GenerateObj, so they are set before any pattern is
        // built.
        m_cube = cube;
        m_col = col;

        // Tag 1 shows a diamond and skips bricks. The return value is true when a prop was shown
        // and false when bricks were built. Integer Random.Range excludes its upper bound, so the
        // turn is -45 to 44 degrees.
        if (tag == 1)
        {
            GenerateProp(m_diamond, Random.Range(-45, 45));
            m_plane.Rotate(new Vector3(0, 0, Random.Range(-45, 45)), Space.Self);//自转
            return true;
        }
        // Gives 1 to 10; a 9 (one chance in ten) yields a prop, and tag 2 forces 1 so a brick
        // pattern is guaranteed.
        var temp = Random.Range(1, 11);
        if (tag == 2)
        {
            temp = 1;
        }

        if (temp == 9)
        {
            ProduceProp(Random.Range(-45, 45));//如果随机数为9，则生成道具
            m_plane.Rotate(new Vector3(0, 0, Random.Range(-45, 45)), Space.Self);//自转
            return true;
        }
        else
        {
            // Picks one of the six patterns, 1 to 6 inclusive.
            var index = Random.Range(1, 7);//生成砖块的随机范围
            if (index == 1)
            {
                createObstacleOne();
            }
            if (index == 2)
            {
                createObstacleTwo();
            }
            if (index == 3)
            {
                createObstacleThree();
            }
            if (index == 4)
            {
                createObstacleFour();
            }
            if (index == 5)
            {
                createObstacleFive();
            }
            if (index == 6)
            {
                createObstacleSix();
            }
            // When the body is active the random turn is -15 to 14 degrees, otherwise -90 to 89.
            if (m_obstacleTwo.gameObject.activeSelf)
            {
                m_plane.Rotate(new Vector3(0, 0, Random.Range(-15, 15)), Space.Self);//自转
            }
            else
            {
                m_plane.Rotate(new Vector3(0, 0, Random.Range(-90, 90)), Space.Self);//自转
            }
            setObstacleRotateRate();    //障碍物是否旋转
            // Below 60 passed sections the swing is clockwise; from 60 on, Random.Range(0, 2)
            // returns 0 or 1, giving each direction an even chance.
            if (Global.rotateTag && Global.count < 60)
            {
                StartCoroutine(rotate_clock_wise());//顺时针执行
            }
            if (Global.rotateTag && Global.count >= 60)
            {
                if (Random.Range(0, 2) == 1)
                    StartCoroutine(rotate_clock_wise());
                else
                    StartCoroutine(rotate_anti_clock_wise());
            }
            return false;
        }
    }

    //障碍物是否旋转
    private void setObstacleRotateRate()
    {
        // Chance of a swinging section by Global.count: none below 11, 3 in 10 for 11 to 20, 1 in
        // 2 for 21 to 30, and 7 in 10 from 31 on.
        if (Global.count < 11)
        {
            m_rotateTag = false;
        }
        else if (Global.count < 21)
        {
            int temp = Random.Range(1, 11);
            if (temp >= 1 && temp < 4)
                m_rotateTag = true;
            else
                m_rotateTag = false;
        }else if (Global.count < 31)
        {
            int temp = Random.Range(1, 3);
            if (temp == 1)
                m_rotateTag = true;
            else
                m_rotateTag = false;
        }
        else if (Global.count >= 31)
        {
            int temp = Random.Range(1, 11);
            if (temp >= 1 && temp < 4)
                m_rotateTag = false;
            else
                m_rotateTag = true;
        }
        
    }

    /// <summary>
    /// 比例
    /// </summary>
    /// <param name="angle"></param>
    private void ProduceProp(float angle)
    {
        // The prop pool widens with Global.count: diamond or energy up to 20, pulse added from 21,
        // speed-up added from 31.
        if (Global.count < 11)
        {
            Produce_10(angle);
        }else if (Global.count < 21)
        {
            Produce_20(angle);
        }
        else if (Global.count < 31)
        {
            Produce_30(angle);
        }else if (Global.count >= 31)
        {
            Produce_Big_30(angle);
        }
    }

    private void Produce_10(float angle)
    {
        // Values run 1 to 19: 1 to 9 give a diamond (9 of 19), 10 to 19 give energy (10 of 19).
        int temp = Random.Range(1, 20);
        if (temp >= 1 && temp < 10)
        {
            GenerateProp(m_diamond, angle);//钻石10%
        }else if (temp >= 10 && temp < 20)
        {
            GenerateProp(m_energy, angle);//能量10%
        }
    }

    private void Produce_20(float angle)
    {
        Produce_10(angle);
    }

    private void Produce_30(float angle)
    {
        // Values run 1 to 39: pulse has 9 chances, diamond 10, energy 20.
        int temp = Random.Range(1, 40);
        if (temp >= 1 && temp < 10)
        {
            GenerateProp(m_pulse, angle);//脉冲5%
        }
        else if (temp >= 10 && temp < 20)
        {
            GenerateProp(m_diamond, angle);//钻石5%
        }
        else if (temp >= 20 && temp < 40)
        {
            GenerateProp(m_energy, angle);//能量10%
        }
    }

    private void Produce_Big_30(float angle)
    {
        // Values run 1 to 59: pulse has 9 chances, diamond 10, speed-up 20, energy 20.
        int temp = Random.Range(1, 60);
        if (temp >= 1 && temp < 10)
        {
            GenerateProp(m_pulse, angle);//脉冲5%
        }
        else if (temp >= 10 && temp < 20)
        {
            GenerateProp(m_diamond, angle);//钻石5%
        }
        else if (temp >= 20 && temp < 40)
        {
            GenerateProp(m_speedup, angle);//加速10%
        }
        else if (temp >= 40 && temp < 60)
        {
            GenerateProp(m_energy, angle);//能量10%
        }
    }

    /// <summary>
    /// 生成道具
    /// </summary>
    /// <param name="prop"></param>
    /// <param name="angle"></param>
    private void GenerateProp(GameObject prop, float angle)
    {
        // Props are prebuilt children of m_plane, so showing one only activates it, and it turns
        // with the plane.
        prop.SetActive(true);
    }

    /// <summary>
    /// 判断物体空间位置是否在镜头内
    /// </summary>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    private bool IsInView(Vector3 worldPos)
    {
        Transform camTransform = Camera.main.transform;
        Vector2 viewPos = Camera.main.WorldToViewportPoint(worldPos);
        Vector3 dir = (worldPos - camTransform.position).normalized;

        // Viewport x and y can also fall in 0 to 1 for points behind the camera, so a positive dot
        // with the camera's forward rules those out.
        float dot = Vector3.Dot(camTransform.forward, dir);

        if (dot > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
            return true;
        else
            return false;
    }

    // Update is called once per frame
    void Update()
    {
        // While on screen nothing is counted; each frame the bricks fade toward half alpha in 0.01
        // s when the player's energy flag is set, or to full alpha over 1.5 s otherwise.
        if (IsInView(transform.position))//障碍物入镜颜色
        {
            if (m_player.getEnergyTag())
            {
                for (int i = 0; i < m_obs.Count; i++)
                {
                    if (m_obs[i] != null)
                    {
                        m_obs[i].GetComponent<Renderer>().material.DOFade(0.5f, 0.01f);//障碍物隐形
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_obs.Count; i++)
                {
                    if (m_obs[i] != null)
                    {
                        m_obs[i].GetComponent<Renderer>().material.DOFade(1f, 1.5f);//障碍物登场
                    }
                }
            }
            return;
        }
        // Only once the section has left the view and the sphere's game state is true does it
        // count as passed.
        if (Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().getGameState())//小球运动
        {
            // A point is scored only when all four props are inactive; each scores 1, or 2 while
            // the speed flag is set.
            if (m_pulse != null && !m_pulse.activeSelf && m_speedup != null && !m_speedup.activeSelf
            && m_energy != null && !m_energy.activeSelf && m_diamond != null && !m_diamond.activeSelf)
            {
                Global.count += 1;//越过障碍数加一
                if (!m_player.getSpeedTag())
                {
                    Global.score ++;
                }
                else
                {
                    Global.score += 2;
                }
            }
            // gCount rises for every passed section, scored or not.
            Global.gCount += 1;//障碍物依次出现砖块个数
            // Every 30th count (30, 60, ...) replays the speed tip if its animation has run at
            // least three normalized lengths or it is hidden; turning it off and on again restarts
            // it, and the sphere's speed-up effect is restarted the same way.
            if ((Global.count >= 30) && (Global.count%30 == 0))
            {
                if (m_player.getSpeedTip().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 3
                    || !m_player.getSpeedTip().activeSelf)
                {
                    m_player.getSpeedTip().SetActive(false);
                    m_player.getSpeedTip().SetActive(true);
                    Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().
                        effect_reward_speed_up.SetActive(false);
                    Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().
                        effect_reward_speed_up.SetActive(true);
                }
            }
            // One section later (31, 61, ...) the reward background is hidden.
            if ((Global.count >= 30) && (Global.count % 30 == 1))
            {
                Camera.main.GetComponent<cameraFollow>().m_jiangliBg.gameObject.SetActive(false);
            }
            // Deactivating stops further Update calls, so the section is not counted again while
            // it stays inactive.
            gameObject.SetActive(false);
        }
    }

    private void Disable()
    {
        
    }

    private void OnDestroy()
    {
        Destroy(gameObject);//销毁
    }
}
