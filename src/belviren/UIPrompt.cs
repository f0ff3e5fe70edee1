/*
 * Runs one shared popup panel whose child prompts (shortages, daily bonus, settings, rank reward,
 * maintenance timer, rename, bank, rewarded video) are looked up once in Init and then shown or
 * hidden one by one. Other screens open a prompt through its Show method. Clicks come back through
 * HandleAction, which switches on the clicked object's name and pays rewards, changes settings or
 * opens pages through the DataManager, LocalDataManager, UIManager and audio singletons. The
 * maintenance timer and the rename prompt each hook a method onto UIManager.onUiUpdate while they
 * are open and unhook it when they close. Rewards shown on a prompt are paid later, when its
 * button is clicked.
 */
using belviren;
using UnityEngine;
using System;

namespace belviren
{
/// <summary>
/// Init must run before any other member, because every prompt field is null until it has looked up
/// the panel's children by path.
/// </summary>
public class UIPrompt : UIBase<UIPrompt> {


	private GameObject promptCash;
	private GameObject promptCredits;
	private GameObject promptDaily;
	private GameObject promptConnectToNetError;
	private GameObject promptGold;
	private GameObject promptPay;
	private GameObject promptSetting;
	private GameObject promptWarning;
	private GameObject promptWhentime;
	private GameObject promptOneTimeOfferTip;
	private GameObject promptUpgrade;
	private GameObject promptRankReward;
	private GameObject promptTopInfo;
	private GameObject promptFail;
	private GameObject promptChangeName;
	private GameObject Maintain;
	/// <summary>
	/// The four arrays are indexed 0 = music, 1 = sound, 2 = notification, matching setting buttons
	/// bt1, bt2 and bt3 as RefreshSetting reads them.
	/// </summary>
	private GameObject[] openBk = new GameObject[3];
	private GameObject[] openTxt = new GameObject[3];
	/// <summary>
	/// closeBk holds the setting buttons whose names HandleAction matches (for example
	/// "Promp_1_prompt_setting_bt1_b"); RefreshSetting never toggles them.
	/// </summary>
	private GameObject[] closeBk = new GameObject[3];
	private GameObject[] closeTxt = new GameObject[3];
	private UILabel maintainTime;
	private GameObject promptBank;
	private GameObject videoAds;
	private GameObject videoReward;
	/// <summary>
	/// Holds the caller's tag from ShowVideoReward until the reward button is clicked, so
	/// HandleAction knows which page to notify.
	/// </summary>
	private string adsRewardType;
	/// <summary>
	/// Set only by OnChangeName and polled by UpdateInput; null until the keyboard has been opened
	/// once.
	/// </summary>
	private TouchScreenKeyboard nameKey;
	private UILabel nameText;
	/// <summary>
	/// rewardCash and rewardGold keep the amounts shown by ShowRankTips until RefreshReward pays
	/// them.
	/// </summary>
	private int rewardCash;
	private int rewardGold;
	
	
	public override void Init (GameObject panel){
		base.Init(panel);
		// Each Find is followed by .gameObject, so a renamed or moved child in the panel prefab
		// throws here instead of returning null.
		promptBank = panel.transform.Find("Promp_bank").gameObject;
		Maintain = panel.transform.Find("Maintain").gameObject;
		maintainTime = Maintain.transform.Find("Maintain_time").GetComponent<UILabel>();
		promptChangeName = panel.transform.Find("Promp_name").gameObject;
		promptFail = panel.transform.Find("Promp_1_prompt_fail").gameObject;
		promptTopInfo = panel.transform.Find("Promp_1_prompt_top").gameObject;
		promptRankReward = panel.transform.Find("Promp_1_prompt_rankp").gameObject;
		promptUpgrade = panel.transform.Find("Promp_1_prompt_upgrade").gameObject;
		promptOneTimeOfferTip = panel.transform.Find("PromptOneTimeOfferTip").gameObject;
		promptCash = panel.transform.Find("Promp_1_prompt_cash").gameObject;
		promptCredits = panel.transform.Find("Promp_1_prompt_credits").gameObject;
		promptDaily = panel.transform.Find("Promp_1_prompt_daily").gameObject;
		promptConnectToNetError = panel.transform.Find("Promp_1_prompt_error").gameObject;
		promptGold = panel.transform.Find("Promp_1_prompt_gold").gameObject;
		promptPay = panel.transform.Find("Promp_1_prompt_pay").gameObject;
		promptSetting = panel.transform.Find("Promp_1_prompt_setting").gameObject;
		promptWarning = panel.transform.Find("Promp_1_prompt_warning").gameObject;
		promptWhentime = panel.transform.Find("Promp_1_prompt_whentime").gameObject;
		openBk[0] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt1/Promp_1_prompt_setting_pitch1").gameObject;
		openBk[1] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt2/Promp_1_prompt_setting_pitch2").gameObject;
		openBk[2] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt3/Promp_1_prompt_setting_pitch3").gameObject;
		openTxt[0] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt1/Promp_1_prompt_setting_bt1_on").gameObject;
		openTxt[1] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt2/Promp_1_prompt_setting_bt2_on").gameObject;
		openTxt[2] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt3/Promp_1_prompt_setting_bt3_on").gameObject;
		closeBk[0] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt1/Promp_1_prompt_setting_bt1_b").gameObject;
		closeBk[1] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt2/Promp_1_prompt_setting_bt2_b").gameObject;
		closeBk[2] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt3/Promp_1_prompt_setting_bt3_b").gameObject;
		closeTxt[0] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt1/Promp_1_prompt_setting_bt1_off").gameObject;
		closeTxt[1] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt2/Promp_1_prompt_setting_bt2_off").gameObject;
		closeTxt[2] = panel.transform.Find("Promp_1_prompt_setting/Promp_1_prompt_setting_bt3/Promp_1_prompt_setting_bt3_off").gameObject;
		videoAds = Maintain.transform.Find("VideoAD").gameObject;
		videoReward = uiPanel.transform.Find("Promp_1_VideoAD").gameObject;
		// The panel is activated and then every direct child is deactivated, so the panel starts
		// with no prompt visible and each Show method turns on just its own prompt.
		uiPanel.active = true;
		for (int i = 0; i < uiPanel.transform.GetChildCount(); i++) {
			uiPanel.transform.GetChild(i).gameObject.SetActiveRecursively(false);	
		}
	}
	
	/// <summary>
	/// The label's multiplier follows the same FreeGold threshold that HandleAction uses for the
	/// payout: below 3 it shows "X5" for gold, otherwise "X200" for cash.
	/// </summary>
	public void ShowVideoReward(string type){
		if(!uiPanel.active)
			uiPanel.active = true;
		videoReward.SetActiveRecursively(true);
			// Example: with FreeGold at 2 the gold icon shows; after the reward is claimed
			// FreeGold becomes 3 and the next call shows the cash icon.
			if(SingletonObject<LocalDataManager>.Instance.FreeGold < 3){
				videoReward.transform.Find("crash").gameObject.active = false;
				videoReward.transform.Find("gold").gameObject.active = true;
				videoReward.transform.Find("num").GetComponent<UILabel>().text = "X5";
			}else{
				videoReward.transform.Find("crash").gameObject.active = true;
				videoReward.transform.Find("gold").gameObject.active = false;
				videoReward.transform.Find("num").GetComponent<UILabel>().text = "X200";
			}
			adsRewardType = type;
		
	}

	
	/// <summary>
	/// Called when ad readiness changes; it acts only while the maintenance tip is open and fewer
	/// than 3 fix videos have been watched, and makes both video buttons follow isReady.
	/// </summary>
	public void VideoAdsReady(){
		if(!Maintain.active)
			return;
		if(SingletonObject<LocalDataManager>.Instance.FixSpeedCount >= 3)
			return;
		videoAds.transform.Find("VideoAdsPromptAssitF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
		videoAds.transform.Find("VideoF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
	}
	
	
	/// <summary>
	/// Error counterpart of VideoAdsReady: under the same two conditions it hides both video
	/// buttons.
	/// </summary>
	public void VideoAdsError(){
		if(!Maintain.active)
			return;
		if(SingletonObject<LocalDataManager>.Instance.FixSpeedCount >= 3)
			return;
		videoAds.transform.Find("VideoAdsPromptAssitF").gameObject.active = false;
		videoAds.transform.Find("VideoF").gameObject.active = false;
	}
	
	/// <summary>
	/// Credits one watched fix video: it raises FixSpeedCount by one, up to a cap of 3, and
	/// shortens the selected car's repair time by ten minutes.
	/// </summary>
	public void VideoAdsPlayFinish(){
			if(!Maintain.active)
				return;
			if(SingletonObject<LocalDataManager>.Instance.FixSpeedCount < 3){
			SingletonObject<LocalDataManager>.Instance.FixSpeedCount ++;
			
			DataCarInfoOne tmpDataCarinfo = DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
			if(tmpDataCarinfo.m_Damage_time > 0)
			{
				// restTime is the repair time left after the ten-minute cut, in ticks. Example:
				// repair ends 25 minutes from now, so restTime is 15 minutes and the end time
				// moves 10 minutes earlier; if it ended 8 minutes from now, restTime is -2 minutes
				// and the repair finishes at once.
				long restTime = tmpDataCarinfo.m_Damage_time - SingletonObject<LocalDataManager>.Instance.UTCTime - new TimeSpan(0, 10, 0).Ticks;
				if(restTime <= 0)
				{
					// Finishing clears both the damage value and the stored fix time, refreshes
					// the top bar and closes this tip, which also unhooks UpdateMaintainTime.
					tmpDataCarinfo.m_Damage_time = 0;
					DataManager.Instance.dataCarInfo.UpdateCarDamageInfo(0f,tmpDataCarinfo.m_Vehicle_ID);
					DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(0,tmpDataCarinfo.m_Vehicle_ID);
					Singleton<UITop>.Instance.InitDamageInfo();
					HideMaintainTip();
				}else{
					tmpDataCarinfo.m_Damage_time = tmpDataCarinfo.m_Damage_time - new TimeSpan(0,10,0).Ticks;
					DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(tmpDataCarinfo.m_Damage_time,tmpDataCarinfo.m_Vehicle_ID);
				}
			}
			// Once the third video is credited, the video button group is hidden for good in this
			// tip; ShowMaintainTip also checks the same count.
			if(SingletonObject<LocalDataManager>.Instance.FixSpeedCount >= 3){
				videoAds.SetActiveRecursively(false);
			}
		}
		
	}

	/// <summary>
	/// Both children are already active from the SetActiveRecursively(true) call in
	/// ShowMaintainTip; VideoAdsReady and VideoAdsError later switch them to follow ad readiness.
	/// </summary>
	private void InitVideoState(){
		if (!SingletonObject<UnityAdsHelper>.Instance.isReady) {
			videoAds.transform.Find("VideoAdsPromptAssitF").gameObject.active = true;
			videoAds.transform.Find("VideoF").gameObject.active = true;
		}
	}
	
	/// <summary>
	/// Dispatches on the clicked GameObject's name, so renaming a button in the prefab silently
	/// sends it to the default case.
	/// </summary>
	public override void HandleAction (NGUIClick uiEvent){
		switch(uiEvent.gameObject.name){
		case "adsRewardBtn":
				// The gold-or-cash choice and the counter increment happen here, after the label
				// was set in ShowVideoReward, so both read the same FreeGold value.
				if(SingletonObject<LocalDataManager>.Instance.FreeGold < 3){
					SingletonObject<LocalDataManager>.Instance.FreeGold ++;
					DataManager.Instance.dataPlayerInfo.AddGold(5);
					
				}else{
					DataManager.Instance.dataPlayerInfo.AddCash(200);
				}
				// These tags must match the strings callers pass to ShowVideoReward; any other tag
				// still pays the reward and closes the popup without notifying a page.
				if(adsRewardType == "Type_GoldOrCashShop"){
					Singleton<UIShop>.Instance.VideoAdsPlayFinish();
					Singleton<UIMainPage>.Instance.RefreshVideoAdsState();
					Singleton<UIMode>.Instance.RefreshVideoAdsState();
				}
				if(adsRewardType == "Type_GoldOrCashMode"){
					Singleton<UIMode>.Instance.VideoAdsPlayFinish();
				}
				if(adsRewardType == "Type_GoldOrCashMainPage"){
					Singleton<UIMainPage>.Instance.VideoAdsPlayFinish();
				}
				videoReward.SetActiveRecursively(false);
			break;
		// The fix ad is shown with the "Type_Fix" tag; VideoAdsPlayFinish handles the matching
		// completion.
		case "VideoAdsPromptAssitF":
			if(UnityAdsHelper.IsUnityAdsReady())
				SingletonObject<UnityAdsHelper>.Instance.ShowUnityAds("Type_Fix");
			break;
		case "VideoAdsUnFPromp":
			if(!SingletonObject<UnityAdsHelper>.Instance.isReady)
				UnityAdsHelper.ShowUnityAdsText();
			break;
		case "ChangeNameOK":
			HideChangeName();
			break;
			
		case "ChangeName":
			OnChangeName();
			break;
		// The setting panel closes without changing uiPanel.active, so the panel itself stays on.
		case "Promp_1_prompt_setting_close_bt":
			promptSetting.SetActiveRecursively(false);
			break;
		case "Promp_1_prompt_setting_bt1_b":
			SetAudio(1);
			break;
		case "Promp_1_prompt_setting_bt2_b":
			SetAudio(2);
			break;
		case "Promp_1_prompt_setting_bt3_b":
			OnNotification();
			break;
		
		case "Promp_1_prompt_cash_bt":
			promptCash.SetActiveRecursively(false);
			// Closing the shortage prompt here opens the racing mode page, where cash can be
			// earned; the close button instead resets the cash purchase state.
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.RacingModePage);
			break;
		case "Promp_1_prompt_cash_close_bt":
			promptCash.SetActiveRecursively(false);
			DataManager.Instance.ReSetCashPurchaseState();
			break;
		
		case "Promp_1_prompt_gold_close_bt":
			promptGold.SetActiveRecursively(false);
			DataManager.Instance.ReSetGoldPurchaseState();
			break;
			
		// Each gold button maps to one purchase type; the amounts shown next to them are filled in
		// by NotEnoughGoldPrompt.
		case "Promp_1_prompt_gold_01_07":
			SingletonObject<UIManager>.Instance.PurchaseCash(PurchaseType.Gold1_99);

			break;
				
		case "Promp_1_prompt_gold_02_07":
			SingletonObject<UIManager>.Instance.PurchaseCash(PurchaseType.Gold4_99);
			break;
		
		case "Promp_1_prompt_gold_03_07":
			SingletonObject<UIManager>.Instance.PurchaseCash(PurchaseType.Gold19_99);
			break;
		
		// The seven daily buttons take no action here; claiming happens in RefreshDailyBonusData
		// when the prompt opens, or through RewardForDailyBonus.
		case "Promp_1_prompt_daily_01_bt":
			break;
			
		case "Promp_1_prompt_daily_02_bt":
			break;
			
		case "Promp_1_prompt_daily_03_bt":
			break;
			
		case "Promp_1_prompt_daily_04_bt":
			break;
			
		case "Promp_1_prompt_daily_05_bt":
			break;
			
		case "Promp_1_prompt_daily_06_bt":
			break;
			
		case "Promp_1_prompt_daily_07_bt":
			break;
		
		case "Promp_1_prompt_daily_close_bt":
			promptDaily.SetActiveRecursively(false);
			Singleton<UIMainPage>.Instance.InitDailyRewardState();
			break;
		
		case "Enter":
			promptOneTimeOfferTip.SetActiveRecursively(false);
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.OneTimeOfferPage);
			break;
			
		case "Leave":
			promptOneTimeOfferTip.SetActiveRecursively(false);
			break;
		
		case "Promp_1_prompt_whentime_bt2":
			promptWhentime.SetActiveRecursively(false);
			break; 
		
		case "Promp_1_prompt_whentime_bt1":
			promptWhentime.SetActiveRecursively(false);
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.MainPage);
			// The garage car is rebuilt from the current car's shape only when the offer's vehicle
			// differs from the player's car, which sets the garage back to the player's own car
			// after leaving the offer.
			if(Singleton<UIOnetimeOffer>.Instance.TargetVehicle.m_Vehicle_ID != DataManager.Instance.dataPlayerInfo.m_Car_ID)
				SingletonObject<CarManager>.Instance.garageCar.RebuildGarageCar(DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData);
			DataManager.Instance.dataModeCareer.RefreshOneTimeOfferNowShowed();
			break; 
		
		case "Promp_1_prompt_warning_bt1":
			promptWarning.SetActiveRecursively(false);
			Singleton<UIAssistant>.Instance.Show();
			Singleton<UIAssistant>.Instance.OnOpenMechanicPanel();
			break;
		
		case "Promp_1_prompt_warning_bt2":
			promptWarning.SetActiveRecursively(false);
			break;
		
		case "Promp_1_prompt_upgrade_bt":
			promptUpgrade.SetActiveRecursively(false);
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.UpGradePage);
			break; 
		
		case "Promp_1_prompt_upgrade_bt2":
			promptUpgrade.SetActiveRecursively(false);
			break;
		
		// Closing the rank reward prompt is what pays it, using the amounts stored by
		// ShowRankTips.
		case "Promp_1_prompt_rankp_bt":
			promptRankReward.SetActiveRecursively(false);
			RefreshReward();
			break;
		
		case "Promp_1_prompt_error_bt":
			promptConnectToNetError.SetActiveRecursively(false);
			break;
		
		case "Promp_1_prompt_setting_bt":
			A_Empty();
			break;
		
		case "Promp_1_prompt_credits_close_bt":
			promptCredits.SetActiveRecursively(false);
			break;
		
		case "Promp_1_prompt_fail_bt":
			promptFail.SetActiveRecursively(false);
			break;
		
		case "Promp_1_prompt_top_b2":
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.AchievementPage);
			break; 
		
		case "MaintainChange_bt":
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.CarDealerPage);
			HideMaintainTip();
			break;
		
		// Both the wait button and the close button only hide the tip; the repair timer keeps
		// running in the data layer.
		case "Wait_bt":
		case "Promp_1_prompt_Maintain_close_bt":
			HideMaintainTip();
			break;
		
		case "BankNow":
				Singleton<UIUnderground>.Instance.OnBank();
				HideBankTip();
				break;
			
		case "BankLater":
				HideBankTip();
				break;
		
		default:
			break;
		}
	}
	
	


	/// <summary>
	/// Fills in the current and next cash values as plain integers; HideBankTip turns the whole
	/// panel off, not only this prompt.
	/// </summary>
	public void ShowBankTip(int cashNow,int cashNext){
		uiPanel.active = true;
		promptBank.SetActiveRecursively(true);
		promptBank.transform.Find("CashNext").GetComponent<UILabel>().text = cashNext.ToString();
		promptBank.transform.Find("CashNow").GetComponent<UILabel>().text = cashNow.ToString();
	}
	
	/// <summary>
	/// Setting uiPanel.active to false hides every prompt under the panel, including any other one
	/// that was open.
	/// </summary>
	public void HideBankTip(){
		uiPanel.active = false;
		promptBank.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Every call adds UpdateMaintainTime to onUiUpdate and HideMaintainTip removes it, so the two
	/// calls must stay paired or the handler keeps running.
	/// </summary>
	public void ShowMaintainTip(){
		uiPanel.active = true;
		Maintain.SetActiveRecursively(true);
		SingletonObject<UIManager>.Instance.onUiUpdate += UpdateMaintainTime;
		// Video fixes are offered only when IsHigherThan23 returns true and fewer than 3 fix
		// videos have been used; in that case the wait button is hidden.
		if(AndroidManager.Instance.IsHigherThan23()){
			if(SingletonObject<LocalDataManager>.Instance.FixSpeedCount >= 3){
				videoAds.SetActiveRecursively(false);
			}else{
				Maintain.transform.Find("Wait_bt").gameObject.SetActiveRecursively(false);
				videoAds.SetActiveRecursively(true);
				InitVideoState();	
			}
		}else{
			videoAds.SetActiveRecursively(false);	
		}
		
	}
	
	/// <summary>
	/// Unhooks the per-frame timer update; besides the buttons, it is also called when a video
	/// finishes the repair.
	/// </summary>
	public void HideMaintainTip(){
		uiPanel.active = false;
		Maintain.SetActiveRecursively(false);
		SingletonObject<UIManager>.Instance.onUiUpdate -= UpdateMaintainTime;
	}
	
	 /// <summary>
	 /// Runs on every UI update while the maintenance tip is open, turning the remaining repair
	 /// ticks into an hours:minutes:seconds label.
	 /// </summary>
	 private void UpdateMaintainTime(){
		
		DataCarInfoOne tmpDataCarinfo = DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
		if(tmpDataCarinfo.m_Damage_time > 0)
		{
			long restTime = tmpDataCarinfo.m_Damage_time - SingletonObject<LocalDataManager>.Instance.UTCTime;
			if(restTime > 0)
			{
				int hour,minute,second;
				// Example: 3725 seconds left gives hour 1, minute (3725/60)%60 = 2, second 5;
				// hours are not wrapped, so 30 hours show as 30.
				long totalSeconds = restTime  / TimeSpan.TicksPerSecond;
                hour = (int)totalSeconds / 3600;
                minute = (int)(totalSeconds / 60) % 60;
                second = (int)totalSeconds % 60;
				maintainTime.text = GameDefine.getTimeHMS(hour,minute,second);
			}else{
				DataManager.Instance.dataCarInfo.UpdateCarDamageInfo(0f,tmpDataCarinfo.m_Vehicle_ID);
				DataManager.Instance.dataCarInfo.DataEngineDamageFixTimeUpdate(0,tmpDataCarinfo.m_Vehicle_ID);
				Singleton<UITop>.Instance.InitDamageInfo();
			}
		}
	}
	
	/// <summary>
	/// Must be called before OnChangeName or HideChangeName, because nameText is looked up here.
	/// </summary>
	public void ShowChangeName(){
		promptChangeName.SetActiveRecursively(true);
		nameText = promptChangeName.transform.Find("PlayerName").GetComponent<UILabel>();
		// Random.Range with int arguments excludes the upper bound, so the default name runs from
		// "Racer_0" to "Racer_999".
		nameText.text = "Racer_" + UnityEngine.Random.Range(0,1000);
		SingletonObject<UIManager>.Instance.onUiUpdate += UpdateInput;
	}
	
	/// <summary>
	/// Saves whatever name the label holds, marks the first rename as done, and sends it to the
	/// server only when a server request object exists.
	/// </summary>
	private void HideChangeName(){
		promptChangeName.SetActiveRecursively(false);
		SingletonObject<LocalDataManager>.Instance.IsFinishFirstChangeName = true;
		DataManager.Instance.dataPlayerInfo.m_Player_name = nameText.text;
		DataManager.Instance.dataPlayerInfo.UpdatePlayerName();
		if(SingletonObject<ServerManager>.Instance.request != null){
			SingletonObject<ServerManager>.Instance.UpdatePlayerNameToServer();
		}
		Singleton<UIMode>.Instance.OnMatchePlayersAndConnectStateTest();
		// Unhooks the keyboard polling added in ShowChangeName.
		SingletonObject<UIManager>.Instance.onUiUpdate -= UpdateInput;
	}
	
	
	/// <summary>
	/// On the Windows player no keyboard opens, so the generated default name is kept.
	/// </summary>
	public void OnChangeName(){
		if(Application.platform != RuntimePlatform.WindowsPlayer){
        	nameKey = TouchScreenKeyboard.Open(nameText.text,TouchScreenKeyboardType.NamePhonePad);
    	}
	}
	
	/// <summary>
	/// Copies the typed text only after the keyboard has closed and reports done; empty input
	/// leaves the previous name in place.
	/// </summary>
	public void UpdateInput(){
		if(nameKey != null && !nameKey.active && nameKey.done && string.IsNullOrEmpty(nameKey.text) == false)
        {
           nameText.text = nameKey.text;
        }
	}


	/// <summary>
	/// Toggles the stored notification flag: 0 becomes 1, and any other value becomes 0.
	/// </summary>
	private void OnNotification(){
		if(SingletonObject<LocalDataManager>.Instance.Setting_notify == 0){
			SingletonObject<LocalDataManager>.Instance.Setting_notify = 1;
		}else{
			SingletonObject<LocalDataManager>.Instance.Setting_notify = 0;
			
		}
		RefreshSetting();
	}
	
	public void ShowFail(){
		uiPanel.active = true;
		promptFail.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// The prompt is switched on only if hidden, but the text is always replaced and the tween
	/// restarted, so repeated calls re-animate the same prompt.
	/// </summary>
	public void ShowTopInfo(string content){
		uiPanel.active = true;
		if(!promptTopInfo.active)
			promptTopInfo.SetActiveRecursively(true);
		promptTopInfo.transform.Find("Promp_1_prompt_top_t01").GetComponent<UILabel>().text = content;
		GameDefine.RePlayTweenAnim(promptTopInfo);
	}
	
	/// <summary>
	/// The mode screen is told about the network error before the error prompt appears.
	/// </summary>
	public void ShowConnectNetError(){
		uiPanel.active = true;
		Singleton<UIMode>.Instance.ConnectNetError();
		promptConnectToNetError.SetActiveRecursively(true);
	}
	
	
	/// <summary>
	/// Pays the amounts stored by ShowRankTips, logs only the positive ones, clears the server-side
	/// rewards and refreshes whichever rank screens are open.
	/// </summary>
	private void RefreshReward(){
		DataManager.Instance.dataPlayerInfo.AddCash(rewardCash);
		DataManager.Instance.dataPlayerInfo.AddGold(rewardGold);
		if(rewardGold > 0){
			Singleton<FlurryLogger>.Instance.Golds_Out("RankReward",rewardGold);
		}
		if(rewardCash > 0){
			Singleton<FlurryLogger>.Instance.Cash_Out("RankReward",rewardCash);
		}
		SingletonObject<UIManager>.Instance.RefreshTips();
		SingletonObject<ServerManager>.Instance.ClearRewards();
		if(Singleton<UIUnderground>.Instance.active){
			Singleton<UIUnderground>.Instance.RefreshRankInfo();
		}
		if(Singleton<UIRank>.Instance.active){
			Singleton<UIRank>.Instance.RefreshRanks();
		}
			
	}
	
	/// <summary>
	/// SetActiveRecursively(false) on the panel hides every other prompt, and setting active back
	/// to true turns on only the panel, so the rank reward shows alone.
	/// </summary>
	public void ShowRankTips(int cash,int gold,int rank,int season,int rp){
		uiPanel.SetActiveRecursively(false);
		uiPanel.active = true;
		promptRankReward.SetActiveRecursively(true);
		if(cash > 0){
			promptRankReward.transform.Find("Promp_1_prompt_rankp_b3").GetComponent<UISprite>().spriteName = "icon_cash";
			promptRankReward.transform.Find("Promp_1_prompt_rankp_t4").GetComponent<UILabel>().text = cash.ToString();
			
		}
		
			
		// When both cash and gold are positive, the gold branch runs second, so the icon and
		// amount show gold while both amounts are stored and later paid; with neither positive,
		// the sprite and amount label are not touched.
		if(gold > 0){
			promptRankReward.transform.Find("Promp_1_prompt_rankp_b3").GetComponent<UISprite>().spriteName = "icon_gold";
			promptRankReward.transform.Find("Promp_1_prompt_rankp_t4").GetComponent<UILabel>().text = gold.ToString();
			
		}
		
		promptRankReward.transform.Find("Promp_1_prompt_rankp_t6").GetComponent<UILabel>().text = rp.ToString();
		promptRankReward.transform.Find("Promp_1_prompt_rankp_t1").GetComponent<UILabel>().text = "You got Rank " + rank + " in Season " + season + ".";
		rewardCash = cash;
		rewardGold = gold;
	}
	
	public bool IsRankRewardTipShow() {
		return promptRankReward.active;
	}
	
	public void ShowUpgradeTip(string part){
		uiPanel.active = true;
		promptUpgrade.SetActiveRecursively(true);
		promptUpgrade.transform.Find("Promp_1_prompt_upgrade_t2").GetComponent<UILabel>().text = "Your cash is enough to Upgrade " + part;
	}
	
	/// <summary>
	/// damage is a percentage: 42.5 gives a fill of 0.425 and the label "42.5%".
	/// </summary>
	public void ShowDamageWarning(float damage,string vehicleName){
		uiPanel.active = true;
		promptWarning.SetActiveRecursively(true);
		promptWarning.transform.Find("Promp_1_prompt_warning_pr").GetComponent<UISprite>().fillAmount = damage/100;
		promptWarning.transform.Find("Promp_1_prompt_warning_n1").GetComponent<UILabel>().text = damage.ToString("f1") + "%";
		promptWarning.transform.Find("Promp_1_prompt_warning_t3").GetComponent<UILabel>().text = vehicleName + " must be maintained";
		
	}
	
	public void ShowLeaveOneTimeOfferTip(){
		uiPanel.active = true;
		promptWhentime.SetActiveRecursively(true);
	}
	
	public void ShowPromptOneTimeOfferTip(){
		uiPanel.active = true;
		promptOneTimeOfferTip.SetActiveRecursively(true);	
	}
	
	/// <summary>
	/// index is 1-based: the state array is read at index-1 and the reward table at index. Only
	/// state 1 pays out; it is set to 2 and saved before the payout, so a second call for the same
	/// day pays nothing.
	/// </summary>
	public void RewardForDailyBonus(int index){
	
		if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[index-1] == 1){
			Singleton<FlurryLogger>.Instance.DailyBonus_Open(index);
			DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[index-1] = 2;
			DataManager.Instance.dataPlayerInfo.UpdatePerDay_Reward_State();
			
			if(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Reward_type == "Cash"){
				DataManager.Instance.dataPlayerInfo.AddCash(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
				Singleton<FlurryLogger>.Instance.Cash_Out("DailyReward",DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
			}else{
				DataManager.Instance.dataPlayerInfo.AddGold(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
				Singleton<FlurryLogger>.Instance.Golds_Out("DailyReward",DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
			}
			RefreshDailyBonusData();
		}
	}
	
	/// <summary>
	/// Draws the seven day slots and also claims every day whose state is 1, so opening the daily
	/// prompt pays pending rewards without a button press.
	/// </summary>
	private void RefreshDailyBonusData(){
		for(int i = 0; i < 7; i++){
			int index = i + 1;
			Transform tmpChild = promptDaily.transform.Find("Promp_1_prompt_daily_0" + index);
			// Reward entries are read at 1..7 while the state array is read at 0..6 for the same
			// slot.
			tmpChild.Find("Promp_1_prompt_daily_0" + index + "_t2").GetComponent<UILabel>().text = "+" + DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count;
			if(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Reward_type == "Cash"){
				tmpChild.Find("Promp_1_prompt_daily_0" + index + "_b2").GetComponent<UISprite>().spriteName = "cash_101";
			}else{
				tmpChild.Find("Promp_1_prompt_daily_0" + index + "_b2").GetComponent<UISprite>().spriteName = "gold_106";
			}
			if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[index - 1] == 1){
				// MaxDailyRewardDay only ever rises; a claimed day number equal to or below it
				// leaves it and ac_daily as they were.
				if(SingletonObject<LocalDataManager>.Instance.MaxDailyRewardDay < index){
					SingletonObject<LocalDataManager>.Instance.MaxDailyRewardDay = index;
					Singleton<GameContext>.Instance.ac_daily = index;	
				}
				Singleton<FlurryLogger>.Instance.DailyBonus_Open(index);
				DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[index-1] = 2;
				DataManager.Instance.dataPlayerInfo.UpdatePerDay_Reward_State();
				
				if(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Reward_type == "Cash"){
					DataManager.Instance.dataPlayerInfo.AddCash(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
					Singleton<FlurryLogger>.Instance.Cash_Out("DailyReward",DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
				}else{
					DataManager.Instance.dataPlayerInfo.AddGold(DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
					Singleton<FlurryLogger>.Instance.Golds_Out("DailyReward",DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardAll[index].m_Count);
				}
			}
			// The slot's claimed marker (_b1) is shown only for state 2; states 0 and 1 both hide
			// it, and because this check comes after the claim, a day claimed just now shows as
			// claimed.
			tmpChild.Find("State").gameObject.active = false;
			if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] == 0)
			{
				tmpChild.Find("Promp_1_prompt_daily_0" + index + "_b1").gameObject.active = false;
			}
				
			if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] == 1)
			{
				tmpChild.Find("Promp_1_prompt_daily_0" + index + "_b1").gameObject.active = false;
			}
					
			if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] == 2)
			{
				tmpChild.Find("Promp_1_prompt_daily_0" + index + "_b1").gameObject.active = true;
			}
		}
	}
	
	/// <summary>
	/// The prompt is activated before RefreshDailyBonusData so the slots it edits are already
	/// active.
	/// </summary>
	public void ShowDailyBonus(){
		uiPanel.active = true;
		promptDaily.SetActiveRecursively(true);	
		RefreshDailyBonusData();
	}

	public void NotEnoughCashPrompt(){
		uiPanel.active = true;
		promptCash.SetActiveRecursively(true);
	}


	/// <summary>
	/// Hides whichever shortage prompts are open without changing uiPanel.active.
	/// </summary>
	public void HideCashOrGoldPrompt(){
		if(promptCash.active)
			promptCash.SetActiveRecursively(false);
		if(promptGold.active)
			promptGold.SetActiveRecursively(false);
	}

	
	/// <summary>
	/// The three slot labels show counts from the shop entries "Golds_01", "Golds_02" and
	/// "Golds_04", matching the three gold purchase buttons in HandleAction; a missing key throws
	/// from the dictionary lookup.
	/// </summary>
	public void NotEnoughGoldPrompt(){
		uiPanel.active = true;
		promptGold.SetActiveRecursively(true);
		promptGold.transform.Find("Promp_1_prompt_gold_01/Promp_1_prompt_gold_01_01").GetComponent<UILabel>().text = DataManager.Instance.dataShop.shopDic["Golds_01"].m_Count.ToString();
		promptGold.transform.Find("Promp_1_prompt_gold_02/Promp_1_prompt_gold_02_01").GetComponent<UILabel>().text = DataManager.Instance.dataShop.shopDic["Golds_02"].m_Count.ToString();
		promptGold.transform.Find("Promp_1_prompt_gold_03/Promp_1_prompt_gold_03_01").GetComponent<UILabel>().text = DataManager.Instance.dataShop.shopDic["Golds_04"].m_Count.ToString();
	}
	
	
	/// <summary>
	/// type 1 toggles music and type 2 toggles sound; any other value only redraws the setting
	/// panel.
	/// </summary>
	private void SetAudio(int type){
		if(type == 1){
			if(!SingletonObject<AudioManager>.Instance.isOpenMusic)
				SingletonObject<AudioManager>.Instance.SetMusic(true);
			else
				SingletonObject<AudioManager>.Instance.SetMusic(false);
		}
		
		if(type == 2){
			if(!SingletonObject<AudioManager>.Instance.isOpenSound)
				SingletonObject<AudioManager>.Instance.SetPlaySound(true);
			else
				SingletonObject<AudioManager>.Instance.SetPlaySound(false);
		}
		RefreshSetting();
	}
	
	public override void Show() {
		base.Show();
	}

	public override void Hide() {
		base.Hide();
	}
	public void ShowSettingPanel(){
		uiPanel.active = true;
		promptSetting.SetActiveRecursively(true);	
		RefreshSetting();
	}


	/// <summary>
	/// Redraws the three setting toggles from AudioManager and LocalDataManager; open and close
	/// text are kept opposite, and notification counts as on only when Setting_notify is exactly 1.
	/// </summary>
	private void RefreshSetting(){
		bool isMusicOpen = SingletonObject<AudioManager>.Instance.isOpenMusic;
		bool isSoundOpen = SingletonObject<AudioManager>.Instance.isOpenSound;
		bool isNotificationOpen = SingletonObject<LocalDataManager>.Instance.Setting_notify == 1;
		openBk[0].active = isMusicOpen;
		openTxt[0].active = isMusicOpen;
		closeTxt[0].active = !isMusicOpen;
		openBk[1].active = isSoundOpen;
		openTxt[1].active = isSoundOpen;
		closeTxt[1].active = !isSoundOpen;
		openBk[2].active = isNotificationOpen;
		openTxt[2].active = isNotificationOpen;
		closeTxt[2].active = !isNotificationOpen;
	}
	
	/// <summary>
	/// Target of the "Promp_1_prompt_setting_bt" click; it does nothing.
	/// </summary>
	public void A_Empty(){}
}
}
