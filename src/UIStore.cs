/*
 * Runs the store screen, which switches between a car window, an item window (play or select
 * variant), a more-coins window and a map window with the literal index 3. show() must be called
 * to open it: it resets window tracking, reads the current car and map from GameData, then opens
 * the car or item window through hideOtherWindows, which records the previous window for back
 * navigation. Every button click goes through Event_Click, which spends GameData.goldAmounts on
 * cars, maps or props and refreshes labels, while Escape in Update follows the same back rules.
 * saveData writes gold and owned props on hide, on focus or pause changes, and before a map loads
 * scene 2.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIStore : UIBase
{

    private string[] CarNames={"03.store_carname_tiny bee","03.store_carname_bule bird","03.store_carname_snow white","03.store_carname_rose flame","03.store_carname_silver star","03.store_carname_hot sand","03.store_carname_dark knight"};
    /// <summary>
    /// Car names shown by showCar when the theme is not 5, indexed by the car index, so an entry is
    /// needed for each car up to X_Global.Instance.CarNum - 1.
    /// </summary>
    private string[] CarNameS={"Ting Bee", "Blue Bird", "Snow White", "Rose Flame", "Silver Star", "Hot Sand", "Dark Knight"};
    /// <summary>
    /// Used in place of CarNameS when X_Global.Instance.theme is 5, with the same car index.
    /// </summary>
    private string[] CarNameS_theme5={"S5","M4","Mustang GT","GTR","CX75"};
	//物品和汽车的按钮背景
	private string BtnName_Buy="03_btn_buy";
    /// <summary>
    /// Sprite names written to the "icon" child of btPlay_Select_Buy and btMapPlay, so that
    /// button's look matches its current action.
    /// </summary>
    private string BtnName_Select="03_btn_select";
    private string BtnName_Next="03_btn_next";
    private string BtnName_Play="03_btn_play";
    /// <summary>
    /// Text put in MapIndex by showMap, read with the wrapped map index.
    /// </summary>
    private string[] mapindex={"Ⅰ","Ⅱ","Ⅲ","Ⅳ","Ⅴ","Ⅵ"};
    /// <summary>
    /// Indexed by car index: showCar shows it for locked cars, and Event_Click checks it against
    /// gold and then subtracts it when a car is bought.
    /// </summary>
    public static int[] carsPrice = { 0, 3000, 6000, 15000, 30000, 60000,150000}; //汽车的单价
    /// <summary>
    /// Indexed by map index: showMap shows it for locked maps, and Event_Click charges it when
    /// btMapPlay unlocks one.
    /// </summary>
    public static int[] mapprice={0,10000,20000,30000,40000,50000,60000,70000,80000};//地图价格
    /// <summary>
    /// Index i is the item buy button's position and is cast to GameProp.Type, so buying with
    /// button 1 costs 1000 gold and adds one prop of type 1.
    /// </summary>
    public static int[] itmesPrice = { 500, 1000, 2500 };//物品单价

    
	/*配置项*/
	#region 配置
	/*游戏界面的窗口标记(索引)*/
	private const int windowCarsFlag = 0;
	private const int windowItemsFlag = 1;
    private const int windowMoreCoinsFlag = 2;
	/// <summary>
	/// show() puts both trackers back to this value, so its next hideOtherWindows call always sees
	/// a change and redraws the window.
	/// </summary>
	private const int windowNone = -1;
    
	#endregion
	/*当前界面的窗口标记(索引)*/
	private int currentWindow = windowNone;
	/*前一界面的窗口标记(索引)*/
	private int preWindow = windowNone;
	/// <summary>
	/// In EnterForSelect an owned car offers SELECT; in EnterForPlay the current car offers NEXT
	/// toward the map window, and the play item window is used.
	/// </summary>
	public enum EnterMode { EnterForPlay, EnterForSelect };
	/*进入游戏界面的方式*/
	private EnterMode enterMode = EnterMode.EnterForSelect;
	/*常量*/
	#region 常量
    private const int showTypeLast = 1;
    /// <summary>
    /// Passed to showCar and showMap: 1 steps back one entry, 2 keeps the index and redraws, 3
    /// steps forward.
    /// </summary>
    private const int showTypeCurrent = 2;
    private const int showTypeNext = 3;
    /// <summary>
    /// 0 means the action button opens the map window (NEXT or PLAY), 1 means SELECT and 2 means
    /// BUY; showCar and Event_Click set it, and Event_Click reads it.
    /// </summary>
    private int Btn_Play_State;//是播放还是购买还是下一个
	#endregion

	#region 属性

    /*UI节点*/

    public Transform CarParent;

    /*背景*/
	public GameObject btBack;
    //汽车界面
    public GameObject btMoreCoins;
    public GameObject btExitMoreCoins;

    public GameObject btLastCar;
    public GameObject btNextCar;
    /// <summary>
    /// One button whose action changes with Btn_Play_State, so its icon and label are rewritten
    /// every time the state changes.
    /// </summary>
    public GameObject btPlay_Select_Buy;

    public GameObject btItemsPlay;
    public GameObject btItems;//跳转到道具界面
    public GameObject btCars_Play;//跳转到汽车界面
    public GameObject btCars_Select;//跳转到汽车界面
    /// <summary>
    /// Position in the array is the prop type and the price index used in Event_Click, so the order
    /// must match itmesPrice and the count labels.
    /// </summary>
    public GameObject[] btItemsBuyList_Select;  //  0:fog , 1:life  , 2：repair，selectmode
    public GameObject[] btItemsBuyList_Play;	//  0:fog , 1:life  , 2：repair,playmode

    public GameObject btNo;//不买
    public GameObject btYes;//去买
    public GameObject btMapLeft;
    public GameObject btMapRight;
    public GameObject btMapPlay;
    public UITexture Map;
    public Texture[] MapList;//所有地图
    public GameObject MapLockParent;//地图是否锁住
    public UILabel MapPrice;//地图价格
	/// <summary>
	/// Passed by ref to showMap, which steps it, wraps it and saves it to GameData.
	/// </summary>
	private int CurrentMap = 0;
    public UILabel MapIndex;
    /*状态展示*/
    public UILabel carName;//汽车名字
    public GameObject carPriceObject;//价格
    public UILabel carPriceText;//价格
    public UISprite carSelectFlag;
    public UILabel coinsNum;//金币数量
    public UILabel[] itemsCount_Play;  //  0:fog , 1:life  , 2：repair
    public UILabel[] itemsCount_Select;  //  0:fog , 1:life  , 2：repair
    public UILabel[] itemsDescribe_Play;  //  0:fog , 1:life  , 2：repair
    public UILabel[] itemsDescribe_Select;  //  0:fog , 1:life  , 2：repair
    public PropertyTexturesStore propertyAcceleration;
    public PropertyTexturesStore propertyDeceleration;
    public PropertyTexturesStore propertyLife;

	/*标记初始化*/
	private bool isInit = false;
    /// <summary>
    /// Index of the car on display, changed by ref in showCar; it goes to GameData only when SELECT
    /// is pressed.
    /// </summary>
    private int currentCar = 0;

    public GameObject windowCarsObject;
    public GameObject windowItemsObject_Play;
    public GameObject windowItemsObject_Select;
    public GameObject windowMoreCoinsObject;
    public GameObject windowMapselect;
    /// <summary>
    /// Opened when gold is too low for a purchase; btYes moves on to the more-coins window and btNo
    /// only closes it.
    /// </summary>
    public GameObject dialogHintBuy;
    public UIMoreCoins uiMoreCoins;
    public UIController uiCtrl;
	/*道具描述*/
    private string[] itemsDescribe = { "Clear up one fog.\n[SINGLE USE]" ,"Protect the car from\ncrash for 10 seconds.\n[SINGLE USE]","Repair your car and\nlet you go on.\n[SINGLE USE]"};

	#endregion

    /// <summary>
    /// Per-car counts shown through the PropertyTexturesStore widgets in showCar, indexed by car
    /// index; car 3, for example, shows life 2, acceleration 2 and deceleration 3.
    /// </summary>
    private int[] lifesCount = { 1, 1, 1, 2, 2, 3, 3 };
    private int[] accelerationsCount = { 1, 2, 2, 2, 3, 2, 2 };
    private int[] decelerationsCount = { 1, 1, 2, 3, 2, 2, 3 };
    private int[] steeringsCount = { 1, 1,2,2,3,2,2};

	/// <summary>
	/// Runs the base class setup first, then hooks Event_Click to every button, including each
	/// element of both item buy arrays, so those arrays must be assigned in the scene.
	/// </summary>
	private void Awake()
	{
		InitAwake();
		//背景
		AddBtnDelegateEvent(btBack, Event_Click);

        AddBtnDelegateEvent(btMoreCoins, Event_Click);
        AddBtnDelegateEvent(btExitMoreCoins, Event_Click);

        AddBtnDelegateEvent(btLastCar, Event_Click);
        AddBtnDelegateEvent(btNextCar, Event_Click);
        AddBtnDelegateEvent(btPlay_Select_Buy, Event_Click);
        AddBtnDelegateEvent(btItemsPlay, Event_Click);
        AddBtnDelegateEvent(btItems, Event_Click);
        AddBtnDelegateEvent(btCars_Play, Event_Click);
        AddBtnDelegateEvent(btCars_Select, Event_Click);
        AddBtnDelegateEvent(btNo, Event_Click);
        AddBtnDelegateEvent(btYes, Event_Click);
        AddBtnDelegateEvent(btMapLeft, Event_Click);
        AddBtnDelegateEvent(btMapRight, Event_Click);
        AddBtnDelegateEvent(btMapPlay, Event_Click);
        for (int i = 0; i < btItemsBuyList_Select.Length; i++)
        {
            AddBtnDelegateEvent(btItemsBuyList_Select[i], Event_Click);
        }
        for (int i = 0; i < btItemsBuyList_Play.Length; i++)
        {
            AddBtnDelegateEvent(btItemsBuyList_Play[i], Event_Click);
        }
	}
	/// <summary>
	/// 隐藏UI
	/// </summary>
	public void hide()
	{
        // Saves gold and props first, so closing the store keeps what was bought here.
        saveData();
        gameObject.SetActive(false);
	}
    public void hideMoreCoinsWindow()
    {
        // Returns to whichever window was open before the more-coins window, using the preWindow
        // value set by hideOtherWindows.
        hideOtherWindows(preWindow);
    }
	/// <summary>
    /// 隐藏其他窗口
	/// 参数 newWindow 新窗口的索引
	/// </summary>
	private void hideOtherWindows(int newWindow)
	{
		// When the requested window is already current nothing happens and preWindow keeps its
		// value; going from cars (0) to more coins (2), for example, sets preWindow to 0, so
		// leaving more coins goes back to the cars.
		if (newWindow != currentWindow) {
			preWindow = currentWindow;
			currentWindow = newWindow;
            switch (newWindow)
            {
                case windowCarsFlag:
                    windowCarsObject.SetActive(true);
                    windowItemsObject_Select.SetActive(false);
                    windowItemsObject_Play.SetActive(false);
                    windowMoreCoinsObject.SetActive(false);
                    setButtonsEnable(true);
                    // Redraws the car at currentCar without stepping, which refreshes the button
                    // state and the model.
                    showCar(showTypeCurrent, ref currentCar);
                    uiMoreCoins.onHide();
                    windowMapselect.SetActive(false);
                    break;
                case windowItemsFlag:
                    windowCarsObject.SetActive(false);
                    // The item window variant follows the mode given to show(): the play variant
                    // for EnterForPlay, the select variant otherwise.
                    if (enterMode != EnterMode.EnterForSelect)
                    {
                        windowItemsObject_Select.SetActive(false);
                        windowItemsObject_Play.SetActive(true);
                    }
                    else
                    {
                        windowItemsObject_Select.SetActive(true);
                        windowItemsObject_Play.SetActive(false);
                    }
                    windowMapselect.SetActive(false);
                    windowMoreCoinsObject.SetActive(false);
                    setButtonsEnable(true);
                    uiMoreCoins.onHide();
                    break;
                case windowMoreCoinsFlag:
                    // Only the more-coins window is turned on here; the other windows keep their
                    // active state underneath it.
                    windowMoreCoinsObject.SetActive(true);
                    setButtonsEnable(false);
                    uiMoreCoins.onShow();
                    break;
                case 3:
                    // Map window: showMap with showTypeCurrent applies the wrap, saves the map and
                    // sets the lock state and the buy or play button.
                    windowMapselect.SetActive(true);
                    windowCarsObject.SetActive(false);
                    windowItemsObject_Select.SetActive(false);
                    windowItemsObject_Play.SetActive(false);
                    windowMoreCoinsObject.SetActive(false);
                    showMap(showTypeCurrent, ref CurrentMap);
                    setButtonsEnable(true);
                    uiMoreCoins.onHide();
                    break;
            }
			
		}
	}

	/// <summary>
	/// 初始化
	/// </summary>
	private void init()
	{
		// Fills the item descriptions just once, whether Start or show() gets here first; both
		// description arrays need at least as many entries as itemsDescribe.
		if (!isInit) {
            for (int i = 0; i < itemsDescribe.Length; i++)
            {
                itemsDescribe_Play[i].text = itemsDescribe[i];
                itemsDescribe_Select[i].text = itemsDescribe[i];
            }
			isInit = true;
		}
	}
    private void OnApplicationFocus(bool focus)
    {
        // Runs whether focus is gained or lost, so statistics and store data are saved on both.
        GameData.saveStatistics();
        saveData();
    }
    /// <summary>
    /// 当游戏暂停或恢复时调用
    /// </summary>
    /// <param name="pause">若为真值，则游戏已暂停，否则游戏已恢复</param>
    private void OnApplicationPause(bool pause)
    {
        GameData.saveStatistics();
        saveData();
    }

    private void saveData()
    {
        // Writes the gold total and the props from the game's pack through GameData, then calls
        // GameData.saveData.
        GameData.saveGoldAmounts(GameData.goldAmounts);
        GameData.saveOwnedItems(uiCtrl.gameCtrl.gameProp.getPropsInPack());
        GameData.saveData();
    }

    /// <summary>
    /// 设置按钮的启用
    /// </summary>
    /// <param name="enable">若为真值，则启用按钮，否则禁用按钮</param>
    private void setButtonsEnable(bool enable)
    {
    }
	/// <summary>
	/// 显示UI
	/// </summary>
	/// <param name="mode">进入游戏界面的方式</param>
	public void show(EnterMode mode,bool isEnterItem)
	{
		// Called here as well as in Start, because show() can run before Start; isInit stops it
		// from running twice.
		init();
		enterMode = mode;
        gameObject.SetActive(true);
		//隐藏其它窗口
        currentWindow = windowNone;
        preWindow = windowNone;
		
        //显示对话框
        currentCar = GameData.currentCar;
        CurrentMap = GameData.currentMap;
        // Since currentWindow was just set to windowNone, this call always switches, so the car or
        // item window is redrawn even when it was the last one shown.
        if (!isEnterItem)
        {
            hideOtherWindows(windowCarsFlag);
        }
        else
        {
            hideOtherWindows(windowItemsFlag);
        }
        dialogHintBuy.SetActive(false);
        coinsNum.text = GameData.goldAmounts.ToString();
        // Both count label arrays are filled from the prop pack, with index i read as
        // GameProp.Type i.
        for(int i=0;i< itemsCount_Play.Length; i++)
        {
            itemsCount_Select[i].text=uiCtrl.gameCtrl.gameProp.getPropAmounts((GameProp.Type)i).ToString();
        }
        for (int i = 0; i < itemsCount_Play.Length; i++)
        {
            itemsCount_Play[i].text = uiCtrl.gameCtrl.gameProp.getPropAmounts((GameProp.Type)i).ToString();
        }
        // Sets the map texture from the saved map index without showMap's wrap, so
        // GameData.currentMap must already be a valid index into MapList.
        Map.mainTexture = MapList[CurrentMap];
	}
    /// <summary>
    /// Steps the map index by type, wraps it into 0..MapNum-1, then updates the texture, label,
    /// saved map and lock state.
    /// </summary>
    private void showMap(int type,ref int curMap)
    {
        switch(type)
        {
            case showTypeLast:
                curMap = curMap - 1;
                break;
            case showTypeNext:
                curMap = curMap + 1;
                break;
        }
        // Adding MapNum before the modulo handles a one-step move below zero: with MapNum 6, index
        // -1 becomes 5 and index 6 becomes 0.
        curMap = (curMap + X_Global.Instance.MapNum) % X_Global.Instance.MapNum;
        Map.mainTexture = MapList[curMap];//设置地图
        MapIndex.text = mapindex[curMap];
        // Saved on every display, locked maps included, so the last map viewed is stored even if
        // it was not bought.
        GameData.saveCurrentMap(curMap);
        // A locked map shows its lock overlay and price and turns btMapPlay into BUY; an unlocked
        // one hides them and shows PLAY.
        if (GameData.mapLocks[curMap])
        {
            MapLockParent.SetActive(true);
            MapPrice.text = mapprice[curMap].ToString();
            btMapPlay.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Buy;
            btMapPlay.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
            btMapPlay.GetComponentInChildren<UILabel>().text = "BUY";
        }
        else
        {
            MapLockParent.SetActive(false);
            btMapPlay.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Play;
            btMapPlay.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
            btMapPlay.GetComponentInChildren<UILabel>().text = "PLAY";
        }
    }
    /// <summary>
    /// Unlike showMap, there is no wrap: the Last and Next buttons are turned off at the first and
    /// last car, so steps keep curCar inside 0..CarNum-1.
    /// </summary>
    private void showCar(int type, ref int curCar)
    {
        switch (type)
        {
            case showTypeLast:
                curCar = curCar - 1;
                break;
            case showTypeNext:
                curCar = curCar + 1;
                break;
        }

        // At car 0 only Next stays enabled, and at car CarNum-1 only Last; every other index
        // enables both.
        if (curCar == 0)
        {
            btLastCar.GetComponent<UIButton>().isEnabled = false;
            btNextCar.GetComponent<UIButton>().isEnabled = true;
        }
        else if (curCar == X_Global.Instance.CarNum - 1)
        {
            btLastCar.GetComponent<UIButton>().isEnabled = true;
            btNextCar.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            btLastCar.GetComponent<UIButton>().isEnabled = true;
            btNextCar.GetComponent<UIButton>().isEnabled = true;
        }

        // Swaps the shown 3D model before the name and stat widgets are set.
        CreatCar(curCar);//设置汽车显示
        if (X_Global.Instance.theme == 5)
        {
            carName.text = CarNameS_theme5[curCar];
        }
        else
        {
            carName.text = CarNameS[curCar];
        }
        propertyLife.setProperty(lifesCount[curCar]);
        propertyAcceleration.setProperty(accelerationsCount[curCar]);
        propertyDeceleration.setProperty(decelerationsCount[curCar]);
        // A locked car sets state 2 (BUY), shows its price and hides the selected mark.
        if (GameData.carLocks[curCar])
        {
            btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Buy;
            btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
            btPlay_Select_Buy.GetComponentInChildren<UILabel>().text = "BUY";
            Btn_Play_State = 2;
            
            carPriceObject.SetActive(true);
            carPriceText.text = carsPrice[curCar].ToString();
            carSelectFlag.enabled = false;
        }
        else
        {
            // In select mode an owned car always offers SELECT; the mark shows only if it is the
            // car already saved as current.
            if (enterMode == EnterMode.EnterForSelect)
            {
                btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Select;
                btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                btPlay_Select_Buy.GetComponentInChildren<UILabel>().text = "SELECT";
                Btn_Play_State = 1;
                
                carPriceObject.SetActive(false);
                if (GameData.currentCar == curCar)
                {
                    carSelectFlag.enabled = true;
                }
                else
                {
                    carSelectFlag.enabled = false;
                }

            }
            else
            {
                // In play mode the current car gets NEXT (state 0), which leads to the map window;
                // any other owned car gets SELECT first.
                if (GameData.currentCar == curCar)
                {
                    btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Next;
                    btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                    btPlay_Select_Buy.GetComponentInChildren<UILabel>().text = "NEXT";
                    Btn_Play_State = 0;
                    carSelectFlag.enabled = true;
                }
                else
                {
                    btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Select;
                    btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                    btPlay_Select_Buy.GetComponentInChildren<UILabel>().text = "SELECT";
                    Btn_Play_State = 1;
                    carSelectFlag.enabled = false;
                }
                carPriceObject.SetActive(false);
            }
        }
        
        
    }
    /// <summary>
    /// Replaces the model under CarParent: destroys its first child, frees unused assets, then
    /// loads and parents the prefab for the given car and theme.
    /// </summary>
    private void CreatCar(int carindex)
    {
        if(CarParent.childCount > 0)
        {
            Destroy(CarParent.GetChild(0).gameObject);
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
        }

		// Car index plus one is appended after "CarShow0"; with theme 2 and car index 0 this
		// builds "CarShow/Theme2/CarShow01".
		string Str_Path = "CarShow/Theme" + X_Global.Instance.theme + "/CarShow0"  + (carindex + 1);

	    GameObject Car_Prefabs_Instantiate = Instantiate (Resources.Load(Str_Path, typeof(GameObject))) as GameObject;
        // Parented without changing the model's position, but its local rotation is set to zero so
        // each car faces the same way.
        Car_Prefabs_Instantiate.transform.parent = CarParent;
        Car_Prefabs_Instantiate.transform.localEulerAngles = Vector3.zero;
    }
	/// <summary>
	/// 开始
	/// </summary>
	private void Start()
	{
		// Same guarded setup as in show(); whichever runs first fills the descriptions.
		init();
	}

	/// <summary>
	/// 按钮事件
	/// </summary>
	private void Event_Click(GameObject btn)
    {
        // No click sound for the action button or the item buy buttons, because their purchases
        // play Buy or CanNotBuy instead.
        if (btn != btPlay_Select_Buy)
        {
            bool bMuteBtn = false;
            for (int i = 0; i < btItemsBuyList_Play.Length; i++)
            {
                if (btn == btItemsBuyList_Play[i])
                    bMuteBtn = true;
            }
            for (int i = 0; i < btItemsBuyList_Select.Length; i++)
            {
                if (btn == btItemsBuyList_Select[i])
                    bMuteBtn = true;
            }
            if (!bMuteBtn)
                AudioController.playSound(AudioName.ButtonPress);
        }
        // Every button is ignored while the game is being entered.
        if (GameState.state != GameState.State.IN_ENTER_GAME)

        {
            // Back closes more coins to the previous window and the map window to the cars; from
            // any other window it saves, closes the store and opens the main menu.
            if (btn == btBack)
            {
                if (currentWindow == windowMoreCoinsFlag)
                {
                    hideOtherWindows(preWindow);
                }
                else if (currentWindow == 3)
                {
                    hideOtherWindows(windowCarsFlag);
                }
				else
				{
					hide();
					uiCtrl.uiMainMenu.show();
				}
            }

            if (btn == btItems)
            {
                hideOtherWindows(windowItemsFlag);
            }
            if (btn == btCars_Select)
            {
                hideOtherWindows(windowCarsFlag);
            }
            if (btn == btCars_Play)
            {
                hideOtherWindows(windowCarsFlag);
            }

            if (btn == btMoreCoins)
            {
                hideOtherWindows(windowMoreCoinsFlag);
            }

            if (btn == btLastCar)
            {
                showCar(showTypeLast, ref currentCar);
            }

            if (btn == btNextCar)
            {
                showCar(showTypeNext, ref currentCar);
            }

            // From the low-gold dialog, goes on to the more-coins window.
            if (btn == btYes)
            {
                dialogHintBuy.SetActive(false);
                hideOtherWindows(windowMoreCoinsFlag);
            }
            // Redraws the car so the action button again matches the car shown.
            if (btn == btNo)
            {
                dialogHintBuy.SetActive(false);
                setButtonsEnable(true);
                if (currentWindow == windowCarsFlag)
                    showCar(showTypeCurrent, ref currentCar);
            }

            if (btn == btPlay_Select_Buy)
            {
                // State 0 (NEXT or PLAY) opens the map window.
                if (Btn_Play_State == 0)
                {
                    hideOtherWindows(3);
                }
                else if (Btn_Play_State == 2)
                {
                    // Car purchase: with 5000 gold and car 1 at 3000, the car is unlocked, the
                    // button becomes SELECT, gold falls to 2000, and buy and gold events are
                    // raised.
                    if (GameData.goldAmounts >= carsPrice[currentCar])
                    {
                        GameData.unlockCar(currentCar);
                        btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Select;
                        btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                        btPlay_Select_Buy.GetComponentInChildren<UILabel>().text = "SELECT";
                        Btn_Play_State = 1;
                        carPriceObject.SetActive(false);
                        GameData.goldAmounts -= carsPrice[currentCar];
                        coinsNum.text = GameData.goldAmounts.ToString();
                        AudioController.playSound(AudioName.Buy); //播放购买音频
                        
                        EventManager.onBuyCar(currentCar);
                        EventManager.onUseGold(carsPrice[currentCar]);
                    }
                    else
                    {
                        AudioController.playSound(AudioName.CanNotBuy);
                        dialogHintBuy.SetActive(true);
                        setButtonsEnable(false);
                    }
                }
                else
                {
                    // State 1 saves the shown car as current; onSwitchCar is raised only when that
                    // car's index is not 0.
                    GameData.saveCurrentCar(currentCar);
                    carSelectFlag.enabled = true;
                    if (currentCar != 0)
                    {
                        EventManager.onSwitchCar();
                    }
                    // In play mode, once a car is selected the button turns to PLAY with state 0,
                    // so the next press opens the map window.
                    if (enterMode == EnterMode.EnterForPlay)
                    {
                        btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Play;
                        btPlay_Select_Buy.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                        btPlay_Select_Buy.GetComponentInChildren<UILabel>().text = "PLAY";
                        Btn_Play_State = 0;
                    }
                }
                
            }

            if (btn == btExitMoreCoins)
            {
                hideOtherWindows(preWindow);
            }
            // Goes straight from the play item window to the map window.
            if (btn == btItemsPlay)
            {
                hideOtherWindows(3);
            }
            if (btn == btMapLeft)
            {
                showMap(showTypeLast, ref CurrentMap);
            }
            if (btn == btMapRight)
            {
                showMap(showTypeNext, ref CurrentMap);
            }
            if (btn == btMapPlay)
            {
                // A locked map is bought the same way as a car; an unlocked one saves, sets
                // GameController to scene mode and loads scene index 2.
                if (GameData.mapLocks[CurrentMap])
                {
                    if (GameData.goldAmounts >= mapprice[CurrentMap])
                    {
                        GameData.unlockmap(CurrentMap);
                        btMapPlay.transform.FindChild("icon").GetComponent<UISprite>().spriteName = BtnName_Play;
                        btMapPlay.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
                        btMapPlay.GetComponentInChildren<UILabel>().text = "PLAY";
                        MapLockParent.SetActive(false);
                        GameData.goldAmounts -= mapprice[CurrentMap];
                        coinsNum.text = GameData.goldAmounts.ToString();
                        AudioController.playSound(AudioName.Buy); //播放购买音频
                    }
                    else
                    {
                        AudioController.playSound(AudioName.CanNotBuy);
                        dialogHintBuy.SetActive(true);
                        setButtonsEnable(false);
                    }
                }
                else
                {

                    // Saves before the scene load, so the chosen map, car and purchases are kept.
                    saveData();
                    GameController.enterMode = GameController.EnterMode.Scene;
                    GameController.hideFeatureView();
                    Application.LoadLevel(2); 
                }

            }

            // Only the buy buttons for the current mode are checked; the matching index picks the
            // prop type and price, so the select button at index 2 costs 2500 and adds one prop of
            // type 2.
            GameProp gameProp = uiCtrl.gameCtrl.gameProp;
			if (enterMode == EnterMode.EnterForSelect) {
				for (int i = 0; i < btItemsBuyList_Select.Length; i++) {
					if (btn == btItemsBuyList_Select [i]) {
						if (GameData.goldAmounts >= itmesPrice [i]) {
							gameProp.buyProp ((GameProp.Type)i, 1);
							itemsCount_Select [i].text = gameProp.getPropAmounts ((GameProp.Type)i).ToString ();
							GameData.goldAmounts -= itmesPrice [i];
							coinsNum.text = GameData.goldAmounts.ToString ();
							AudioController.playSound (AudioName.Buy); //播放购买音频
							EventManager.onUseGold(itmesPrice [i]);
						} else {
							AudioController.playSound (AudioName.CanNotBuy);
							dialogHintBuy.SetActive (true);
							setButtonsEnable (false);
						}
					}
				}
			} else {
				for (int i = 0; i < btItemsBuyList_Play.Length; i++) {
					if (btn == btItemsBuyList_Play [i]) {
						if (GameData.goldAmounts >= itmesPrice [i]) {
							gameProp.buyProp ((GameProp.Type)i, 1);
							itemsCount_Play [i].text = gameProp.getPropAmounts ((GameProp.Type)i).ToString ();
							GameData.goldAmounts -= itmesPrice [i];
							coinsNum.text = GameData.goldAmounts.ToString ();
							AudioController.playSound (AudioName.Buy); //播放购买音频
							EventManager.onUseGold(itmesPrice [i]);
						} else {
							AudioController.playSound (AudioName.CanNotBuy);
							dialogHintBuy.SetActive (true);
							setButtonsEnable (false);
						}
					}
				}
			}
        }

	}

    /// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Escape follows the back button, with two additions: more coins does not close while
		// UIMoreCoins.isFreeze is set, and an open low-gold dialog closes before the store itself.
		if (GameState.state != GameState.State.IN_ENTER_GAME)
		{
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				if (currentWindow == windowMoreCoinsFlag)
				{
					if (!UIMoreCoins.isFreeze)
						hideOtherWindows(preWindow);
				}
				else if (currentWindow == 3)
				{
					hideOtherWindows(windowCarsFlag);
				}
				else if (dialogHintBuy.active)
				{
					dialogHintBuy.SetActive(false);
					setButtonsEnable(true);
					if (currentWindow == windowCarsFlag)
						showCar(showTypeCurrent, ref currentCar);
				}
				else
				{
					hide();
					uiCtrl.uiMainMenu.show();
				}
			}
		}

		
	}

	/// <summary>
	/// Rewrites the coin label from GameData.goldAmounts so gold changed elsewhere shows up in the
	/// store.
	/// </summary>
	public void updateCoins()
    {
        coinsNum.text = GameData.goldAmounts.ToString();
    }

}
