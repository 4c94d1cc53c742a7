/*
 * Runs a two-page shop grid, loaded from a JSON resource, whose items change the material, texture
 * or colour of the sphere object; each item can be locked, unlocked or equipped. Awake parses the
 * list and wires the buttons. OnEnable lays out the pages through a PageView, whose per-item
 * callback sets each cell's lock and chosen marks. Clicks lead to equipping, buying with diamonds,
 * a 250-diamond random unlock, or unlocking by watching reward ads. Unlock flags, ad counts,
 * diamonds and the equipped item are kept in PlayerPrefs, keyed by item id. Ad callbacks only
 * raise flags that Update acts on, and LateUpdate re-evaluates the bottom buttons every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using DG.Tweening;

public class shopLayerControl : MonoBehaviour
{
    /// <summary>
    /// Grid shape: 3 columns by 3 rows gives 9 cells per page, so a shop index is page * 9 + child
    /// index (page 1, child 4 gives 13).
    /// </summary>
    private int _colNum = 3;

    private int _rowNum = 3;

    /// <summary>
    /// Number of pages; it is also given to the page marker and used to walk every page when
    /// clearing marks.
    /// </summary>
    private int _pageNum = 2;


    private Button m_btnBack;

    private Button m_btnAdv;

    private Button m_unlock_rdiamond;

    private Button m_btn_advCount;

    private Button m_unlock_diamond;

    private GameObject m_pageView;

    /// <summary>
    /// The locked cell last clicked; onLockDiamond and the Update reload path equip it.
    /// </summary>
    GameObject curChoosedLock;

    Image img_Tip;

    Image img_mask;

    public GameObject defPage;

    public GameObject gridItem;

    public GameObject toggle_panel;

    public GameObject getDiamondEffect;

    private List<ShopItem> shopList;

    private string cur_equip_shopId;

    private bool reloadtag;

    private bool addDiamondTag;

    /// <summary>
    /// Index into shopList of the selected locked item, or -1 when no locked item is selected.
    /// </summary>
    private int cur_unlock_shop_index = -1;

    /// <summary>
    /// Parse must run before InitUI and before OnEnable builds cells, since _CreateItemCall indexes
    /// shopList.
    /// </summary>
    private void Awake()
    {
        Parse();
        InitUI();
    }

    /// <summary>
    /// Scales the page view on Y only, by screen size. Later checks overwrite earlier ones, so
    /// order matters. For 1536x2048 the ratio is 0.75: the first branch gives 0.75 - 0.08 = 0.67,
    /// then the second sets 0.55.
    /// </summary>
    private void Start()
    {
        if ((float)Screen.width / Screen.height > 0.5625f)
        {
            // For a ratio of 0.6 this gives 0.75 - (0.6 - 0.67) = 0.82.
            float newScale = 0.75f - ((float)Screen.width / Screen.height-0.67f);
            m_pageView.transform.localScale = new Vector3(1, newScale, 1);
        }

        if (Screen.width>1400 || (float)Screen.width / Screen.height > 0.7f)
        {
            m_pageView.transform.localScale = new Vector3(1, 0.55f, 1);
        }


        if (Screen.width > 1400 && (float)Screen.height / Screen.width >2)
        {
            m_pageView.transform.localScale = new Vector3(1, 1.3f, 1);
        }
       

        // An exact-resolution case: a taller page view, and the back button and diamond text moved
        // down 30 units.
        if (Screen.width == 1125 && Screen.height == 2436)
        {
            m_pageView.transform.localScale = new Vector3(1, 1.35f, 1);
           
            
            m_btnBack.transform.localPosition = new Vector3(m_btnBack.transform.localPosition.x,m_btnBack.transform.localPosition.y-30,m_btnBack.transform.localPosition.z);
            Transform tempTrans = this.transform.Find("img_top/txt_diamond");
            tempTrans.localPosition = new Vector3(tempTrans.localPosition.x,tempTrans.localPosition.y-30,tempTrans.localPosition.z);
        }
        // 2048x2732 has a ratio near 0.75, so it first gets 0.55 above and ends at 0.58 here.
        if (Screen.width == 2048 && Screen.height == 2732)
        {
            m_pageView.transform.localScale = new Vector3(1, 0.58f, 1);
        }
    }

    /// <summary>
    /// Runs each time the shop opens. Selection state is reset so no stale ad-count button shows.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("OnEnabled");
        m_btn_advCount.gameObject.SetActive(false);
        // GetString returns an empty string when nothing is saved; _CreateItemCall then marks item
        // 0 as chosen.
        cur_equip_shopId=PlayerPrefs.GetString("equip_shop_id");
        Global.cur_equip_shopId = cur_equip_shopId;
        DisplayDiamond();
        m_pageView.GetComponent<PageView>().InitPage(defPage,_pageNum);
        // The item callback is assigned before LayoutGrid, so it is in place when the grid is laid
        // out.
        m_pageView.GetComponent<PageView>().CreateItemCall = _CreateItemCall;
        m_pageView.GetComponent<PageView>().LayoutGrid(gridItem,_rowNum,_colNum);
     
    }


    /// <summary>
    /// Reads Resources/config/shop as UTF-8 text and deserializes it into the ordered item list.
    /// List order fixes which page and cell each item uses.
    /// </summary>
    private void Parse()
    {
       TextAsset asset = (TextAsset)Resources.Load("config/shop");

        string jsonStr = System.Text.Encoding.UTF8.GetString(asset.bytes);

        Debug.Log("jsonTest:"+jsonStr);

        shopList= JsonConvert.DeserializeObject<List<ShopItem>>(jsonStr);
    }

    /// <summary>
    /// Looks up child objects by fixed hierarchy paths, so renaming them in the prefab breaks these
    /// lookups.
    /// </summary>
    private void InitUI()
    {
        m_btnBack = this.transform.Find("img_top/btn_back").GetComponent<Button>();
        m_btnAdv = this.transform.Find("img_bottom/btn_adv").GetComponent<Button>();
        m_btn_advCount = this.transform.Find("img_top/btn_adv_count").GetComponent<Button>();
        m_unlock_rdiamond = this.transform.Find("img_bottom/btn_unlock").GetComponent<Button>();
        m_unlock_diamond = this.transform.Find("img_top/btn_original_price").GetComponent<Button>();
        img_Tip = this.transform.Find("img_center/Tips").GetComponent<Image>();
        img_mask = this.transform.Find("img_mask").GetComponent<Image>();

        EventTriggerListener.Get(m_btnBack.gameObject).onClick = OnBack;
        EventTriggerListener.Get(m_btnAdv.gameObject).onClick = OnAdv;
        EventTriggerListener.Get(m_btn_advCount.gameObject).onClick = OnAdvCount;
        
        m_unlock_rdiamond.onClick.AddListener(() =>{
            onRandom();
        });

        m_unlock_diamond.onClick.AddListener(() =>{
            onLockDiamond();
        });

        toggle_panel.GetComponent<PageViewMark>().count = _pageNum;

        // Found last, but still before Start and OnEnable use it, because Awake calls this first.
        m_pageView = this.transform.Find("img_center/ScrollView").gameObject;

    }

    /// <summary>
    /// Buys the selected locked item at its buy price, which is parsed from a string as a 16-bit
    /// integer. Nothing happens unless a locked cell was clicked first.
    /// </summary>
    private void onLockDiamond()
    {
        if(cur_unlock_shop_index==-1)
        {
            return;

        }
        int diamond = PlayerPrefs.GetInt("Diamond");
        if (diamond < Convert.ToInt16(shopList[cur_unlock_shop_index].buy))
        {
            DiamondNotEnoughTip();
            return;
        }


        if (diamond >= Convert.ToInt16(shopList[cur_unlock_shop_index].buy))
        {
            // Diamonds are deducted before equipping. Marks on both pages are cleared so only the
            // bought cell shows as chosen.
            PlayerPrefs.SetInt("Diamond",diamond-Convert.ToInt16(shopList[cur_unlock_shop_index].buy));
            setAllLockNotChoose();
            setAllUnlockNotChoosed();
            setChoosed(curChoosedLock, cur_unlock_shop_index);
            cur_unlock_shop_index = -1;
            DisplayDiamond();
        }
     
      


    }


    /// <summary>
    /// Starts a reward ad. The unlock progress happens only in the completion callback.
    /// </summary>
    private void OnAdvCount(GameObject ob)
    {
        MainGame.ADManager.instance.ShowRewardAds(OnAdvCountFinished, null);
    }

    /// <summary>
    /// Adds one watched ad to the selected item's count, up to its num. Example: num "3", count 2
    /// becomes 3, which equals num, so reloadtag is set and Update equips the item on a later
    /// frame.
    /// </summary>
    private void OnAdvCountFinished()
    {
        Debug.LogError("cur_unlock_shop_index:"+ cur_unlock_shop_index);
        int tempCount = PlayerPrefs.GetInt(shopList[cur_unlock_shop_index].id + "_count");
        if (Convert.ToInt16(shopList[cur_unlock_shop_index].num) > tempCount)
        {
            PlayerPrefs.SetInt(shopList[cur_unlock_shop_index].id + "_count", tempCount + 1);
            if (Convert.ToInt16(shopList[cur_unlock_shop_index].num) == tempCount + 1)
            {
                setAllLockNotChoose();
                setAllUnlockNotChoosed();
                Debug.LogError("cur_unlock_shop_index:" + cur_unlock_shop_index);
                reloadtag = true;
            }          
        }
    }

    /// <summary>
    /// Fades the tip image to transparent over 2 seconds.
    /// </summary>
    void HideAni()
    {
        DOTween.To(() => img_Tip.color, x => img_Tip.color = x, new Color(1, 1, 1, 0), 2);
    }
    /// <summary>
    /// Fades the tip in over 1 second, then HideAni starts after 1 second. Invoke looks the method
    /// up by its name string.
    /// </summary>
    private void DiamondNotEnoughTip()
    {
        DOTween.To(() => img_Tip.color, x => img_Tip.color = x, new Color(1, 1, 1, 1), 1);
        this.Invoke("HideAni", 1);
    }

    /// <summary>
    /// Returns the child index of the first toggle that is on, or 1 if none is on. Callers subtract
    /// 1 to get the page, so toggle child 2 means page 1.
    /// </summary>
    private int countCurIndex()
    {
        for (int i = 0; i < toggle_panel.transform.childCount; i++)
        {
            if (toggle_panel.transform.GetChild(i).GetComponent<Toggle>().isOn)
            {
                return i;
            }
        }
        return 1;
    }

    /// <summary>
    /// Random unlock: needs 250 diamonds, deducts them at once, clears any selection, then animates
    /// over the current page's grid.
    /// </summary>
    private void onRandom()
    {
        int tempD = PlayerPrefs.GetInt("Diamond");

        if (tempD < 250)
        {
            DiamondNotEnoughTip();
            return;
        }
        PlayerPrefs.SetInt("Diamond", tempD - 250);
        DisplayDiamond();

        setAllUnlockNotChoosed();
        setAllLockNotChoose();
        cur_unlock_shop_index = -1;

        // The mask stays visible until shake finishes picking an item.
        img_mask.gameObject.SetActive(true);

        int a = countCurIndex() - 1;

        // Passes the first shop index of the page (0 or 9) to get that page's grid parent.
        GameObject parent = m_pageView.GetComponent<PageView>().GetGridParentByPos(a * _rowNum * _colNum);
        
        StartCoroutine(shake(parent));

    }

    /// <summary>
    /// Flashes each visible locked cell in turn, waiting 0.2 s of real time per visible cell, and
    /// collects their child indexes. It then equips one of them, chosen at random.
    /// </summary>
    private IEnumerator shake(GameObject curPage)
    {


        int i = 0;

        ArrayList arr = new ArrayList();

        // On the first page, child 0 is skipped; item 0 is always unlocked by _CreateItemCall
        // anyway.
        if (countCurIndex() == 1)
        {
            for (i = 1; i < curPage.transform.childCount; i++)
            {
                if (curPage.transform.GetChild(i).gameObject.activeSelf)
                {
                    if (PlayerPrefs.GetInt(shopList[(countCurIndex() - 1) * _rowNum*_colNum
                    + i].id + "_lock") == 0)
                    {
                        // Started without waiting, so each flash runs alongside the 0.2 s step.
                        StartCoroutine( randomAni_kuang(curPage.transform.GetChild(i)));
                        arr.Add(i);
                    }
                    yield return new WaitForSecondsRealtime(0.2f);

                }    
            }
     
        }
        else
        {
            for (i = 0; i < curPage.transform.childCount; i++)
            {
                if (curPage.transform.GetChild(i). gameObject.activeSelf)
                {
                    if (PlayerPrefs.GetInt(shopList[(countCurIndex() - 1) * _rowNum*_colNum
                    + i].id + "_lock") == 0)
                    {
                        StartCoroutine(randomAni_kuang(curPage.transform.GetChild(i)));
                        arr.Add(i);
                    }
                    yield return new WaitForSecondsRealtime(0.2f);

                }


            }
        }

        int randomIndex = UnityEngine.Random.Range(0, arr.Count);

      
        img_mask.gameObject.SetActive(false);

        // Converts the chosen child back to a shop index, for example page 1, child 2 gives 11.
        int index = (countCurIndex()-1)*_rowNum * _colNum + Convert.ToInt16(arr[randomIndex]);

        setChoosed(curPage.transform.GetChild(Convert.ToInt16(arr[randomIndex])).gameObject, index);
        
        arr.Clear();

    }

    /// <summary>
    /// Shows the cell's frame image for 0.1 s of real time.
    /// </summary>
    private IEnumerator randomAni_kuang(Transform gridItem)
    {
        GameObject img_shake = gridItem.Find("img_shake_kuang").gameObject;
        img_shake.SetActive(true);
        yield return new WaitForSecondsRealtime(0.1f);
        img_shake.SetActive(false);

    }

    /// <summary>
    /// Shows the saved diamond count, which is 0 when none is stored.
    /// </summary>
    public void DisplayDiamond()
    {
        Debug.Log("Diamond:" + PlayerPrefs.GetInt("Diamond"));
        transform.Find("img_top/txt_diamond").GetComponent<Text>().text = string.Format("{0}", PlayerPrefs.GetInt("Diamond"));
    }

    /// <summary>
    /// PageView callback for one cell. Equipped and unlocked state come from PlayerPrefs. The click
    /// handler keeps ob and index, so each cell acts on its own item.
    /// </summary>
    private void _CreateItemCall(GameObject ob,int index)
    {

        Debug.Log("index:" + index+ "cur_equip_shopId:"+ cur_equip_shopId);
        if (cur_equip_shopId == shopList[index].id)
        {
            ob.transform.Find("img_lock").gameObject.SetActive(false);
            ob.transform.Find("img_choose").gameObject.SetActive(true);
        }
     

      

        // A _lock value of 1 means unlocked. A missing key reads as 0, which means locked.
        if (PlayerPrefs.GetInt(shopList[index].id + "_lock") == 1)
        {

            ob.transform.Find("img_lock").gameObject.SetActive(false);
        }
        else
        {
            ob.transform.Find("img_lock").gameObject.SetActive(true);
        }


        // With nothing equipped yet, item 0 is shown as chosen.
        if (cur_equip_shopId == null || cur_equip_shopId == string.Empty)
        {
            if(index == 0)
            {
                ob.transform.Find("img_choose").gameObject.SetActive(true);
            }
            
        }
      
        // Item 0 is saved as unlocked every time its cell is created.
        if (index == 0)
        {
            PlayerPrefs.SetInt(shopList[index].id + "_lock", 1);
            ob.transform.Find("img_lock").gameObject.SetActive(false);
        }

      

        Image img_icon = ob.transform.Find("img_goods").GetComponent<Image>();
       
        // The icon sprite is loaded from Resources/sprite/shop by the item's icon name.
        img_icon.sprite = Resources.Load("sprite/shop/" + shopList[index].icon, typeof(Sprite)) as Sprite;
 
       
        ob.GetComponent<Button>().onClick.AddListener(()=> {

            Debug.Log(index);
            
            // The lock image's current visibility decides the branch, not PlayerPrefs. A purchase
            // that hid it changes later clicks.
            if (ob.transform.Find("img_lock").gameObject.activeSelf)
            {
                setAllLockNotChoose();
                setAllUnlockNotChoosed();
                ob.transform.Find("img_lock_choose").gameObject.SetActive(true);
                curChoosedLock = ob;
                cur_unlock_shop_index = index;
                handleLockBtnDisplay(index);


            }
            else
            {
                m_unlock_diamond.gameObject.SetActive(false);
                m_btn_advCount.gameObject.SetActive(false);


              
                setAllLockNotChoose();
                setAllUnlockNotChoosed();

                setChoosed(ob,index);
            }





        });
    }

    /// <summary>
    /// Shows the unlock button that fits the page type. Type is read from the page's first item,
    /// not from the clicked item. Type "2" shows remaining ads, for example num 5 with count 2
    /// shows 3.
    /// </summary>
    private void handleLockBtnDisplay(int index)
    {

   

       
        if (shopList[(countCurIndex() - 1) * (_rowNum * _colNum)].type=="2" && PlayerPrefs.GetInt(shopList[index].id + "_lock") == 0)
        {
            m_btn_advCount.gameObject.SetActive(true);
            int tempCount= Convert.ToInt16(shopList[index].num) - PlayerPrefs.GetInt(shopList[index].id + "_count");
            m_btn_advCount.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}", tempCount);
        }

        if (shopList[(countCurIndex() - 1) * (_rowNum * _colNum)].type == "1" 
            && PlayerPrefs.GetInt(shopList[index].id+"_lock")==0)
        {
            m_unlock_diamond.gameObject.SetActive(true);
            int tempCount = Convert.ToInt16(shopList[index].num) - PlayerPrefs.GetInt(shopList[index].id + "_count");
            m_btn_advCount.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}", tempCount);
        }
    }

    /// <summary>
    /// Called every LateUpdate. It sets button visibility and prices by the current page's type. It
    /// returns true only if a visible cell on this page is still locked, which enables the random
    /// button.
    /// </summary>
    private bool JudgeCurrentPageRdBtnCanUse()
    {
        GameObject parent = m_pageView.GetComponent<PageView>().GetGridParentByPos((countCurIndex() - 1) * _rowNum * _colNum);

        if ((shopList[((countCurIndex() - 1) * (_rowNum * _colNum))].type) == "1")
        {

            if (cur_unlock_shop_index == -1)
            {
                m_unlock_diamond.gameObject.SetActive(false);
               
            }
            else if (cur_unlock_shop_index >= 0 && cur_unlock_shop_index <= 8)
            {          
            }

            m_btnAdv.gameObject.SetActive(true);
            m_btn_advCount.gameObject.SetActive(false);
            m_unlock_rdiamond.gameObject.SetActive(true);
            // Prices shown come from the page's first item.
            m_unlock_diamond.transform.Find("Text").GetComponent<Text>().text = shopList[(countCurIndex() - 1) * _rowNum*_colNum].buy;
            m_unlock_rdiamond.transform.Find("Text").GetComponent<Text>().text = shopList[(countCurIndex() - 1) * _rowNum*_colNum].rprice;

        }
        if (shopList[((countCurIndex() - 1) * (_rowNum * _colNum))].type == "2")
        {          

            if (cur_unlock_shop_index == -1)
            {
                m_btn_advCount.gameObject.SetActive(false);
               
            }
            else if (cur_unlock_shop_index >= 9 && cur_unlock_shop_index <= 17)
            {
                int tempCount = Convert.ToInt16(shopList[cur_unlock_shop_index].num) - PlayerPrefs.GetInt(shopList[cur_unlock_shop_index].id + "_count");
                m_btn_advCount.transform.Find("Text").GetComponent<Text>().text = string.Format("{0}", tempCount);
            }
            
            m_unlock_diamond.gameObject.SetActive(false);
            m_unlock_rdiamond.gameObject.SetActive(false);
            m_btnAdv.gameObject.SetActive(false);
          
           

        }

        for(int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).gameObject.activeSelf)
            {
                if (PlayerPrefs.GetInt(shopList[(countCurIndex() - 1) * (_rowNum * _colNum)
                    +i].id + "_lock") == 0)
                {
                    return true;
                }
            }
               
            
        }



        return false;
    }

    /// <summary>
    /// Greys the button and its child image to 55/255 and stops clicks.
    /// </summary>
    private void setRandomBtnDisable()
    {       
        m_unlock_rdiamond.interactable = false;
        m_unlock_rdiamond.transform.Find("Image").GetComponent<Image>().color = new Color(55 / 255f, 55 / 255f, 55 / 255f, 1);
        m_unlock_rdiamond.GetComponent<Image>().color = new Color(55 / 255f, 55 / 255f, 55 / 255f, 1);
    }

    private void setRandomBtnEnable()
    {
        m_unlock_rdiamond.interactable = true;
        m_unlock_rdiamond.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        m_unlock_rdiamond.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Walks every page and hides each cell's locked-selection highlight.
    /// </summary>
    private void setAllLockNotChoose()
    {
          for(int j = 0; j < _pageNum; j++)
            {
              
                GameObject curPage = m_pageView.GetComponent<PageView>().GetGridParentByPos(j * _rowNum * _colNum);
                for (int i = 0; i < curPage.transform.childCount; i++)
                {
                    curPage.transform.GetChild(i).Find("img_lock_choose").gameObject.SetActive(false);
                }
            }

    }

    /// <summary>
    /// Walks every page and hides each cell's equipped marker.
    /// </summary>
    private void setAllUnlockNotChoosed()
    {

        for (int j = 0; j < _pageNum; j++)
        {
            GameObject curPage = m_pageView.GetComponent<PageView>().GetGridParentByPos(j * _rowNum * _colNum);

            for (int i = 0; i < curPage.transform.childCount; i++)
            {
                curPage.transform.GetChild(i).Find("img_choose").gameObject.SetActive(false);

            }
        }

    }

    /// <summary>
    /// Parses a model string split on '_', taking parts 1-3 as 0-255 channels. Example:
    /// "rgb_255_128_0" gives (1, 0.502, 0, 1).
    /// </summary>
    private Color splitString(string rgbString)
    {
        string [] strArr = rgbString.Split('_');
        return new Color(float.Parse(strArr[1])/255, float.Parse(strArr[2])/255, float.Parse(strArr[3])/255,1);

    }


    /// <summary>
    /// Equips an item. Models containing "rgb" get a solid-colour material. Other models get a
    /// texture from Resources/sprite/airplane. The choice is saved to mat_route, mat_type and
    /// equip_shop_id, and the item is marked unlocked.
    /// </summary>
    private void setChoosed(GameObject ob,int index)
    {
        ob.transform.Find("img_lock").gameObject.SetActive(false);
        ob.transform.Find("img_choose").gameObject.SetActive(true);


        if (shopList[index].model.Contains("rgb"))
        {
            Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().SetMaterialByName("Materials/feinier");
            PlayerPrefs.SetString("mat_route", "Materials/feinier");
            PlayerPrefs.SetString("mat_type", shopList[index].model);

            Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().setAirPlaneColor(splitString(shopList[index].model));
        }
        else
        {
            Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().SetMaterialByName("Materials/zhifeiji");
            Texture newTexture = Resources.Load<Texture>("sprite/airplane/" + shopList[index].model);
            Camera.main.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().setAirPlaneTexture(newTexture);

            PlayerPrefs.SetString("mat_route", "Materials/zhifeiji");
            PlayerPrefs.SetString("mat_type", shopList[index].model);
        }


        // cur_equip_shopId is not changed here; OnEnable reads it again from PlayerPrefs.
        PlayerPrefs.SetString("equip_shop_id", shopList[index].id);
        PlayerPrefs.SetInt(shopList[index].id + "_lock", 1);

    }


    /// <summary>
    /// Closes the shop. It clears the pages so OnEnable can build them again, hides the shop, and
    /// resets and reshows the sphere and start screen. The game start is set 0.5 s later through
    /// Invoke by method name.
    /// </summary>
    private void OnBack(GameObject ob)
    {
       
        Debug.Log("OnBack");
        cur_unlock_shop_index = -1;
 
        m_pageView.GetComponent<PageView>().clearPageAndList();

        m_btn_advCount.gameObject.SetActive(false);
        getDiamondEffect.SetActive(false);
        Global.runTag = false;
        this.gameObject.SetActive(false);
        this.transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().m_down = false;
        this.transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(false);
        this.transform.parent.GetComponent<RollyCanvas>().getBeginer().gameObject.SetActive(true);
        this.transform.parent.GetComponent<RollyCanvas>().m_sphere.gameObject.SetActive(true);
        Invoke("StartGame", 0.5f);

        if (!MainGame.ADManager.instance.isRemovedAds)
        {
            MainGame.ADManager.instance.ShowBanner();
        }
      
    }

    private void StartGame()
    {
        this.transform.parent.GetComponent<RollyCanvas>().m_sphere.GetComponent<SphereControl>().setGameStart(true);
    }

  

    /// <summary>
    /// Reward-ad callback; it only sets a flag, and Update grants the diamonds.
    /// </summary>
    private void onFinished()
    {     

        Debug.LogError("<<<<<onFinished<<<<<<");
        addDiamondTag = true;

    }

    private void OnAdv(GameObject ob)
    {
        MainGame.ADManager.instance.ShowRewardAds(onFinished, null);
       
        Debug.LogError("<<<<<<<OnAdv<<<<<<<<");
       
    }

    // Update is called once per frame
    void Update()
    {
        // Applies an ad-count unlock that OnAdvCountFinished flagged, using the cell and index
        // saved at click time.
        if (reloadtag)
        {
            setChoosed(curChoosedLock, cur_unlock_shop_index);
            cur_unlock_shop_index = -1;
            reloadtag = false;

        }

        if (addDiamondTag)
        {
            Debug.LogError("<<<<<<addDiamondTag<<<<<<<");
            // Adds 50 diamonds and refreshes both the start screen's and the shop's displays.
            PlayerPrefs.SetInt("Diamond", PlayerPrefs.GetInt("Diamond") + 50);
            Camera.main.gameObject.GetComponent<cameraFollow>().m_Sphere.GetComponent<SphereControl>().m_canvas.GetComponent<RollyCanvas>().getBeginer().DisplayDiamond();

            DisplayDiamond();
            // Turned off and then on, so the effect is re-enabled even if it is already showing.
            getDiamondEffect.SetActive(false);
            getDiamondEffect.SetActive(true);
            addDiamondTag = false;
        }
       
    }

    /// <summary>
    /// Rechecks every frame whether the random-unlock button should be usable.
    /// </summary>
    private void LateUpdate()
    {
        if (JudgeCurrentPageRdBtnCanUse())
        {
            setRandomBtnEnable();
        }
        else
        {
            setRandomBtnDisable();
        }

    }
}


/// <summary>
/// One shop entry, filled from the JSON by property name. Every value is a string; buy and num are
/// parsed with Convert.ToInt16 where they are used, and type is compared against "1" or "2".
/// </summary>
[Serializable]
public  class ShopItem
{
    public  string id { get; set; }
    public  string descript { get; set; }
    public  string icon { get; set; }
    /// <summary>
    /// Either an "rgb_R_G_B" colour spec or a texture name under sprite/airplane.
    /// </summary>
    public  string model { get; set; }
    public  string buy { get; set; }
    public  string rprice { get; set; }
    /// <summary>
    /// How many reward ads unlock the item; the progress is stored under id + "_count".
    /// </summary>
    public string num { get; set; }

    public string type { get; set; }
}
