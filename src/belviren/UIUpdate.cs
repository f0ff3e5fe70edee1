/*
 * Runs the car-part upgrade screen for five parts. Each part has a level and an install start time
 * in DataManager's current car info. Show reads each part's maximum level, draws the level pips
 * and subscribes updateUI to the UI manager's update event, so refreshTimeAll counts down the one
 * running install until Hide unsubscribes it. HandleAction selects parts and presses buttons, and
 * InitButtonState decides whether the shared button shows Upgrade (cash, starts a timer), Finish
 * Now (gold, ends the timer) or neither. The button's label text is read back as state by buttonU
 * and buttonF.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
namespace belviren
{
	public class UIUpdate : UIBase<UIUpdate>
	{
		/// <summary>
		/// Part panels, indexed by part number minus one: tire, gearbox, nitro, engine and turbo
		/// are parts 1 to 5 here.
		/// </summary>
		GameObject[] panels = new GameObject[5];
		GameObject panel1;
		GameObject panel2;
		GameObject panel3;
		GameObject panel4;
		GameObject panel5;
		GameObject panel6;
		GameObject button;
		
		GameObject button_f;
		GameObject button_u;
		
		GameObject m_isBuy;
		int m_iselectPart = 0;
		bool[] m_isSelect;
		int selectLevel;
		int needCash = 0;
		int needGold = 0;
		/// <summary>
		/// Maximum level per part, filled by Show and indexed 1 to 5, so slot 0 is not set.
		/// </summary>
		int[] partNumMax = new int[6];
		GameObject maxLabel;

		GameObject videoAds;
		
		/// <summary>
		/// Index 1 to 5 of the part whose install timer is running, or 0 when none is running. It
		/// is set by InitButtonState.
		/// </summary>
		int needFinishPart;
		/// <summary>
		/// Seconds left on the running install, as last computed by refreshTimeAll. It is the input
		/// to the Finish Now gold price.
		/// </summary>
		long needSecond;
		
		static Dictionary<string,int> gp;

		//******-singleton-******
		public static UIUpdate Instance = new UIUpdate();
		//******-stateInterface-******
		public override void Init (GameObject root)
		{
			// Keeps the root, looks up the child objects once, and then hides the whole panel
			// until Show is called.
			uiPanel = root;
			
			maxLabel = uiPanel.transform.Find("Update_update_max/Update_update_max_t").gameObject;

			panels[0] =	uiPanel.transform.Find("Update_update_tire").gameObject;
			panels[1] =	uiPanel.transform.Find("Update_update_gearbox").gameObject;
			panels[2] =	uiPanel.transform.Find("Update_update_nitro").gameObject;
			panels[3] =	uiPanel.transform.Find("Update_update_engine").gameObject;
			panels[4] =	uiPanel.transform.Find("Update_update_turbo").gameObject;
			
			button =	uiPanel.transform.Find("Update_UF").gameObject;
			button_f =	button.transform.Find("Update_finishnow").gameObject;
			button_u =	button.transform.Find("Update_upgrade").gameObject;
			
			videoAds = uiPanel.transform.Find("VideoAD").gameObject;

			uiPanel.SetActiveRecursively (false);
			needCash = 0;
			needGold = 0;
		}

		public void VideoAdsReady()
		{
			// This ad-readiness callback does nothing unless both the screen and the video group
			// are visible. refreshTimeAll decides whether the group is visible.
			if( !uiPanel.active )
				return ;
			if( !videoAds.active )
				return ;
			
			// Both video buttons follow the helper's ready flag, so they appear together or are
			// hidden together.
			videoAds.transform.Find("VideoAdsUpdateF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
			videoAds.transform.Find("VideoF").gameObject.active = SingletonObject<UnityAdsHelper>.Instance.isReady;
		}

		public void VideoAdsError()
		{
			if( !uiPanel.active )
				return ;
			videoAds.transform.Find("VideoAdsUpdateF").gameObject.active = false;
			videoAds.transform.Find("VideoF").gameObject.active = false;
		}

		void InitVideoState()
		{
			if( !SingletonObject<UnityAdsHelper>.Instance.isReady )
			{
				videoAds.transform.Find("VideoAdsUpdateF").gameObject.active = true;
				videoAds.transform.Find("VideoF").gameObject.active = true;
			}
		}

		public void VideoAdsPlayFinish()
		{
			if( !uiPanel.active )
				return ;
			// Each finished video shortens the running install, up to three videos counted by
			// UpgradeSpeedCount. When the count reaches 3, the video group is hidden for good.
			if( SingletonObject<LocalDataManager>.Instance.UpgradeSpeedCount < 3 )
			{
				SingletonObject<LocalDataManager>.Instance.UpgradeSpeedCount+=1;
				if( SingletonObject<LocalDataManager>.Instance.UpgradeSpeedCount >= 3 )
					videoAds.SetActiveRecursively(false);
				if(needFinishPart != 0)
				{
					long curTime = SingletonObject<LocalDataManager>.Instance.UTCTime;
					long partTime = DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[needFinishPart];
					onePart p = DataManager.Instance.partManager.getOnePart(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_Vehicle_level,GameDefine.partName[needFinishPart],DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart]+1);
					// m_Instal_time is in seconds and times are in DateTime ticks, with 10^7 ticks
					// per second, so 600*10^7 is ten minutes. Example: a 1800 s install started at
					// T, with the video finishing at T+300 s: the check is T+300 < T+1200, so the
					// start moves back to T-600 s and 900 s remain. If ten minutes or less remain,
					// the upgrade finishes at once.
					if( curTime < p.m_Instal_time*10000*1000L + partTime - 600*10000*1000L )
					{
						// Moving the start time earlier, rather than storing a remaining time,
						// keeps refreshTimeAll's elapsed-time test the only source of truth.
						DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[needFinishPart] -= 600*10000*1000L;
						DataManager.Instance.dataCarInfo.refreshPartTime(needFinishPart);
					}
					else
					{
						// Completes the upgrade in the same order as refreshTimeAll's expiry
						// branch: raise the level, clear the timer, recolour the pip, refresh
						// stats, log, then rebuild the button.
						DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart] ++;
						DataManager.Instance.dataCarInfo.refreshPartNow(needFinishPart);
						DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[needFinishPart] = 0;
						DataManager.Instance.dataCarInfo.refreshPartTime(needFinishPart);
						setLevelShow(needFinishPart, DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart],2);
						UICarProperties.Instance.RefreshAll_update();
						Singleton<FlurryLogger>.Instance.Vehicle_Upgrade(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, GameDefine.partName[needFinishPart]);
						
						InitButtonState();
						SingletonObject<CarFlash>.Instance.PlayUpdateFlash();
						
						if( DataManager.Instance.dataPlayerInfo.m_IsFinishCourse == true )
						{
							SingletonObject<LocalDataManager>.Instance.SetUpgradeCompleteNotificationTime(new System.DateTime(0));
						}
						
						videoAds.SetActiveRecursively(false);
					}
				}
			}
		}

		public void HandleDrag(Vector2 delta)
		{
			// Drags on this screen rotate the garage camera.
			SingletonObject<CameraControlGarage>.Instance.OnDrag(delta);
		}

		public override void HandleAction (NGUIClick uiEvent)
		{
			// Actions are chosen by the name of the clicked object. The five part buttons map to
			// part numbers 1 to 5 in GameDefine.partName order.
			switch (uiEvent.gameObject.name)
			{
			case "VideoAdsUpdateF":
				// The ad is only started when the static helper reports Unity Ads as ready.
				if( UnityAdsHelper.IsUnityAdsReady() )
				{
					SingletonObject<UnityAdsHelper>.Instance.ShowUnityAds("Type_Upgrade");
				}
				break;
			case "VideoAdsUnFUpdate":
				// This button only reacts when no ad is ready, and then it shows the helper's
				// message.
				if( !SingletonObject<UnityAdsHelper>.Instance.isReady )
				{
					UnityAdsHelper.ShowUnityAdsText();
				}
				break;
			case "Update_update_tire_bt":
				selectPart(1);
				break;
			case "Update_update_gearbox_bt":
				selectPart(2);
				break;
			case "Update_update_nitro_bt":
				selectPart(3);
				break;
			case "Update_update_engine_bt":
				selectPart(4);
				break;
			case "Update_update_turbo_bt":
				selectPart(5);
				break;
			case "Update_b_upgrade":
				buttonU();
				break;
			case "Update_b_finishnow":
				buttonF();
				break;
			default:
				break;
			}
		}

		public override void Show ()
		{
			base.Show ();
			UICarProperties.Instance.Show ();
			UICarProperties.Instance.InitUpgradeBackgroundData();
			// Show adds updateUI on every call, so each Show needs a matching Hide. Otherwise
			// refreshTimeAll would run more than once per update.
			SingletonObject<UIManager>.Instance.onUiUpdate += updateUI;
			for(int i = 1; i <= 5; i++ )
			{
				selectShow(i,false);
				// The maximum level is looked up by the pair of vehicle level and part name.
				// levelShow then makes that many pips visible.
				int count = DataManager.Instance.dataUpgrad.partCount[new KeyValuePair<string, string>(DataManager.Instance.dataVehicle.getOneVehicle(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID).m_Vehicle_level ,GameDefine.partName[i])];
				partNumMax[i] = count;
				levelShow(i,count);
			}
			refreshLevelAll();
			// Clearing the selection first makes selectPart(1) pass its "index differs" check, so
			// part 1 is always highlighted and the button is rebuilt even if part 1 was selected
			// last time.
			m_iselectPart = 0;
			selectPart(1);
			
			// When the guide state is 2, nitro is selected and the Upgrade button is forced to
			// read "Free", so the next buttonU press takes its free path and moves the guide state
			// to 3.
			if (SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid == 2)
			{
				selectPart(3);
				button.SetActiveRecursively(true);
				button_f.SetActiveRecursively(false);
				button_u.SetActiveRecursively(true);
				button.transform.Find("Update_t_UF").gameObject.GetComponent<UILabel>().text = "Free";
				Singleton<UICourse>.Instance.ShowUpgradeNitroByCashBtnCourse();
			}

			if( Application.loadedLevelName == "garage" )
			{
				SingletonObject<UIManager>.Instance.ShowTopBackBtn();
			}
			
			// The video group starts hidden. refreshTimeAll shows it again only while an install
			// is running.
			videoAds.SetActiveRecursively(false);
		}

		public override void Hide ()
		{
			base.Hide ();
			UICarProperties.Instance.Hide ();
			SingletonObject<UIManager>.Instance.onUiUpdate -= updateUI;
		}

		//==========-service method-==========
		
		public int getSelectPart()
		{
			return m_iselectPart;
		}
		/// <summary>
		/// This compares the selected part's current level with its table maximum. Both arrays are
		/// indexed by part number, so a part must be selected first.
		/// </summary>
		public bool isSelectPartMaxLevel()
		{
			return DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart] >= partNumMax[m_iselectPart];
		}
		
		
		/// <summary>
		/// Shows or hides a part's timer group and its background colour tween. When hiding, the
		/// sprite is reset to the tween's start colour so it does not stay mid-fade.
		/// </summary>
		private void timeShow(int index,bool b)
		{
			panels[index-1].transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_time").gameObject.SetActiveRecursively(b);
			TweenColor t = panels[index-1].transform.Find("Update_bg"+GameDefine.partName[index].ToLower()).gameObject.GetComponent<TweenColor>();
			if( t != null )
			{
				t.enabled = b;
				if( !b )
					panels[index-1].transform.Find("Update_bg"+GameDefine.partName[index].ToLower()).gameObject.GetComponent<UISprite>().color = t.from;
			}

			// Every call that hides a timer also refreshes the top panel's car info.
			// InitButtonState triggers this five times per call.
			if( !b )
				SingletonObject<UIManager>.Instance.ShowCarInfoOnTopPanel(DataManager.Instance.dataPlayerInfo.m_Car_ID);
		}
		
		private void setTimeShow(int index,string s_needTime)
		{
			
			// The label path is built from the part name: lower case for the group and as written
			// for the label inside it.
			panels[index-1].transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_time").Find("Update_t_Instal"+GameDefine.partName[index]+"Time").gameObject.GetComponent<UILabel>().text = s_needTime;
		}
		
		private void refreshTimeAll()
		{
			// Only the part in needFinishPart is checked. With no running install this whole
			// method does nothing.
			if(needFinishPart != 0)
			{
				long curTime = SingletonObject<LocalDataManager>.Instance.UTCTime;
				long partTime = DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[needFinishPart];
				onePart p = DataManager.Instance.partManager.getOnePart(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_Vehicle_level,GameDefine.partName[needFinishPart],DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart]+1);
				// The install is still running while elapsed ticks are fewer than the install
				// length in ticks.
				if( curTime - partTime < p.m_Instal_time*10000*1000L)
				{
					// Converts the remaining ticks to whole seconds. Example: a 3600 s install
					// with 100 s elapsed gives 3500 s, which is shown as hh 0, mm 58, ss 20.
					long tempSec = (partTime + p.m_Instal_time*10000*1000L - curTime)/10000000;
					needSecond = tempSec;
					int hh = (int)tempSec/(60*60);
					int mm = (int)(tempSec/60)%60;
					int ss = (int)(tempSec)%60;
					string s_needTime = GameDefine.getTimeHMS(hh,mm,ss);
					setTimeShow(needFinishPart,s_needTime);

					// The video group is only managed here when AndroidManager.IsHigherThan23 is
					// true. It stays visible until three speed-ups have been used.
					if( AndroidManager.Instance.IsHigherThan23() )
					{
						if( SingletonObject<LocalDataManager>.Instance.UpgradeSpeedCount >= 3 )
						{
							videoAds.SetActiveRecursively(false);
						}
						else
						{
							videoAds.SetActiveRecursively(true);
							InitVideoState();
						}
					}
					// The gold price is recomputed every update because it depends on the seconds
					// left.
					RefreshFixNowGoldData((int)needSecond);
				}
				else
				{
					// The timer has expired: raise the level, clear the start time, mark the pip
					// as owned, refresh stats and rebuild the button. needFinishPart becomes 0
					// through InitButtonState.
					DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart] ++;
					DataManager.Instance.dataCarInfo.refreshPartNow(needFinishPart);
					DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[needFinishPart] = 0;
					DataManager.Instance.dataCarInfo.refreshPartTime(needFinishPart);
					setLevelShow(needFinishPart, DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart],2);
					UICarProperties.Instance.RefreshAll_update();
					Singleton<FlurryLogger>.Instance.Vehicle_Upgrade(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, GameDefine.partName[needFinishPart]);
					
					InitButtonState();
					SingletonObject<CarFlash>.Instance.PlayUpdateFlash();
					if( DataManager.Instance.dataPlayerInfo.m_IsFinishCourse == true )
					{
						SingletonObject<LocalDataManager>.Instance.SetUpgradeCompleteNotificationTime(new System.DateTime(0));
					}
					
					videoAds.SetActiveRecursively(false);
				}
			}
		}
		
		private void InitButtonState()
		{
			// With no selected part, the button is left as it was, but the timers are still
			// redrawn below.
			if(m_iselectPart != 0)
			{
				maxLabel.active = false;
				// Only one part can be under construction. Any part with a running timer takes
				// the button, even if another part is selected or at its maximum, and the player
				// sees Finish Now instead of Upgrade.
				bool b = true;
				for(int i = 1; i <= 5; i++ )
				{
					if(DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[i] != 0)
					{
						needFinishPart = i;
						setButtonShow(1);
						b=false;
						break;
					}
				}
				// Otherwise a part at its table maximum shows the max label and no buttons.
				if(b && DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart] >= partNumMax[m_iselectPart])
				{
					setButtonShow(0);
					needFinishPart = 0;
					maxLabel.active = true;
				}
				else if(b)
				{
					needFinishPart = 0;
					setButtonShow(2);
				}
			}
			// All timers are hidden first and then only the running one is shown, so at most one
			// timer is ever visible.
			for(int i = 1; i <= 5; i++ )
			{
				timeShow(i,false);
			}
			if(needFinishPart != 0)
			{
				timeShow(needFinishPart,true);
			}
		}
		
		/// <summary>
		/// Mode 0 hides the button, 1 shows Finish Now and 2 shows Upgrade. Any other nonzero value
		/// only does the table lookup.
		/// </summary>
		private void setButtonShow(int i)
		{
			if(i == 0)
			{
				button.SetActiveRecursively(false);
			}
			else
			{
				int level;
				// The price row is for the next level of the running part if there is one,
				// otherwise the next level of the selected part.
				if(needFinishPart == 0)
					level = DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart] + 1;
				else
					level = DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart] + 1;
				
				car_part_level cpl = new car_part_level(DataManager.Instance.dataVehicle.getOneVehicle(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID).m_Vehicle_level,GameDefine.partName[needFinishPart == 0 ? m_iselectPart : needFinishPart],level);
				DataUpgradOne oneUP = DataManager.Instance.dataUpgrad.upgradInfo[cpl];
				switch (i)
				{
				case 2:
					button.SetActiveRecursively(true);
					button_f.SetActiveRecursively(false);
					button_u.SetActiveRecursively(true);
					setButtonCost(oneUP.m_Price_cash);
					break;
				case 1:
					button.SetActiveRecursively(true);
					button_f.SetActiveRecursively(true);
					button_u.SetActiveRecursively(false);
					// This uses needSecond from the last refreshTimeAll. updateUI keeps it current
					// on every update.
					RefreshFixNowGoldData((int)needSecond);
					break;
				default:
					break;
				}
			}
			
		}

		void RefreshFixNowGoldData(int second)
		{
			// The cooldown table turns the remaining seconds into a gold price.
			int price = DataManager.Instance.dataCoolDown.GetCoolDownCost(second);
			setButtonCost(price);
		}
		
		private void setButtonCost(int cost)
		{
			// A price of 0 is written as "Free". buttonU and buttonF compare against this text and
			// parse it, so the label must only ever hold "Free" or an integer.
			button.transform.Find("Update_t_UF").gameObject.GetComponent<UILabel>().text = cost == 0?"Free":cost.ToString();
		}
		
		private void selectShow(int index,bool b)
		{
			panels[index-1].transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_pitch_on").gameObject.SetActiveRecursively(b);
		}
		
		private void levelShow(int index,int lv)
		{
			// Pips 1 to 6 exist for each part. Only the first lv are shown, and all are reset to
			// the unreached sprite.
			GameObject pips = panels[index-1].transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S").gameObject;
			for( int i = 1; i <= 6; i++ )
			{
				pips.transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S"+i).gameObject.SetActiveRecursively(i <= lv);
				pips.transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S"+i).gameObject.GetComponent<UISprite>().spriteName = "grade_3";
			}
		}
		
		private void setLevelShow(int index,int lv,int color)
		{
			GameObject pips = panels[index-1].transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S").gameObject;
			// Colour 0 means the level is not reached, 1 means it is being installed, and 2 means
			// it is owned. lv is the pip number, from 1 to 6.
			switch (color)
			{
			case 0:
				pips.transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S"+lv).gameObject.GetComponent<UISprite>().spriteName = "grade_3";
				break;
			case 1:
				pips.transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S"+lv).gameObject.GetComponent<UISprite>().spriteName = "grade_2";
				break;
			case 2:
				pips.transform.Find("Update_"+GameDefine.partName[index].ToLower()+"_S"+lv).gameObject.GetComponent<UISprite>().spriteName = "grade";
				break;
			default:
				break;
			}
		}
		
		private void refreshLevelAll()
		{	
			// Example: a level 2 part with a maximum of 5 and a running timer gets pips 1 to 2 as
			// owned, pip 3 as installing and pips 4 to 5 as not reached.
			for(int i = 1; i <= 5; i++ )
			{
				int level = 1;
				for(level = 1; level <= DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[i]; level ++ )
				{
					setLevelShow(i,level,2);
				}
				for(; level <= partNumMax[i]; level ++ )
				{
					setLevelShow(i,level,0);
				}
				if(DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[i] != 0)
				{
					setLevelShow(i,DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[i] + 1,1);
				}
			}
			
		}
		
		public void selectPart( int index )
		{
			
			// Selecting the part that is already selected is ignored, so the button and stats are
			// not refreshed again.
			if(index != m_iselectPart )
			{
				if(m_iselectPart > 0)
					selectShow(m_iselectPart,false);
				m_iselectPart = index;
				selectShow(m_iselectPart,true);
				InitButtonState();
				UICarProperties.Instance.RefreshAll_update();
			}
		}
		
		public void buttonU()
		{
			//********************************
			//免費
			if(button.transform.Find("Update_t_UF").gameObject.GetComponent<UILabel>().text == "Free" )
			{
				SingletonObject<LocalDataManager>.Instance.IsFinishNtoGuid = 3;
				Singleton<UICourse>.Instance.ShowCareerTipAfterUpdate();
				
				// costCash(0) is still called. Its result only decides whether the sounds, the log
				// entry and the first flash are played.
				if( DataManager.Instance.dataPlayerInfo.costCash(0) )
				{
					SingletonObject<AudioManager>.Instance.StopFX_UI_buy();
					SingletonObject<AudioManager>.Instance.PlayFX_UI_Upgrade();
					Singleton<FlurryLogger>.Instance.Cash_Consume("Upgrade",0);
					
					SingletonObject<CarFlash>.Instance.PlayUpdateFlash();
				}
				
				DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart] ++;
				DataManager.Instance.dataCarInfo.refreshPartNow(m_iselectPart);
				DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[m_iselectPart] = 0;
				DataManager.Instance.dataCarInfo.refreshPartTime(m_iselectPart);
				setLevelShow(m_iselectPart, DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart],2);
				
				UICarProperties.Instance.RefreshAll_update();
				Singleton<FlurryLogger>.Instance.Vehicle_Upgrade(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, GameDefine.partName[m_iselectPart]);
				InitButtonState();
				SingletonObject<CarFlash>.Instance.PlayUpdateFlash();
			}
			//********************************
			//付費
			else
			{
				// The paid path prices the next level of the selected part from the upgrade table.
				car_part_level cpl = new car_part_level(DataManager.Instance.dataVehicle.getOneVehicle(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID).m_Vehicle_level,GameDefine.partName[m_iselectPart],DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart] + 1);
				DataUpgradOne oneUP = DataManager.Instance.dataUpgrad.upgradInfo[cpl];
				int cost = oneUP.m_Price_cash;
				if( DataManager.Instance.dataPlayerInfo.costCash(cost) )
				{
					// Storing the current time as the start time begins the install timer.
					// refreshLevelAll then marks the next pip as installing, and InitButtonState
					// turns the button into Finish Now for this part.
					DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[m_iselectPart] = SingletonObject<LocalDataManager>.Instance.UTCTime;
					DataManager.Instance.dataCarInfo.refreshPartTime(m_iselectPart);
					refreshTimeAll();
					refreshLevelAll();
					
					SingletonObject<AudioManager>.Instance.StopFX_UI_buy();
					SingletonObject<AudioManager>.Instance.PlayFX_UI_Upgrade();
					Singleton<FlurryLogger>.Instance.Cash_Consume("Upgrade",cost);
					
					InitButtonState();
					SingletonObject<CarFlash>.Instance.PlayUpdateFlash();
					if( DataManager.Instance.dataPlayerInfo.m_IsFinishCourse == true )
					{
						onePart p = DataManager.Instance.partManager.getOnePart(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_Vehicle_level,GameDefine.partName[m_iselectPart],DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[m_iselectPart]+1);
						// The reminder time is now plus the install length, in ticks, wrapped in a
						// DateTime.
						long remindTime = SingletonObject<LocalDataManager>.Instance.UTCTime + p.m_Instal_time * 10000 * 1000L;
						SingletonObject<LocalDataManager>.Instance.SetUpgradeCompleteNotificationTime(new System.DateTime(remindTime));
					}
				}
				else
				{
					//********************************
					//進入商城
					Singleton<UIShop>.Instance.Show(1);
					// If cash runs short, the shop opens and the upgrade is recorded as the reason
					// for the pending cash purchase.
					DataManager.Instance.SetCashPurchaseStateInWait(PurchaseCashReason.Upgrade);
				}
			}
		}
		public void buttonF()
		{
			int cost = 0;
			// The gold cost is read back from the button label, which setButtonCost wrote from
			// needSecond. "Free" costs 0.
			if(button.transform.Find("Update_t_UF").gameObject.GetComponent<UILabel>().text != "Free" )
			{
				cost = Int32.Parse(button.transform.Find("Update_t_UF").gameObject.GetComponent<UILabel>().text);
			}
			if( DataManager.Instance.dataPlayerInfo.costGold(cost) )
			{
				// The timer is cleared before refreshLevelAll, so that the installing pip is drawn
				// as owned rather than in progress.
				DataManager.Instance.dataCarInfo.carInfoNow.m_PartTime[needFinishPart] = 0;
				DataManager.Instance.dataCarInfo.carInfoNow.m_PartNow[needFinishPart] ++;
				DataManager.Instance.dataCarInfo.refreshPartNow(needFinishPart);
				DataManager.Instance.dataCarInfo.refreshPartTime(needFinishPart);
				timeShow(needFinishPart,false);
				refreshLevelAll();
				// Logged before InitButtonState clears needFinishPart.
				Singleton<FlurryLogger>.Instance.Vehicle_Upgrade(DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, GameDefine.partName[needFinishPart]);
				InitButtonState();
				
				// This flags that a gold speed-up was used in GameContext, and ConsumeGold then
				// records the spend with its reason.
				Singleton<GameContext>.Instance.ac_quickupgrade = 1;
				
				DataManager.Instance.ConsumeGold(UseGoldReason.UpgradeCD, cost);
				
				UICarProperties.Instance.RefreshAll_update();
				SingletonObject<CarFlash>.Instance.PlayUpdateFlash();

				if( DataManager.Instance.dataPlayerInfo.m_IsFinishCourse == true )
				{
					SingletonObject<LocalDataManager>.Instance.SetUpgradeCompleteNotificationTime(new System.DateTime(0));
				}

				videoAds.SetActiveRecursively(false);
			}
			else
			{
				//進入商城
				Singleton<UIShop>.Instance.Show(0);
				DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.UpgradeCD);
			}
		}

		/// <summary>
		/// Called on each UIManager update while the screen is shown. It keeps the countdown, the
		/// gold price and the expiry check current.
		/// </summary>
		public void updateUI()
		{
			refreshTimeAll();
		}
	}
}
