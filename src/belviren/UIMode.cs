/*
 * Runs the race-mode selection screen: a first panel of mode buttons and a second panel that shows
 * the chosen mode's prize, distance, difficulty marker and start or ticket controls. Init caches
 * every widget by path and must run first, since every other member reads those cached references.
 * Show resets GameManager.raceMode to None, subscribes updateUI and then either walks the player
 * through the mode guides or preselects a mode; HandleAction routes NGUI clicks. Each selection
 * path calls OnSelectRacingMode, which sets raceMode and toggles panels, and then
 * RefreshRacingData, which rewrites the shared detail panel from DataManager. While the daily mode
 * is shown and isCaUpdate is set, updateUI drives the daily cooldown countdown.
 */
using UnityEngine;

namespace belviren
{
	public class UIMode:UIBase<UIMode>
	{
		/// <summary>
		/// Mode detail panels by index: 0 career, 1 daily, 2 underground, 3 regular, 4 the detail
		/// panel shared by all modes; the switch in OnSelectRacingMode uses the same indices.
		/// </summary>
		GameObject[] m_mode_pmode = new GameObject[5];
		GameObject modepanel;
		
		private GameObject underground_toppanel; //游戏标题
		
		private GameObject mode_assistant_pmode351;//修车turning panel
		private GameObject mode_assistant_pmode356;//修车turning panel
		
		private GameObject cashText;//top上金币
		private GameObject goldText;
		
		private GameObject cashText_p;//top上金币
		private GameObject goldText_p;

		private GameObject mode_assistantpanel_1;//师傅隔壁说话的气泡
		private GameObject mode_assistantpanel_2;//挑战赛
		private GameObject mode_assistantpanel_3;//竞速赛


		private GameObject _titleRace;
		private GameObject _modeCareerProcess;
		/// <summary>
		/// "Pitch-on" selection markers on the first panel, indexed in the same order as the first
		/// four m_mode_pmode entries.
		/// </summary>
		private GameObject[] _modeSelectTag = new GameObject[4];
		/// <summary>
		/// Five progress bars for regular mode; RefreshRegularProcessData shows as many as the
		/// player has completed at the current difficulty.
		/// </summary>
		private GameObject[] _regularProcess = new GameObject[5];
		/// <summary>
		/// Regular difficulty; the difficulty buttons and the guide and auto-select paths set it
		/// together with GameManager.m_reqularDegree (Easy 1, Normal 2, Hard 3).
		/// </summary>
		public RacingDifficulty racingDiff;

		//modePanel上的总油表（蒙版）
		private UISprite careerPic;
		/// <summary>
		/// Label under the shared race controls; RefreshRacingData hides it on every refresh and
		/// shows it only when the current car's level is too low for the career event.
		/// </summary>
		private UILabel carLevelNeed;
		/// <summary>
		/// Overlay shown while player matching runs; it is shown when underground is selected and
		/// hidden by Show, MatcherPlayerSuccess and ConnectNetError.
		/// </summary>
		private GameObject mask;
		private Color careerActiveColor;
		/// <summary>
		/// Ten career step segments, named "01" to "09" and "10" in the scene; SetCareerProcess
		/// shows a prefix of them.
		/// </summary>
		private UISprite[] careerProcess = new UISprite[10];
		/// <summary>
		/// Tip shown by ConnectNetError and hidden again whenever a mode is selected.
		/// </summary>
		private GameObject needNetTip;

		/// <summary>
		/// Reward-video block on the first panel; its "VideoAdsModeF", "VideoF", "Cash" and "nob"
		/// children are toggled or rewritten by the video-ad methods.
		/// </summary>
		private GameObject videoAds;

		/// <summary>
		/// Gate for the daily countdown in updateUI; Show sets it and OnStartGame clears it.
		/// </summary>
		private bool isCaUpdate;

		public override void Init(GameObject panel)
		{
			// Looks up all widgets from the given root once and stores them; the panel is left
			// inactive, so nothing is visible until Show.
			uiPanel = panel;

			needNetTip = uiPanel.transform.Find ("mode2panel/mode2_mode_share/mode2_NEEDNETWORK").gameObject;

			mask = uiPanel.transform.Find ("NetWaitMask").gameObject;
			
			// Order here fixes the index meaning of m_mode_pmode used throughout the class.
			m_mode_pmode[0] = uiPanel.transform.Find("mode2panel").transform.Find("mode2_career").gameObject;		
			m_mode_pmode[1] = uiPanel.transform.Find("mode2panel").transform.Find("mode2_daily").gameObject;
			
			m_mode_pmode[2] = uiPanel.transform.Find("mode2panel").transform.Find("mode2_underground").gameObject;
			// The underground description text comes from GameContext and is written once, at
			// init.
			uiPanel.transform.Find("mode2panel/mode2_underground/mode2_neirong").GetComponent<UILabel>().text = Singleton<GameContext>.Instance.txt_underground;

			m_mode_pmode[3] = uiPanel.transform.Find("mode2panel").transform.Find("mode2_regular").gameObject;
			m_mode_pmode[4] = uiPanel.transform.Find("mode2panel").transform.Find("mode2_mode_share").gameObject;

			carLevelNeed = m_mode_pmode[4].transform.Find("mode2_race_share/Need").GetComponent<UILabel>();

			_modeSelectTag[0] = uiPanel.transform.Find("mode1panel/mode1_mode1_career/mode1_career_pitchon").gameObject;
			_modeSelectTag[1] = uiPanel.transform.Find("mode1panel/mode1_mode1_daily/mode1_daily_pitchon").gameObject;
			_modeSelectTag[2] = uiPanel.transform.Find("mode1panel/mode1_mode1_underground/mode1_underground_pitchon").gameObject;
			_modeSelectTag[3] = uiPanel.transform.Find("mode1panel/mode1_mode1_ragular/mode1_ragular_pitchon").gameObject;

			_titleRace = uiPanel.transform.Find("mode2panel/mode2_mode_share/mode2_title_race").gameObject;

			// i runs 1 to 10 so the child name can be built: i = 3 gives "03", i = 10 gives "10",
			// stored at index i - 1.
			for(int i = 1;i <= careerProcess.Length;i++){
				if(i <= 9){
					careerProcess[i-1] = uiPanel.transform.Find("mode1panel/mode1_mode1_career/Process/0"+i).GetComponent<UISprite>();
				}else{
					careerProcess[i-1] = uiPanel.transform.Find("mode1panel/mode1_mode1_career/Process/"+i).GetComponent<UISprite>();
				}
			}

			_regularProcess[0] = uiPanel.transform.Find("mode2panel/mode2_regular/mode2_regular_progressbar/mode2_progressbar1").gameObject;
			_regularProcess[1] = uiPanel.transform.Find("mode2panel/mode2_regular/mode2_regular_progressbar/mode2_progressbar2").gameObject;
			_regularProcess[2] = uiPanel.transform.Find("mode2panel/mode2_regular/mode2_regular_progressbar/mode2_progressbar3").gameObject;
			_regularProcess[3] = uiPanel.transform.Find("mode2panel/mode2_regular/mode2_regular_progressbar/mode2_progressbar4").gameObject;
			_regularProcess[4] = uiPanel.transform.Find("mode2panel/mode2_regular/mode2_regular_progressbar/mode2_progressbar5").gameObject;

			careerPic = uiPanel.transform.Find("mode2panel/mode2_career/mode2_vehiclePhotos").GetComponent<UISprite>();

			this.videoAds = uiPanel.transform.Find("mode1panel/VideoAD").gameObject;
			// Deactivates the whole tree; Show activates it again.
			uiPanel.SetActiveRecursively(false);
		}

		/// <summary>
		/// Mirrors the ad helper's readiness onto both video-ad buttons; it does nothing while the
		/// panel is inactive.
		/// </summary>
		public void VideoAdsReady(){

			if (!uiPanel.active)
				return;

			videoAds.transform.Find("VideoAdsModeF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
			videoAds.transform.Find("VideoF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;

		}

		/// <summary>
		/// Hides both video-ad buttons after an ad error, again only while the panel is active.
		/// </summary>
		public void VideoAdsError(){
			
			if (!uiPanel.active)
				return;
			
			videoAds.transform.Find("VideoAdsModeF").gameObject.active = false;
			videoAds.transform.Find("VideoF").gameObject.active = false;
		}

		/// <summary>
		/// Called from Show: when IsHigherThan23 is false the whole video block is hidden;
		/// otherwise the reward icon is refreshed and, if the ad helper reports not ready, both
		/// buttons are switched on.
		/// </summary>
		private void InitVideoState(){

			if (!AndroidManager.Instance.IsHigherThan23()) {
				this.videoAds.SetActiveRecursively(false);
			} else {
			
				this.RefreshVideoAdsState();
			
				if(!SingletonObject<UnityAdsHelper>.Instance.isReady){
					videoAds.transform.Find("VideoAdsModeF").gameObject.active = true;
					videoAds.transform.Find("VideoF").gameObject.active = true;
				}
			}

		}

		/// <summary>
		/// Picks the reward display by FreeGold: below 3 it shows the gold icon with "+5", at 3 or
		/// more the cash icon with "+200".
		/// </summary>
		public void RefreshVideoAdsState(){

			if (!uiPanel.active)
				return;

			// For example, FreeGold 2 takes the gold branch and FreeGold 3 the cash branch.
			if (SingletonObject<LocalDataManager>.Instance.FreeGold < 3) {
				videoAds.transform.Find("Cash").GetComponent<UISprite>().spriteName = "icon_gold";
				videoAds.transform.Find("nob").GetComponent<UILabel>().text = "+5";
			} else {
				videoAds.transform.Find("Cash").GetComponent<UISprite>().spriteName = "icon_cash";
				videoAds.transform.Find("nob").GetComponent<UILabel>().text  = "+200";
			}

		}

		/// <summary>
		/// After a rewarded video finishes the reward display is recomputed, since FreeGold may
		/// have changed.
		/// </summary>
		public void VideoAdsPlayFinish(){
			this.RefreshVideoAdsState();
		}

		//统一变色
		//因为之前Process的动画没做好所以出此下策；如果可以重做　现在不变色的方法可以拿回来使用
		private void SetCareerProcess(int index){

			// Takes a 1-based step (1 to 10) and turns it 0-based: step 3 gives index 2, so
			// segments 0 and 1 are shown white, segment 2 is shown in careerActiveColor and
			// segments 3 to 9 are hidden.
			index--;

			for (int i = 0; i < careerProcess.Length; i++) {
				if(i <= index){
					careerProcess[i].gameObject.active = true;
					if(i == index){
						careerProcess[i].color = careerActiveColor;
					}else{
						careerProcess[i].color = Color.white;
					}
				}else{
					careerProcess[i].gameObject.active = false;
				}
			}
		}
		
		//按键ui回调    
		public override void HandleAction(NGUIClick uiEvent){

			// Dispatches on the clicked GameObject's name, so renaming a button in the scene
			// silently disables its case.
			switch(uiEvent.gameObject.name){
			
			case "VideoAdsModeF":

				if(UnityAdsHelper.IsUnityAdsReady())
					SingletonObject<UnityAdsHelper>.Instance.ShowUnityAds("Type_GoldOrCashMode");

				break;
			case "VideoAdsUnFMode":
				
				if (!SingletonObject<UnityAdsHelper>.Instance.isReady) { 
					UnityAdsHelper.ShowUnityAdsText();
				}
				
				break;
				
			case "mode1_mode1_career02":
				
				// Clicking the mode already selected returns early, so the tween is not replayed
				// and the panel is not rebuilt; Show resets raceMode to None, so the first click
				// after opening always passes.
				if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Career)
					return;
				
				// The mode is set and panels toggled before RefreshRacingData fills them, because
				// RefreshRacingData reads the panel children that OnSelectRacingMode has just
				// activated.
				GameDefine.RePlayTweenAnim(uiEvent.gameObject);
				this.OnSelectRacingMode(RacingMode.Career);
				
				//生涯
				this.RefreshRacingData(RacingMode.Career);
				break;
				
			case "mode1_mode1_daily_02":

				if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Daily)
					return;
				
				GameDefine.RePlayTweenAnim(uiEvent.gameObject);
				this.OnSelectRacingMode(RacingMode.Daily);
				// dailyreword
				this.RefreshRacingData(RacingMode.Daily);
				break;
				
			case "mode1_mode1_underground06":

				if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Underground)
					return;
				
				GameDefine.RePlayTweenAnim(uiEvent.gameObject);
				this.OnSelectRacingMode(RacingMode.Underground);
				
				// 地下赛车
				this.RefreshRacingData(RacingMode.Underground);
				break;
				
			case "mode1_mode1_ragular06":

				if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Regular)
					return;
				
				GameDefine.RePlayTweenAnim(uiEvent.gameObject);
				this.OnSelectRacingMode(RacingMode.Regular);
				// 业余赛车
				this.RefreshRacingData(RacingMode.Regular);
				break;
				
			case "mode2_mode2_ticket":
					//门票

				if(DataManager.Instance.dataCarInfo.carInfoNow.m_Damage > 90f){

					//修理弹窗
					Singleton<UIPrompt>.Instance.ShowDamageWarning(DataManager.Instance.dataCarInfo.carInfoNow.m_Damage,DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_name);

					return;
				}
						
				// Ticket price is looked up by the current vehicle's level in the underground
				// table.
				int ticket = DataManager.Instance.dataModeUnderground.m_ModeUndergroundAll[DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level].m_Ticket_Cash;
				// The first underground ticket is free. RefreshRacingData creates the key with
				// value 1 when it is absent, and this branch consumes it by writing 0, so the free
				// ticket is granted once.
				if(PlayerPrefs.GetInt("IsFirstUnderground") == 1)
				{
					PlayerPrefs.SetInt("IsFirstUnderground",0);
					ticket = 0;
					Singleton<FlurryLogger>.Instance.Underground_Ticket(DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID,DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_ID);
					
				}
				
				// costCash reports whether the cash was taken; only on success is the ticket
				// stored and the underground page opened.
				if(DataManager.Instance.dataPlayerInfo.costCash(ticket))
				{
						// Marking the ticket as held makes RefreshRacingData show the race
						// controls instead of the ticket panel on the next refresh.
						DataManager.Instance.dataPlayerInfo.m_Player_underTicket = 1;
						DataManager.Instance.dataPlayerInfo.refreshUndergroundTicket();	
						SingletonObject<UIManager>.Instance.OpenPage(UIPage.UnderGroundPage);
						Singleton<FlurryLogger>.Instance.Cash_Consume("UndergroundTicket",ticket);

						// The free ticket was logged above.
						if(ticket > 0)
							Singleton<FlurryLogger>.Instance.Underground_Ticket(DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID,DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_ID);

					}
					else
					{
						// Not enough cash: the shop opens and the pending reason is recorded so
						// the ticket purchase can be resumed afterwards.
						Singleton<UIShop>.Instance.Show(1);//first
						
						//需求：如果有门票没钱就回到mode2_adremypanel_underground 界面 重新购票
						DataManager.Instance.SetCashPurchaseStateInWait(PurchaseCashReason.UndergroundTicket);
					}
					break;
				
				
			case "mode2_mode2_race":
				//练习小红房子
				//退出小红房子的时候，回到叫做mode2_career的ui表面


				if (SingletonObject<GameManager>.Instance.raceMode != RacingMode.Daily &&
					DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select).m_Damage_time > 0) {

					// Daily races skip this check; in other modes a selected car with a positive
					// m_Damage_time gets the maintenance tip instead of a race.
					Singleton<UIPrompt>.Instance.ShowMaintainTip();

					return;
				}

				// Underground races start from the underground page; every other mode goes through
				// OnStartGame and its own damage check.
				if (SingletonObject<GameManager>.Instance.raceMode == RacingMode.Underground) {
					
					SingletonObject<UIManager>.Instance.OpenPage(UIPage.UnderGroundPage);
				} else {
					
					this.OnStartGame();
				}
				break;
				
				
			case "mode2_easy_button":
				//难度
				racingDiff = RacingDifficulty.Easy;
				// Each difficulty button sets the local enum and GameManager's numeric degree
				// together, then rebuilds the panel as regular mode.
				SingletonObject<GameManager>.Instance.m_reqularDegree = 1;
				RefreshRacingData(RacingMode.Regular);
				break;
				
			case "mode2_normal_button":
				
				racingDiff = RacingDifficulty.Normal;
				SingletonObject<GameManager>.Instance.m_reqularDegree = 2;
				RefreshRacingData(RacingMode.Regular);
				break;
				
			case "mode2_hard_button":
				
				SingletonObject<GameManager>.Instance.m_reqularDegree = 3;
				racingDiff = RacingDifficulty.Hard;
				RefreshRacingData(RacingMode.Regular);
				break;
				
			case "mode1_mode1_repairman01":
				
				// Opens the assistant panel from the repairman button, which Show only enables
				// during the assistant guide.
				SingletonObject <UIManager>.Instance. ShowAssistantPanel();
				break;
				
			default:
				break;
			}

		}

		public void OnMatchePlayersAndConnectStateTest(){

			// Shows the mask and starts matching; the result arrives through MatcherPlayerSuccess
			// or ConnectNetError, each of which hides the mask.
			this.mask.SetActiveRecursively(true);
			SingletonObject<ServerManager>.Instance.ConnectToMatchPlayer();
		}

		public void MatcherPlayerSuccess(){

			this.mask.SetActiveRecursively(false);
		}

		
		/// <summary>
		/// Stores the mode in GameManager, makes the second panel and the shared detail panel
		/// visible and shows only the chosen mode's panel and selection marker.
		/// </summary>
		private void OnSelectRacingMode(RacingMode mode)
		{
			SingletonObject<GameManager>.Instance.raceMode = mode;
			
			
			// The second panel is hidden by Show, so the first selection after opening turns it on
			// here.
			if(!uiPanel.transform.Find("mode2panel").active){
				uiPanel.transform.Find("mode2panel").active = true;
			}
			
			GameDefine.RePlayTweenAnim(uiPanel.transform.Find("mode2panel").gameObject);
			
			//确保modePanel上开始，退出面板不会消失
			if(!m_mode_pmode[4].active){
				// SetActiveRecursively(true) would also reactivate every child, so it runs only
				// when the shared panel is inactive; otherwise the child states left by the last
				// refresh are kept.
				m_mode_pmode[4].SetActiveRecursively(true);
			}
			
			
			if(needNetTip.active)
				needNetTip.active = false;
			
			// Stays -1 for any mode outside the four cases, and then the loop below hides all four
			// panels and markers.
			int index = -1;
			switch (mode)
			{
			case RacingMode.Career:
				index = 0;
				Singleton<FlurryLogger>.Instance.Mode_Pressed("Career");
				break;
			case RacingMode.Daily:
				index = 1;
				Singleton<FlurryLogger>.Instance.Mode_Pressed("Daily");
				break;
			case RacingMode.Underground:
				index = 2;
				Singleton<FlurryLogger>.Instance.Mode_Pressed("Underground");
				// Only underground starts player matching, which also brings up the wait mask.
				this.OnMatchePlayersAndConnectStateTest();
				break;
			case RacingMode.Regular:
				index = 3;
				Singleton<FlurryLogger>.Instance.Mode_Pressed("Regular");
				break;
			default:
				break;
				
			}
			
			// Loops over the four mode slots only; slot 4, the shared panel, is handled above.
			for(int i = 0; i< 4; i++)
			{
				if(i != index)
				{
					if(m_mode_pmode[i].active){
						m_mode_pmode[i].SetActiveRecursively(false);
					}
					
					if(_modeSelectTag[i].active){
						_modeSelectTag[i].SetActiveRecursively(false);
					}
				}
				else
				{
					if(!m_mode_pmode[i].active){
						m_mode_pmode[i].SetActiveRecursively(true);
					}
					
					if(!_modeSelectTag[i].active){
						_modeSelectTag[i].SetActiveRecursively(true);
					}
					
				}
			}
			
			
		}
		
		private void RefreshRacingData(RacingMode mode)
		{

			// Underground without a ticket shows the ticket panel (without its background) in
			// place of the race controls; with a ticket, or in any other mode, the race controls
			// are shown.
			if(mode == RacingMode.Underground)
			{
				if(DataManager.Instance.dataPlayerInfo.m_Player_underTicket == 0){
		
					m_mode_pmode[4].transform.Find("mode2_ticket_share").gameObject.SetActiveRecursively(true);//car和ticket相对modepanel的路径在同一个层级上
					m_mode_pmode[4].transform.Find("mode2_ticket_share/BG").gameObject.SetActiveRecursively(false);
					m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.SetActiveRecursively(false);
					//门票价格计算
					if(!PlayerPrefs.HasKey("IsFirstUnderground"))
					{
						// First visit creates the key with 1 and shows "Free"; the ticket click
						// consumes it. While the key is 1 the label keeps the "Free" text already
						// written.
						PlayerPrefs.SetInt("IsFirstUnderground",1);
						m_mode_pmode[4].transform.Find("mode2_ticket_share/mode2_ticketnumber").GetComponent<UILabel>().text = "Free";
						
					}
					else if(PlayerPrefs.GetInt("IsFirstUnderground") == 0)
					{
							// Once the free ticket is used (key 0), the label shows the
							// vehicle-level ticket price.
							m_mode_pmode[4].transform.Find("mode2_ticket_share/mode2_ticketnumber").GetComponent<UILabel>().text = DataManager.Instance.dataModeUnderground.m_ModeUndergroundAll[DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level].m_Ticket_Cash.ToString();
					}

				}else{
					m_mode_pmode[4].transform.Find("mode2_ticket_share").gameObject.SetActiveRecursively(false);//car和ticket相对modepanel的路径在同一个层级上
					m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.SetActiveRecursively(true);
				}
			}
			else
			{
				m_mode_pmode[4].transform.Find("mode2_ticket_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.SetActiveRecursively(true);
				
				
			}
			
			
			// Defaults to 400, which underground keeps; the career, daily and regular branches
			// replace it with table lengths.
			int distance = 400;//distance
			
			// The car's score is compared below with a base score derived from the event time to
			// choose the difficulty marker.
			int scoreNow = DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(DataManager.Instance.dataPlayerInfo.m_Car_ID);
			
			// Must follow the recursive activation of mode2_race_share above, which also turns
			// this child label on.
			carLevelNeed.gameObject.active = false;
			
			float time = 0f;
			switch (mode)
			{
			case RacingMode.Career:
			{
				DataModeCareerOne item = DataManager.Instance.dataModeCareer.m_ModeCareerNow;
				
				// Career values come from the player's current career event.
				distance = item.m_Mode_length;//这个数值也就是比赛距离
				
				careerPic.spriteName = item.m_Character_ID;
				time = item.m_Time;//生涯的时间策划取平均值，不算长度
				
				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>().text = item.m_Prize.ToString();
				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";
				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;

				//生涯的level title
				_titleRace.GetComponent<UILabel>().text = "Class "+item.m_Mode_level;

				// Maps the event ID to a step within its group of ten: ID 23 gives step 3, ID 30
				// gives 0, which becomes step 10.
				int step = item.m_Mode_ID%10;
				if(step == 0)
					step = 10;
				
				this.SetCareerProcess(step);
				
				m_mode_pmode[0].transform.Find("mode2_vehicleName").GetComponent<UILabel>().text = DataManager.Instance.dataCharacter.characterDic[item.m_Character_ID].m_Name;
				m_mode_pmode[0].transform.Find("mode2_ProcessNum").GetComponent<UILabel>().text = step + "/10";
				
				// Set when the current vehicle's level is below the event's class; it then
				// replaces the race controls with the "Need High Level Car" label.
				bool isNeedHighLevel = false;
				
				string message = string.Empty;
				
				string vehicleLevel = DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level;
				
				string careerLevel = item.m_Mode_level;
				
				switch (careerLevel)
				{
				case "D":
				case "C":
				case "B":
				case "A":
					
					// Letter classes compare by character code: vehicle "D" against class "B"
					// gives 'D' > 'B', so a higher car is needed, while vehicle "A" passes; "L"
					// and "S" vehicles always pass here.
					if(vehicleLevel.ToCharArray()[0] > careerLevel.ToCharArray()[0] && vehicleLevel != "L" && vehicleLevel != "S")
					{
						isNeedHighLevel = true;
					}
					
					break;
					
				case "S":
					
					// Class "S" accepts only "L" or "S" vehicles, and class "L" below accepts only
					// "L".
					if(vehicleLevel != "L" && vehicleLevel != "S"){
						isNeedHighLevel = true;
					}
					
					break;
					
				case "L":
					
					if(vehicleLevel != "L"){
						isNeedHighLevel = true;
					}
					
					break;
				default:
					break;
				}
				
				
				if(isNeedHighLevel)
				{
					
					// These hidden race children are switched back on the next time
					// mode2_race_share is activated recursively at the start of a refresh.
					m_mode_pmode[4].transform.Find("mode2_race_share/mode2_mode2_race").gameObject.active = false;
					m_mode_pmode[4].transform.Find("mode2_race_share/mode2_raceicon_share").gameObject.active = false;
					//Need High Level Car
					carLevelNeed.gameObject.active = true;

					carLevelNeed.text = "Need High Level Car";
					m_mode_pmode[4].transform.Find("mode2_race_share/mode2_race_share_N").gameObject.active = false;

				}
				else
				{
					// The else branch only sets the label text; visibility was already restored by
					// the recursive activation at the top of the method.
					m_mode_pmode[4].transform.Find("mode2_race_share/mode2_race_share_N").GetComponent<UILabel>().text = "Race";
				}
				
				break;
			}
				
			case RacingMode.Daily:
			{
				DataModeDailyRewardOne item = DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardNow;
				
				distance = DataManager.Instance.dataModeDaily.m_ModeDailyNow.m_Mode_Length;//这个数值也就是比赛距离
				
				// Daily prize shows as cash when the reward type is "Cash" and as gold for any
				// other type.
				if(item.m_Reward_type == "Cash")
				{
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>()
					.text = DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardNow.m_Count.ToString();
					
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";
					
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;

				}
				else
				{
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>()
					.text = DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardNow.m_Count.ToString();
					//gold
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Gold:";

					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = false;
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = true;
				}
				
				_titleRace.GetComponent<UILabel>().text = "Race";
				
				// The daily panel's car picture uses the daily event's vehicle ID as its sprite
				// name.
				m_mode_pmode[1].transform.Find("mode2_carPhotos").GetComponent<UISprite>().spriteName = DataManager.Instance.dataModeDaily.m_ModeDailyNow.m_Vehicle_ID;
				
				break;
			}
			case RacingMode.Underground:
			{

				//时间固定设置 400m
				distance = 400;//这个数值也就是比赛距离
				
				int cashTotal = 0;
				
				// The underground prize is the sum of getCash over six entries (indices 0 to 5)
				// for the current vehicle level.
				for(int i = 0;i < 6;i++)
				{
					cashTotal = cashTotal + DataManager.Instance.dataModeUnderground.getCash(DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level,i);
				}
				
				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>().text = cashTotal.ToString();

				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";

				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
				m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;

				_titleRace.GetComponent<UILabel>().text = "Race";
				break;
			}
				
			case RacingMode.Regular:
				
				_titleRace.GetComponent<UILabel>().text = "Race";
				
				// Exactly one difficulty block applies; each sets length, time and prize from that
				// difficulty's table row and lights only its own pitch-on marker.
				if(racingDiff == RacingDifficulty.Easy)
				{
					
					distance = DataManager.Instance.dataModeRegular.m_ModeRegularEasy.m_Mode_length;
					
					time = DataManager.Instance.dataModeRegular.m_ModeRegularEasy.m_Time_Easy;
					
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>().text = DataManager.Instance.dataModeRegular.m_ModeRegularEasy.m_Prize_Easy.ToString();

					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;

					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_easy").Find("mode2_easy_pitchon").active = true;
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_normal").Find("mode2_normal_pitchon").active = false;
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_hard").Find("mode2_hard_pitchon").active = false;
					
				}
				
				if(racingDiff == RacingDifficulty.Normal)
				{
					
					distance = DataManager.Instance.dataModeRegular.m_ModeRegularNormal.m_Mode_length;
					
					time = DataManager.Instance.dataModeRegular.m_ModeRegularNormal.m_Time_normal;
					
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>().text = DataManager.Instance.dataModeRegular.m_ModeRegularNormal.m_Prize_Normal.ToString();

					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;
					
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_easy").Find("mode2_easy_pitchon").active = false;
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_normal").Find("mode2_normal_pitchon").active = true;
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_hard").Find("mode2_hard_pitchon").active = false;
					
				}
				
				if(racingDiff == RacingDifficulty.Hard)
				{
					distance = DataManager.Instance.dataModeRegular.m_ModeRegularHard.m_Mode_length;
					
					time = DataManager.Instance.dataModeRegular.m_ModeRegularHard.m_Time_Hard;
					
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>().text = DataManager.Instance.dataModeRegular.m_ModeRegularHard.m_Prize_Hard.ToString();

					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
					m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;
					
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_easy").Find("mode2_easy_pitchon").active = false;
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_normal").Find("mode2_normal_pitchon").active = false;
					m_mode_pmode[3].transform.Find("mode2_regularENH").Find("mode2_regular_hard").Find("mode2_hard_pitchon").active = true;
					
				}
				// Progress bars depend on racingDiff, so they are redrawn after the difficulty is
				// applied.
				RefreshRegularProcessData();
				
				break;
				
			default:
				break;
			}
			
			//基础值
			float basescore = 0f;
			
			
			//TIM
			if(time < 15.95f)
			{
				// Base score falls as time rises towards 15.95: time 10 gives 22 × 5.95² + 200 =
				// 978.855. Daily and underground leave time at 0, giving 5796.855; at 15.95 or
				// more it is fixed at 177.2.
				basescore = 22f * Mathf.Pow(time - 15.95f,2f) + 200f;
			}
			if(time >= 15.95f)
			{
				basescore = 177.2f;
			}
			
			// scoreNow is an int but basescore is a float, so this is float division: scoreNow
			// 1200 against 978.855 gives about 1.226.
			float per = scoreNow / basescore;

			
			// Above 1.2 the easy marker shows, above 0.98 up to 1.2 normal, otherwise hard; the
			// 1.226 example shows easy.
			if(per > 1.2f){
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_easy_share").gameObject.SetActiveRecursively(true);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_normal_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_hard_share").gameObject.SetActiveRecursively(false);
			}else if(per <= 1.2f && per > 0.98f)
			{
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_easy_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_normal_share").gameObject.SetActiveRecursively(true);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_hard_share").gameObject.SetActiveRecursively(false);
			}else
			{
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_easy_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_normal_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_hard_share").gameObject.SetActiveRecursively(true);
			}
			
			//单销做特殊处理,无论是什么样的车辆都默认等待
			if(mode == RacingMode.Underground){
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_easy_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_normal_share").gameObject.SetActiveRecursively(true);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_hard_share").gameObject.SetActiveRecursively(false);
			}
			
			
			// 400 selects the quarter distance marker; any other length shows the half marker and
			// the second distance bar.
			if(distance == 400) //地下赛车 400m 不需要再进去设置
			{
				m_mode_pmode[4].transform.Find("mode2_distance").Find("mode2_ahalf").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_distance").Find("mode2_quarter").gameObject.SetActiveRecursively(true);
				m_mode_pmode[4].transform.Find("mode2_distance").Find("mode2_distance_progressbar2").gameObject.SetActiveRecursively(false);
			}
			else
			{
				
				m_mode_pmode[4].transform.Find("mode2_distance").Find("mode2_ahalf").gameObject.SetActiveRecursively(true);
				m_mode_pmode[4].transform.Find("mode2_distance").Find("mode2_quarter").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_distance").Find("mode2_distance_progressbar2").gameObject.SetActiveRecursively(true);
				
			}
			// Daily, like underground above, always shows the normal marker, overriding the
			// score-based choice.
			if(mode == RacingMode.Daily)
			{
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_easy_share").gameObject.SetActiveRecursively(false);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_normal_share").gameObject.SetActiveRecursively(true);
				m_mode_pmode[4].transform.Find("mode2_ENH_share").Find("mode2_hard_share").gameObject.SetActiveRecursively(false);
			}
			
		}
		
		private void RefreshRegularProcessData(){
			
			// Stays 0 if racingDiff matches none of the three branches, which hides every bar.
			int completed = 0;
			
			if(racingDiff == RacingDifficulty.Easy)
			{
				completed = DataManager.Instance.dataPlayerInfo.m_Player_easy;
			}
			if(racingDiff == RacingDifficulty.Normal)
			{
				completed = DataManager.Instance.dataPlayerInfo.m_Player_normal;
			}
			if(racingDiff == RacingDifficulty.Hard)
			{
				completed = DataManager.Instance.dataPlayerInfo.m_Player_hard;
			}
			
			// Shows the first completed bars out of five: completed 2 shows bars 0 and 1; 5 or
			// more shows all five.
			for(int i= 0; i < 5; i ++)
			{
				if(i < completed)
				{
					_regularProcess[i].active = true;
				}
				else
				{
					_regularProcess[i].active = false;
				}
			}
		}

		public override void Hide ()
		{

			// Reverses what Show sets up: the feature view, the updateUI subscription and any open
			// mode guide.
			GalbevoPlatform.HideFeatureview();

			// Show adds this handler and Hide removes it, so each Show is expected to be balanced
			// by a Hide to keep a single subscription.
			SingletonObject<UIManager>.Instance.onUiUpdate -= updateUI;
			Singleton<UICourse>.Instance.ShowRegularModeGuid(false);
			Singleton<UICourse>.Instance.ShowDailyModeGuid(false);
			Singleton<UICourse>.Instance.ShowUndergroundModeGuid(false);

			base.Hide ();
		}

		public override void Show()
		{
			UnityEngine.Debug.Log ("+++  UIMode Show ");

			// Base Show runs before the widgets are reset, so the resets below act on the shown
			// panel.
			base.Show();

			this.InitVideoState();

			this.mask.SetActiveRecursively(false);

			GalbevoPlatform.ShowFeatureviewRect(GalbevoPlatform.LAND_BOTTOM);

			// Resetting to None makes every mode button pass the early return in HandleAction and
			// hides any earlier selection.
			SingletonObject<GameManager>.Instance.raceMode = RacingMode.None;
			
			uiPanel.transform.Find("mode1panel").gameObject.active = true;
			// Only the first panel is visible on entry; the second appears when a mode is
			// selected.
			uiPanel.transform.Find("mode2panel").gameObject.SetActiveRecursively(false);
			
			//统一设置所有的三角符号都是false
			for(int i =0;i <_modeSelectTag.Length;i ++)
			{
				_modeSelectTag[i].SetActiveRecursively(false);
			}

			// This uses the same ID-to-step mapping as the career branch in RefreshRacingData: ID
			// % 10, with 0 meaning 10.
			int index = DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID%10;
			
			if(index == 0)
				index = 10;

			this.SetCareerProcess(index);

			// Subscribes the daily countdown refresh; isCaUpdate below enables it until a race
			// starts.
			SingletonObject<UIManager>.Instance.onUiUpdate += updateUI;
			
			isCaUpdate = true;

			SingletonObject<UIManager>.Instance.ShowTopBackBtn();


			// After the main course, the assistant guide may appear, then the mode guides or
			// auto-selection run through RefreshModeGuid.
			if(DataManager.Instance.dataPlayerInfo.m_IsFinishCourse){

				if(!SingletonObject<LocalDataManager>.Instance.IsFinishAssistGuid){
					
					// The assistant and repairman button appear only when the current car's damage
					// is 50 or more.
					if(DataManager.Instance.dataCarInfo.carInfoNow.m_Damage >= 50f){
						Singleton<UICourse>.Instance.ShowAssistant();
						uiPanel.transform.Find("mode1panel/mode1_mode1_repairman01").gameObject.SetActiveRecursively(true);
					}else{
						uiPanel.transform.Find("mode1panel/mode1_mode1_repairman01").gameObject.SetActiveRecursively(false);
					}
				}

				RefreshModeGuid();
			}else{

				// Before the course is finished only the career button stays available; regular,
				// daily, underground and repairman are hidden.
				uiPanel.transform.Find("mode1panel/mode1_mode1_ragular").gameObject.SetActiveRecursively(false);
				uiPanel.transform.Find("mode1panel/mode1_mode1_daily").gameObject.SetActiveRecursively(false);
				uiPanel.transform.Find("mode1panel/mode1_mode1_underground").gameObject.SetActiveRecursively(false);

				uiPanel.transform.Find("mode1panel/mode1_mode1_repairman01").gameObject.SetActiveRecursively(false);
				// Course step 14 (race) leads on to 15 (career) here.
				if(DataManager.Instance.dataPlayerInfo.m_CourseIndex == 14)
					Singleton<UICourse>.Instance.ShowNextCourse();
			}
		}

		public void RefreshModeGuid(){

			// Until the underground guide value reaches 3, the buttons and preselection follow the
			// guide values; after that AutoSelectMode picks the mode.
			if(SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid < 3){
				
				// Each button is enabled when its guide value is above 1, that is 2 or higher.
				uiPanel.transform.Find("mode1panel/mode1_mode1_ragular").gameObject.SetActiveRecursively(SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid > 1);
				
				uiPanel.transform.Find("mode1panel/mode1_mode1_daily").gameObject.SetActiveRecursively(SingletonObject<LocalDataManager>.Instance.IsFinishDailyModeGuid > 1);
				
				uiPanel.transform.Find("mode1panel/mode1_mode1_underground").gameObject.SetActiveRecursively(SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid > 1);

				// The three selection blocks exclude each other: regular below 3, then regular at
				// 3 with daily below 3, then both at 3 with underground below 3, so at most one
				// runs.
				if(SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid < 3){
					this.OnSelectRacingMode(RacingMode.Regular);
					this.racingDiff = RacingDifficulty.Easy;
					
					SingletonObject<GameManager>.Instance.m_reqularDegree = 1;
					
					this.RefreshRacingData(RacingMode.Regular);
					// The regular guide overlay appears only at value 2, although the regular mode
					// is preselected for any value below 3.
					Singleton<UICourse>.Instance.ShowRegularModeGuid(SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid == 2);

				}
				
				// With regular done, the daily mode is preselected and its guide shown.
				if(SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid == 3 &&
				   SingletonObject<LocalDataManager>.Instance.IsFinishDailyModeGuid < 3){
					
					this.OnSelectRacingMode(RacingMode.Daily);
					this.RefreshRacingData(RacingMode.Daily);
					Singleton<UICourse>.Instance.ShowDailyModeGuid(true);
				}
				
				if(SingletonObject<LocalDataManager>.Instance.IsFinishRegularModeGuid == 3 &&
				   SingletonObject<LocalDataManager>.Instance.IsFinishDailyModeGuid == 3 &&
				   SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid < 3){
					
					this.OnSelectRacingMode(RacingMode.Underground);
					this.RefreshRacingData(RacingMode.Underground);
					Singleton<UICourse>.Instance.ShowUndergroundModeGuid(true);
				}

			}else{
				this.AutoSelectMode();
			}
		}

		private void AutoSelectMode(){

			// Uses the current career event's time and the same base-score formula as
			// RefreshRacingData: time 12 gives 22 × 3.95² + 200 = 543.255.
			float time = DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Time;
			
			float basescore = 0f;
			
			
			//TIM
			if(time < 15.95f)
			{
				basescore = 22f * Mathf.Pow(time - 15.95f,2f) + 200f;
			}
			if(time >= 15.95f)
			{
				basescore = 177.2f;
			}
			
			int scoreNow = DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(DataManager.Instance.dataPlayerInfo.m_Car_ID);
			
			// Example: scoreNow 600 against 543.255 gives about 1.104, inside the normal band, so
			// career is chosen unless daily is available.
			float per = scoreNow / basescore;
			
			bool isNeedCareer = false;
			
			
			// Both bands above 0.98 pick career here. The same thresholds as RefreshRacingData are
			// used, so the preselected mode matches the difficulty marker the player sees.
			if(per > 1.2f){
				isNeedCareer = true;
			}else if(per <= 1.2f && per > 0.98f)
			{
				isNeedCareer = true;
			}
			
			// A zero daily cooldown (the state RefreshDailyCdTime sets when the countdown ends)
			// takes priority and selects daily.
			if(DataManager.Instance.dataPlayerInfo.m_Daily_Mode_TargetCDTime == 0)
			{

				this.OnSelectRacingMode(RacingMode.Daily);
				this.RefreshRacingData(RacingMode.Daily);
			}
			else if(isNeedCareer)
			{
				this.OnSelectRacingMode(RacingMode.Career);
				this.RefreshRacingData(RacingMode.Career);
			}else{
				// When neither daily nor career fits, regular is chosen at normal difficulty, with
				// racingDiff and the degree set before the refresh.
				this.OnSelectRacingMode(RacingMode.Regular);
				this.racingDiff = RacingDifficulty.Normal;
				
				SingletonObject<GameManager>.Instance.m_reqularDegree = 2;
				
				this.RefreshRacingData(RacingMode.Regular);
			}
		}

		/// <summary>
		/// Shows the daily button on the first panel.
		/// </summary>
		public void ShowDailyMode()
		{
			uiPanel.transform.Find("mode1panel/mode1_mode1_daily").gameObject.SetActiveRecursively(true);
		}
		
		public void OnStartGame()
		{
			
			// Cars with damage above 90 get the damage warning instead of a race, except in daily
			// mode.
			if (SingletonObject<GameManager>.Instance.raceMode !=  RacingMode.Daily
				&& DataManager.Instance.dataCarInfo.carInfoNow.m_Damage> 90f)
			{
				Singleton<UIPrompt>.Instance.ShowDamageWarning(DataManager.Instance.dataCarInfo.carInfoNow.m_Damage,DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_name);
				return;
			}
			
			
			Singleton<UITop>.Instance.Hide();

			GalbevoPlatform.HideFeatureview();




			// The racing scene starts only after the top bar and feature view are hidden.
			SingletonObject<GameManager>.Instance.InitRacingScene();
			
			// Stops the daily countdown refresh for the rest of this showing; the next Show
			// enables it again.
			this.isCaUpdate = false;
			
			SingletonObject<AudioManager>.Instance.PlayFX_UI_startrace();

		}
		
		/// <summary>
		/// Runs on each UI update while daily is selected; it returns at once when active is false.
		/// </summary>
		private void RefreshDailyCdTime()
		{
			
			if(!active){
				return;
			}
			
			if(DataManager.Instance.dataPlayerInfo.m_Daily_Mode_TargetCDTime !=  0)
			{
				
				
				// Remaining time is the stored target minus the current time from
				// LocalDataManager.UTCTime, in the same tick units.
				long ticksLeft = DataManager.Instance.dataPlayerInfo.m_Daily_Mode_TargetCDTime - SingletonObject<LocalDataManager>.Instance.UTCTime;
				if(ticksLeft <= 0)
				{
					// Once the target passes, the cooldown is cleared, so the next call takes the
					// else branch and restores the race controls.
					DataManager.Instance.dataPlayerInfo.UpdateDailyTargetCDTime(0);
				}
				else
				{
					// Ticks are divided by 10,000,000 to get seconds: 37,230 seconds gives hour
					// 10, minute 620 % 60 = 20 and sec 30.
					long secondsLeft = ticksLeft/10000000;
					int hour = (int) secondsLeft / 3600;
					int minute = (int)(secondsLeft / 60)%60;
					int sec=(int)secondsLeft % 60;
					// While counting down, the race controls stay hidden and only the time text is
					// updated.
					m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.SetActiveRecursively(false);
					m_mode_pmode[1].transform.Find("timeLabel").GetComponent<UILabel>().text = GameDefine.getTimeHMS(hour,minute,sec);
				}
				
			}
			else
			{
				// Cooldown over: the time label is hidden.
				if(m_mode_pmode[1].transform.Find("timeLabel").gameObject.active)
				{
					m_mode_pmode[1].transform.Find("timeLabel").gameObject.active = false;
				}
				
				
				// Runs only on the first call after the countdown, when the race controls are
				// still hidden, so prize and title are redrawn once.
				if(!m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.active)
				{
					m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.SetActiveRecursively(true);
					
					DataModeDailyRewardOne item = DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardNow;  //赏金赛
					
					if(item.m_Reward_type == "Cash")
					{
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>()
						.text = DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardNow.m_Count.ToString();
						
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Prize:";
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = true;
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = false;
					}
					else
					{
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_number").GetComponent<UILabel>()
						.text = DataManager.Instance.dataModeDailyReward.m_ModeDailyRewardNow.m_Count.ToString();
						//gold
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_text").GetComponent<UILabel>().text = "Gold:";
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_cash").gameObject.active = false;
						m_mode_pmode[4].transform.Find("mode2_prize_share").Find("mode2_prize_gold").gameObject.active = true;
					}
					
					_titleRace.GetComponent<UILabel>().text = "Race";
					
				}
				
			}
		}

		/// <summary>
		/// Matching failed: the mask is dropped and both race and ticket controls are hidden,
		/// leaving the "need network" tip as the only action area.
		/// </summary>
		public void ConnectNetError(){
			this.needNetTip.active = true;
			this.mask.SetActiveRecursively(false);

			this.m_mode_pmode[4].transform.Find("mode2_race_share").gameObject.SetActiveRecursively(false);//"Need Network Connection"
			this.m_mode_pmode[4].transform.Find("mode2_ticket_share").gameObject.SetActiveRecursively(false);
		}

		/// <summary>
		/// Handler for UIManager.onUiUpdate; it only drives the daily countdown, and only while
		/// daily is selected and isCaUpdate is true.
		/// </summary>
		public void updateUI(){
			
			if(SingletonObject<GameManager>.Instance.raceMode == RacingMode.Daily && this.isCaUpdate){
				this.RefreshDailyCdTime();
			}
		}
	}
}
