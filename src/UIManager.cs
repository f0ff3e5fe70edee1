using System;
using System.Collections.Generic;
using UnityEngine;
using belviren;

/// <summary>
/// One per scene. Start gives every screen whose panel the scene wired its panel, then, in the
/// garage, shows the top bar and opens the first page. Clicks, presses, drags and the back key
/// reach the screens from here, and the per-frame hook runs in Update.
/// </summary>
public class UIManager : SingletonObject<UIManager>
{
	public delegate void OnUiUpdate();

	/// <summary>
	/// Raised once per frame.
	/// </summary>
	public event OnUiUpdate onUiUpdate;

	public MainRoot m_MainRoot;
	public GameObject m_TopPanel, m_UpdatePanel, m_UndergroundPanel, m_RankPanel, m_AssistantPanel, m_AchievementPanel, m_ShopPanel,
		m_OnetimeOfferPanel, m_PromptPanel, m_CarInfoPanel, m_CoursePanel, m_ExitGamePanel,
		m_RacingPanel, m_PausePanel, m_ConclusionPanel, m_LoadingPanel;

	// Store id of the limited-time offer; the packs use their PurchaseType value.
	const int LtoId = 13;
	static bool s_needUpgrade;

	List<Func<bool>> m_shown = new List<Func<bool>>();
	List<Action<NGUIClick>> m_click = new List<Action<NGUIClick>>();
	GarageClickActionHandler m_garage;
	GameClickActionHandler m_game;
	int m_payId;
	// The click that opened the shop because the player was short; it is replayed once paid.
	NGUIClick m_waitClick;

	public UIPage CurrentPage { get; private set; }

	/// <summary>
	/// Set by the result screen's Upgrade; kept across the scene load so the garage opens on the
	/// upgrade page.
	/// </summary>
	public bool isNeedUpgrade { get { return s_needUpgrade; } set { s_needUpgrade = value; } }

	void Start()
	{
		UICamera.fallThrough = gameObject;
		if (m_MainRoot != null)
		{
			m_garage = new GarageClickActionHandler();
			Add(UIMainPage.Instance, m_MainRoot.m_MainPagepanel, UIMainPage.Instance.Init);
			Add(UICarDealer.Instance, m_MainRoot.m_CarDealerpanel, UICarDealer.Instance.Init);
			Add(UICarProperties.Instance, m_MainRoot.m_CarPropertiespanel, UICarProperties.Instance.Init);
			Add(UICustomize.Instance, m_MainRoot.m_CustomizeAllpanel, UICustomize.Instance.Init);
			Add(UIGarage.Instance, m_MainRoot.m_Garagepanel, UIGarage.Instance.Init);
			Add(UIMode.Instance, m_MainRoot.m_Mode, UIMode.Instance.Init);
		}
		else
			m_game = new GameClickActionHandler();
		Add(UITop.Instance, m_TopPanel, UITop.Instance.Init);
		Add(UIUpdate.Instance, m_UpdatePanel, UIUpdate.Instance.Init);
		Add(UIUnderground.Instance, m_UndergroundPanel, UIUnderground.Instance.Init);
		Add(UIAchievement.Instance, m_AchievementPanel, UIAchievement.Instance.Init);
		Add(UIOnetimeOffer.Instance, m_OnetimeOfferPanel, UIOnetimeOffer.Instance.Init);
		Add(UIShop.Instance, m_ShopPanel, UIShop.Instance.Init);
		Add(UIPrompt.Instance, m_PromptPanel, UIPrompt.Instance.Init);
		Add(UIAssistant.Instance, m_AssistantPanel, UIAssistant.Instance.Init);
		Add(UIRank.Instance, m_RankPanel, UIRank.Instance.Init);
		Add(UICarInfo.Instance, m_CarInfoPanel, UICarInfo.Instance.Init);
		Add(UIRacing.Instance, m_RacingPanel, UIRacing.Instance.Init);
		Add(UIPause.Instance, m_PausePanel, UIPause.Instance.Init);
		Add(UIConclusion.Instance, m_ConclusionPanel, UIConclusion.Instance.Init);
		Add(UILoading.Instance, m_LoadingPanel, UILoading.Instance.Init);
		Add(UICourse.Instance, m_CoursePanel, UICourse.Instance.Init);
		Add(UIExitGame.Instance, m_ExitGamePanel, UIExitGame.Instance.Init);
		if (m_MainRoot != null)
		{
			UITop.Instance.Show();
			OpenPage(isNeedUpgrade ? UIPage.UpGradePage : UIPage.MainPage);
			isNeedUpgrade = false;
			// A career row in offer state 1 offers a car on each garage start until it is bought or left (state 2).
			if (DataManager.Instance.dataPlayerInfo.m_IsFinishCourse && DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_OneTimeOfferState == 1)
				UIPrompt.Instance.ShowPromptOneTimeOfferTip();
		}
	}

	void Add<T>(UIBase<T> screen, GameObject panel, Action<GameObject> init)
	{
		if (panel == null)
			return;
		init(panel);
		m_shown.Add(() => screen.active);
		m_click.Add(screen.HandleAction);
	}

	void Update()
	{
		if (onUiUpdate != null)
			onUiUpdate();
		if (Input.GetKeyDown(KeyCode.Escape) && m_ExitGamePanel != null && !UIExitGame.Instance.active)
			UIExitGame.Instance.Show();
	}

	/// <summary>
	/// Hands a click to every screen shown when it came, then to the scene's router.
	/// </summary>
	public void OnClick(NGUIClick click)
	{
		// A purchase waits only while the shop it opened is up.
		bool shop = m_ShopPanel != null && UIShop.Instance.active;
		if (!shop)
		{
			m_waitClick = null;
			DataManager.Instance.ReSetCashPurchaseState();
			DataManager.Instance.ReSetGoldPurchaseState();
		}
		List<Action<NGUIClick>> to = new List<Action<NGUIClick>>();
		for (int i = 0; i < m_shown.Count; i++)
		{
			if (m_shown[i]())
				to.Add(m_click[i]);
		}
		foreach (Action<NGUIClick> handle in to)
			handle(click);
		if (m_garage != null)
			m_garage.HandleActionClick(click);
		else
			m_game.HandleActionClick(click);
		if (!shop && (DataManager.Instance.isCashPurchaseInWait || DataManager.Instance.isGoldPurchaseInWait))
			m_waitClick = click;
	}

	public void OnPress(GameObject button, bool pressed)
	{
		if (m_RacingPanel != null && UIRacing.Instance.active)
			UIRacing.Instance.HandleActionPressed(button, pressed);
	}

	/// <summary>
	/// A drag on the background (UICamera.fallThrough) turns the garage camera through the page.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (m_MainRoot == null)
			return;
		switch (CurrentPage)
		{
			case UIPage.MainPage: UIMainPage.Instance.HandleDrag(delta); break;
			case UIPage.CarDealerPage: UICarDealer.Instance.HandleDrag(delta); break;
			case UIPage.CustomizePage: UICustomize.Instance.HandleDrag(delta); break;
			case UIPage.UpGradePage: UIUpdate.Instance.HandleDrag(delta); break;
			case UIPage.OneTimeOfferPage: UIOnetimeOffer.Instance.HandleDrag(delta); break;
		}
	}

	/// <summary>
	/// Hides the current page, then shows page and makes it current. Leaving Customize puts the
	/// camera and the car's saved look back.
	/// </summary>
	public void OpenPage(UIPage page)
	{
		HidePage(CurrentPage);
		if (CurrentPage == UIPage.CustomizePage)
		{
			CameraControlGarage.Instance.SetGarageCameraState(GarageCameraState.AutoCamera);
			CarManager.Instance.garageCar.ChangeAll(DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData);
		}
		CurrentPage = page;
		ShowPage(page, true);
	}

	public void HidePage(UIPage page)
	{
		ShowPage(page, false);
	}

	void ShowPage(UIPage page, bool show)
	{
		switch (page)
		{
			case UIPage.MainPage: Show(UIMainPage.Instance, show); break;
			case UIPage.CarDealerPage: Show(UICarDealer.Instance, show); break;
			case UIPage.CustomizePage: Show(UICustomize.Instance, show); break;
			case UIPage.UpGradePage: Show(UIUpdate.Instance, show); break;
			case UIPage.RacingModePage: Show(UIMode.Instance, show); break;
			case UIPage.AchievementPage: Show(UIAchievement.Instance, show); break;
			case UIPage.UnderGroundPage: Show(UIUnderground.Instance, show); break;
			default: Show(UIOnetimeOffer.Instance, show); break;
		}
	}

	static void Show<T>(UIBase<T> screen, bool show)
	{
		if (show)
			screen.Show();
		else
			screen.Hide();
	}

	public void ShowTopBackBtn()
	{
		UITop.Instance.ShowBackBtnIcon();
	}

	public void HideTopBackBtn()
	{
		UITop.Instance.HideBackBtnIcon();
	}

	public void ShowCarInfoOnTopPanel(string vehicleId)
	{
		UITop.Instance.ShowSelectCarInfo(vehicleId);
	}

	public void ShowSelectCarInfo(string vehicleId)
	{
		UICarProperties.Instance.ShowSelectCarInfo(vehicleId);
	}

	public void ShowShopPanel(int tab)
	{
		UIShop.Instance.Show(tab);
	}

	public void ShowSettingPanel()
	{
		UIPrompt.Instance.ShowSettingPanel();
	}

	public void ShowAssistantPanel()
	{
		// Opening the repairman ends the assistant guide.
		if (UICourse.Instance.isInAssistantGuid)
			SingletonObject<LocalDataManager>.Instance.IsFinishAssistGuid = true;
		UIAssistant.Instance.Show();
	}

	/// <summary>
	/// Re-reads the main page's notice markers after a reward was paid.
	/// </summary>
	public void RefreshTips()
	{
		if (UIMainPage.Instance.active)
			UIMainPage.Instance.updateUI();
	}

	public void PurchaseCash(PurchaseType t)
	{
		Pay((int)t);
	}

	public void PurchaseGold(PurchaseType t)
	{
		Pay((int)t);
	}

	public void PurchaseLto()
	{
		Pay(LtoId);
	}

	void Pay(int id)
	{
		m_payId = id;
		GalbevoPlatform.Purchase(id);
	}

	/// <summary>
	/// The store's answer to the last purchase. A paid pack adds its cash or gold (the offer adds
	/// 60 gold, 7000 cash and Vehicle_13), then the purchase the player was short for is made
	/// again. An unpaid answer changes nothing.
	/// </summary>
	public void A_PayBack(string result)
	{
		if (result != AdPayCallback.PAID || m_payId == 0)
			return;
		int id = m_payId;
		m_payId = 0;
		if (id == LtoId)
		{
			DataManager.Instance.dataPlayerInfo.AddGold(60);
			DataManager.Instance.dataPlayerInfo.AddCash(7000);
			UIShop.Instance.PurchaseLTOSuccess();
		}
		else if (id <= (int)PurchaseType.Cash99_99)
			DataManager.Instance.dataPlayerInfo.AddCash(DataManager.Instance.dataShop.shopDic["CASH_0" + id].m_Count);
		else
			DataManager.Instance.dataPlayerInfo.AddGold(DataManager.Instance.dataShop.shopDic["Golds_0" + (id - (int)PurchaseType.Cash99_99)].m_Count);
		NGUIClick wait = m_waitClick;
		if (wait != null && wait.gameObject.activeInHierarchy)
		{
			UIShop.Instance.Hide();
			OnClick(wait);
		}
	}

	/// <summary>
	/// The pause menu's Quit: the race ends as a quit and its result shows.
	/// </summary>
	public void OnQuitGame()
	{
		SingletonObject<CarManager>.Instance.GetCarMove.Quit();
	}
}
