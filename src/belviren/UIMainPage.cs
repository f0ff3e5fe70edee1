/*
 * Drives the garage main menu. Button clicks open other pages through UIManager, and the code
 * keeps red-dot tips, a video-ad reward button and a limited-time sale countdown up to date. Show
 * subscribes updateUI to UIManager's onUiUpdate and Hide removes it. updateUI then re-checks
 * achievements, affordable part upgrades and the sale timer on each update. Show also runs
 * InitState, which resets the more-game tip, achievement data and the daily-bonus cycle from the
 * backid value, and it advances the tutorial course. Most tips also depend on achieveArea being
 * active, which SetButtonState switches off while the car info view is open.
 */
using UnityEngine;
using System.Collections.Generic;
namespace belviren{
	public class UIMainPage : UIBase<UIMainPage> {
		
		TweenAlpha tweenAlpha;
		GameObject _FBO3DCameraObj;
		/// <summary>
		/// Red dot on the more-game button, shown until the player clicks it once.
		/// </summary>
		GameObject moreGameNoticeObj;
		GameObject ltoSaleTip;
		GameObject achieveTip;
		GameObject achieveArea;
		UILabel ltoTime;
		GameObject updateRedTip;
		GameObject dayRewardTip;
		GameObject videoAds;
	
		
		/// <summary>
		/// Some lookups use uiPanel and others use panel, so both must refer to the same root.
		/// </summary>
		public override void Init (GameObject panel)
		{
			
			base.Init(panel);
			dayRewardTip = UITool.FindChild(uiPanel, "MainPage_MainPage/MainPage_achieve/RED2").gameObject;
			updateRedTip = UITool.FindChild(uiPanel, "MainPage_MainPage/MainPage_upgrade/Red").gameObject;
			achieveArea = UITool.FindChild(uiPanel, "MainPage_MainPage/MainPage_achieve").gameObject;
			achieveTip = UITool.FindChild(uiPanel, "MainPage_MainPage/MainPage_achieve/RED1").gameObject;
			ltoSaleTip = UITool.FindChild(panel,"MainPage_MainPage/MainPage_achieve/MainPage_TopPanle_sale").gameObject;
			ltoTime = UITool.FindChild(ltoSaleTip,"Time").GetComponent<UILabel>();
			moreGameNoticeObj =UITool.FindChild(uiPanel, "MainPage_MainPage/MainPage_moregame/Red").gameObject;
			videoAds = UITool.FindChild(uiPanel,"VideoAD").gameObject;
			
			
			uiPanel.SetActiveRecursively(false);
		}
		
		
		/// <summary>
		/// Nothing changes while the page is hidden. Otherwise both video buttons follow the ad
		/// helper's ready flag.
		/// </summary>
		public void VideoAdsReady()
		{
			if(!uiPanel.active)
				return;
			UITool.FindChild(videoAds.transform,"VideoAdsMainPageF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
			UITool.FindChild(videoAds.transform,"VideoF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
		}
		
		/// <summary>
		/// Unlike VideoAdsReady, this only ever turns the buttons on, and only when no ad is ready.
		/// </summary>
		public void VideoAdsUnReady()
		{
			if(!uiPanel.active)
				return;
			if(!SingletonObject<UnityAdsHelper>.Instance.isReady)
			{
				UITool.FindChild(videoAds.transform,"VideoAdsMainPageF").gameObject.active = true;
				UITool.FindChild(videoAds.transform,"VideoF").gameObject.active = true;
			}
		}
		
		/// <summary>
		/// An ad error hides both video buttons.
		/// </summary>
		public void VideoAdsError()
		{
			if(!uiPanel.active)
				return;
			UITool.FindChild(videoAds.transform,"VideoAdsMainPageF").gameObject.active = false;
			UITool.FindChild(videoAds.transform,"VideoF").gameObject.active = false;
		}
		
		/// <summary>
		/// After an ad finishes, the reward shown can change, because FreeGold may have changed.
		/// </summary>
		public void VideoAdsPlayFinish()
		{
			RefreshVideoAdsState();
		}
		
		
	
		
		
		
		
		/// <summary>
		/// Below the version check the whole video area is hidden. Otherwise the reward is
		/// refreshed and the buttons are shown if no ad is ready.
		/// </summary>
		private void InitVideoState()
		{
			if(!AndroidManager.Instance.IsHigherThan23())
			{
				videoAds.SetActiveRecursively(false);
				return;
			}else{
				RefreshVideoAdsState();
				VideoAdsUnReady();
			}
		}
		
		/// <summary>
		/// Below 3 free-gold claims the button offers gold, and from 3 on it offers cash. For
		/// example, FreeGold 2 shows "+5" gold and FreeGold 3 shows "+200" cash. OnGetServerTime
		/// resets FreeGold to 0 on a new day.
		/// </summary>
		public void RefreshVideoAdsState()
		{
			if(!uiPanel.active)
				return;
			if(LocalDataManager.Instance.FreeGold < 3)
			{
				UITool.FindChild(videoAds.transform,"Cash").GetComponent<UISprite>().spriteName = "icon_gold";
				UITool.FindChild(videoAds.transform,"nob").GetComponent<UILabel>().text = "+5";
			}else{
				UITool.FindChild(videoAds.transform,"Cash").GetComponent<UISprite>().spriteName = "icon_cash";
				UITool.FindChild(videoAds.transform,"nob").GetComponent<UILabel>().text = "+200";
			}
		}
		
		/// <summary>
		/// Dragging on the page rotates the garage camera.
		/// </summary>
		public void HandleDrag(Vector2 delta)
		{
			SingletonObject<CameraControlGarage>.Instance.OnDrag(delta);
		}
		
		public override void HandleAction (NGUIClick uiEvent)
		{
			// The cases are chosen by the clicked object's name, and each name must match the
			// panel's hierarchy.
			switch (uiEvent.gameObject.name)
			{
				
				case "VideoAdsMainPageF":
				{
					if(UnityAdsHelper.IsUnityAdsReady())
						SingletonObject<UnityAdsHelper>.Instance.ShowUnityAds("Type_GoldOrCashMainPage");
				}break;
				
				case "VideoAdsUnFMainPage":
				{
					if(!SingletonObject<UnityAdsHelper>.Instance.isReady)
						UnityAdsHelper.ShowUnityAdsText();
				}break;
				
				case "MainPage_moregame03":
				{
					OnMoreGame();
				}
				break;
				
				case "MainPage_garage03":
				{
					SingletonObject<UIManager>.Instance.OpenPage(UIPage.CarDealerPage);
					Debug.Log("+++  UimainPage  1");
				}
				break;
				
				case "MainPage_customize03":
				{
					SingletonObject<UIManager>.Instance.OpenPage(UIPage.CustomizePage);
					Debug.Log("+++  UimainPage  2");
				}
				break;
				
				case "MainPage_upgrade03":
				{
					SingletonObject<UIManager>.Instance.OpenPage(UIPage.UpGradePage);
					Debug.Log("+++  UimainPage  3");
				}
				break;

                case "MainPage_race02":
				{
					SingletonObject<UIManager>.Instance.OpenPage(UIPage.RacingModePage);
				}
				break;
				
				case "MainPage_TopPanle_achieve1":
				{
                    // While the car info view is open, the achievement page cannot be opened.
                    if (Singleton<UICarInfo>.Instance.active) return; 
					SingletonObject<UIManager>.Instance.OpenPage(UIPage.AchievementPage);
				}
				break;
				
				
				case "MainPage_TopPanle_sale":
				{
					// The course's sale prompt is hidden before the shop opens, with 2 passed to
					// Show.
					Singleton<UICourse>.Instance.HideSale();
                    Singleton<UIShop>.Instance.Show(2);
					Debug.Log("+++  UimainPage  4");
				}
				break;
				
				case "MainPage_TopPanle_achieve2":{
					// This enters the car info view: the camera moves, the data refreshes, and
					// SetButtonState(false) hides the menu buttons and tips.
					SingletonObject<CameraControlGarage>.Instance.SetGarageCameraState(GarageCameraState.CarInfoCamera);
					Debug.Log("+++  UimainPage  7");
					
					Singleton<UICarInfo>.Instance.RefreshCarInfoData();
					Singleton<UICarInfo>.Instance.Show();
					SetButtonState(false);
				}break;
				
				case "MainPage_TopPanle_achieve3":{
					// The daily bonus can only be opened after the course is finished.
					if(DataManager.Instance.dataPlayerInfo.m_IsFinishCourse){
						Singleton<UIPrompt>.Instance.ShowDailyBonus();
						Debug.Log("+++  UimainPage  6");
					}
				}
				break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// achieveArea is always set. The five menu groups are toggled only when customize's active
		/// state differs from value, because customize stands in for all five. InitState then
		/// re-checks the tips.
		/// </summary>
		public void SetButtonState(bool value){
			achieveArea.SetActiveRecursively(value);
			if(UITool.FindChild(uiPanel,"MainPage_MainPage/MainPage_customize").gameObject.active!=value){
				UITool.FindChild(uiPanel,"MainPage_MainPage/MainPage_customize").gameObject.SetActiveRecursively(value);
			UITool.FindChild(uiPanel,"MainPage_MainPage/MainPage_garage").gameObject.SetActiveRecursively(value);
			UITool.FindChild(uiPanel,"MainPage_MainPage/MainPage_moregame").gameObject.SetActiveRecursively(value);
			UITool.FindChild(uiPanel,"MainPage_MainPage/MainPage_race").gameObject.SetActiveRecursively(value);
			UITool.FindChild(uiPanel,"MainPage_MainPage/MainPage_upgrade").gameObject.SetActiveRecursively(value);
			}
			InitState();
		}
		
		void OnMoreGame()
		{
			// Storing ClickMoreGame = 1 stops InitMoreGameState from showing the red dot again.
			moreGameNoticeObj.active = false;
			if(LocalDataManager.Instance.ClickMoreGame != 1)
			{
				LocalDataManager.Instance.ClickMoreGame = 1;
			}
			GalbevoPlatform.MoreGames();
		}
		
		/// <summary>
		/// Determines whether this instance is have part can upgrade.
		/// </summary>
		/// <returns>
		/// <c>true</c> if this instance is have part can upgrade; otherwise, <c>false</c>.
		/// </returns>
		bool IsHavePartCanUpgrade()
		{
			bool isCanUpgrade = false;
			// Parts 1 to 5 are checked, and index 0 never is. The loop returns true at the first
			// part below its maximum level that the player can afford. That means cash for the
			// next level when no install timer is running (PartTime 0), or gold for the cooldown
			// cost while it is installing.
			for(int i = 1;i <= 5;i++){
                int maxLevel =  DataManager.Instance.dataUpgrad.partCount[new KeyValuePair<string,string>(DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level,GameDefine.partName[i])];
				if(DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[i]<maxLevel){
					if(DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[i] == 0){
						int nLevel = DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[i]+1;
						
						car_part_level lev = new car_part_level(DataManager.Instance.dataVehicle.getOneVehicle(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID).m_Vehicle_level,GameDefine.partName[i],nLevel);
						DataUpgradOne dataUp = DataManager.Instance.dataUpgrad.upgradInfo[lev];
						if(dataUp.m_Price_cash<=DataManager.Instance.dataPlayerInfo.m_Player_cash){
							isCanUpgrade = true;
							return isCanUpgrade;
						}
					}
					else{
						long currentTime = SingletonObject<LocalDataManager>.Instance.UTCTime;
						long partTime = DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[i];

						onePart nextPart = DataManager.Instance.partManager.getOnePart(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_Vehicle_level,GameDefine.partName[i],DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[i]+1);
						// Times are in ticks, 10,000,000 per second. Example: a 60 s install
						// started 20 s ago gives 200,000,000 < 600,000,000, so the remaining time
						// is (partTime + 600,000,000 − now) / 10,000,000 = 40 s, which is priced
						// by GetCoolDownCost(40). Once the time has passed, this part does not
						// count.
						if(currentTime-partTime<nextPart.m_Instal_time*10000000){
							long remainTime = (partTime+nextPart.m_Instal_time*10000000-currentTime)/10000000;
							int cost = DataManager.Instance.dataCoolDown.GetCoolDownCost((int)remainTime);
							if(DataManager.Instance.dataPlayerInfo.m_Player_gold>=cost){
								isCanUpgrade = true;
								return isCanUpgrade;
							}
						}	
					}
				}
			}
			
			return isCanUpgrade;
		}
		
		
		
		//显示车库界面
		public override void Show()
		{
			// Each Show adds updateUI to onUiUpdate once, and Hide removes it once, so the two
			// calls must stay paired or updateUI runs more than once per update.
			base.Show();
			SingletonObject<UIManager>.Instance.HideTopBackBtn();
			SingletonObject<UIManager>.Instance.onUiUpdate+=updateUI;
			
			InitState();
			InitVideoState();
			// Course steps 13-14 once the car is bought, then the upgrade guide, then step 19 (after
			// the nitro guide) starts the limited-time offer once, for 24 hours.
			if(!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse && DataManager.Instance.dataPlayerInfo.m_CourseIndex > 12)
				Singleton<UICourse>.Instance.ShowCourse();
			else if(SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid == 2)
				Singleton<UICourse>.Instance.ShowEnterUpgradePageCourse();
			else if(SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid == Racing_N2OGuid.NtoRacingGuidStep4 && DataManager.Instance.dataPlayerInfo.m_CourseIndex < 19)
			{
				// Raising the index to 19 first means this branch runs only once. The offer ends
				// TicksPerDay (24 hours of ticks) after the current UTC time, and RefreshLimitTime
				// counts that down.
				DataManager.Instance.dataPlayerInfo.m_CourseIndex = 19;
				DataManager.Instance.dataPlayerInfo.UpdateCourseIndex();
				DataManager.Instance.dataPlayerInfo.m_LimitTime = SingletonObject<LocalDataManager>.Instance.UTCTime + System.TimeSpan.TicksPerDay;
				DataManager.Instance.dataPlayerInfo.UpdateLimitTime();
				Singleton<UICourse>.Instance.ShowSale();
			}
		}
		
		void InitState()
		{
			//更多游戏
			InitMoreGameState();
			InitAchieveState();
			// The daily-bonus dot is cleared first and only set again if the course is finished.
			dayRewardTip.active = false;
			//每日登陆
			if(DataManager.Instance.dataPlayerInfo.m_IsFinishCourse){
				InitDailyReward();
			}
				
		}
		
		void InitDailyReward()
		{
			bool  isSucess = true;
			if(isSucess){
				// The local UTC time is passed straight to OnGetServerTime as the current time.
				OnGetServerTime(SingletonObject<LocalDataManager>.Instance.UTCTime);
			}
			else{
				GalbevoPlatform.GetTime();
				SingletonObject<UnityHandler>.Instance.onGetServerTime += OnGetServerTime;
			}
		} 
		
		void OnGetServerTime(long time)
		{
			int backid = Adunion4Unity.Instance.Backid();
			Debug.Log("OnGetServerTime|time="+time+",backid="+backid);
			// backid picks the daily-bonus action: 0 or less only records the time, 1 advances the
			// seven-day cycle, and 2 or more restarts the cycle at day one; 1 or more (a new day)
			// resets the daily counters once and stores the day.
			if(backid  <= 0)
			{
				SingletonObject<LocalDataManager>.Instance.DailyBonusLocalTime = time;
			}
			
			if(backid <2  && backid >= 1)
			{
				
				// Only the first day still at state 0 becomes 1, and then the loop stops. For
				// example, [2,2,1,0,0,0,0] becomes [2,2,1,1,0,0,0]. If no day is 0, nothing
				// changes here.
				for(int i = 0; i < 7; i ++)
				{
					if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] == 0)
					{
						DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] = 1;
						SingletonObject<LocalDataManager>.Instance.DailyBonusLocalTime = time;
						Adunion4Unity.Instance.SetTime();
						DataManager.Instance.dataPlayerInfo.UpdatePerDay_Reward_State();
						break;
					}
				}
				
				// When the seventh day is at state 2, the cycle restarts with day one at 1 and the
				// other days at 0.
				if(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[6] == 2)
				{
					DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[0] = 1;
					for(int i = 1; i < 7; i ++)
					{
						DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] = 0;
					}	
					SingletonObject<LocalDataManager>.Instance.DailyBonusLocalTime = time;
					Adunion4Unity.Instance.SetTime();
					DataManager.Instance.dataPlayerInfo.UpdatePerDay_Reward_State();
				}
				
			}
			
			
			
			if(backid >=2 ){
				for(int i = 0; i < 7; i ++)
				{
					DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i] = 0;
				}
				DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[0] = 1;
				SingletonObject<LocalDataManager>.Instance.DailyBonusLocalTime = time;
				Adunion4Unity.Instance.SetTime();
				DataManager.Instance.dataPlayerInfo.UpdatePerDay_Reward_State();
			}
			
			if(backid >= 1){
				// The per-day counters go back to 0, so the video button offers "+5" gold again.
				SingletonObject<LocalDataManager>.Instance.FreeGold = 0;
				SingletonObject<LocalDataManager>.Instance.UpgradeSpeedCount = 0;
				SingletonObject<LocalDataManager>.Instance.FixSpeedCount = 0;
				Adunion4Unity.Instance.SetTime();
			}
			
			// After any change to the states, the red dot is recomputed.
			InitDailyRewardState();
		}
		
		
		void InitAchieveState()
		{
			DataManager.Instance.dataAchievement.GetAchievementGroupData();
			// The sale tip starts hidden, and RefreshLimitTime shows it again on a later update if
			// an offer is running.
			ltoSaleTip.SetActiveRecursively(false);
		}
		
		
		
		public void InitDailyRewardState()
		{
			// The dot shows when any day is at state 1.
			dayRewardTip.active = System.Array.IndexOf(DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States, 1) >= 0;
		}
		
		void InitMoreGameState()
		{
			moreGameNoticeObj.active = false;
			// The red dot needs the course finished, no earlier click and an active parent button.
			if(DataManager.Instance.dataPlayerInfo.m_IsFinishCourse&&SingletonObject<LocalDataManager>.Instance.ClickMoreGame == 0&&moreGameNoticeObj.transform.parent.gameObject.active)
			{
				moreGameNoticeObj.active = true;
			}
				// The isShowMainPageAds flag limits this ad call to once, because the flag is set
				// right after it.
				if(!SingletonObject<GameManager>.Instance.isShowMainPageAds && DataManager.Instance.dataPlayerInfo.m_IsFinishCourse)
				{
					GalbevoPlatform.ShowAds();
					SingletonObject<GameManager>.Instance.isShowMainPageAds = true;
				}
		}
		
		
		
		public override void Hide ()
		{
			base.Hide();
			SingletonObject<UIManager>.Instance.onUiUpdate-=updateUI;
		}
		
		public void updateUI()
		{
			// Both tips need achieveArea active, so they stay off while the car info view has
			// hidden it.
			achieveTip.active = DataManager.Instance.dataAchievement.IsHaveFinishNoReward && achieveArea.active;
			updateRedTip.active = IsHavePartCanUpgrade() && achieveArea.active && DataManager.Instance.dataPlayerInfo.m_Vehicle_Collection > 0;
			RefreshLimitTime();
		}
		
		
		void RefreshLimitTime()
		{
			long limitTime = DataManager.Instance.dataPlayerInfo.m_LimitTime;
			// A limit time of 0 means no offer, and the sale tip is hidden.
			if(limitTime > 0)
			{
				long currentTime = SingletonObject<LocalDataManager>.Instance.UTCTime;
				//limit
				if(limitTime-currentTime <= 0)
				{
					DataManager.Instance.dataPlayerInfo.m_LimitTime =0;
					DataManager.Instance.dataPlayerInfo.UpdateLimitTime();
					if(ltoSaleTip.active)
						ltoSaleTip.SetActiveRecursively(false);
				}else{
					
					// The remaining ticks become seconds, then hours, minutes and seconds.
					// Example: 3,725 s gives hour 1, minute 62 % 60 = 2, second 5. Hours do not
					// wrap, so a fresh 24-hour offer shows hour 24.
					long retime = (limitTime-currentTime)/10000000;
					int hour = (int)retime/60/60;
	                int minute = (int)(retime/60)%60;
	                int second = (int)retime%60;
					
					ltoTime.text = GameDefine.getTimeHMS(hour, minute, second);
					if(!ltoSaleTip.active&&achieveArea.active)
						ltoSaleTip.SetActiveRecursively(true);
				}
			
			}else{
				if(ltoSaleTip.active)
					ltoSaleTip.SetActiveRecursively(false);
			}
		}
	}
}
