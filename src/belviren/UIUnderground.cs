/*
 * Runs the underground race-mode panel. Init looks up its NGUI widgets once. Each Show fills in
 * the win count and cash, the five stat-boost slots and the three opponent slots, then subscribes
 * OnUIUpdate to UIManager's onUiUpdate event. Opponents come from a coroutine that asks the server
 * for a match and polls until it ends. It then fills the slots and preselects the car with the
 * lowest score, and also starts the rank coroutine that arms the season countdown. Clicks reach
 * HandleAction by object name and select an opponent, buy boosts with gold, reroll opponents or
 * start the race. Boost states -1, 0 and 1 in the player data choose between a free, a gold-priced
 * and an owned look.
 */
using com.galbevo.request;
using RacingClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace belviren
{
	public class UIUnderground : UIBase<UIUnderground>
	{
		/// <summary>
		/// Selection highlight for each of the three opponent slots. Its parent transform is the
		/// slot itself, and the code searches that parent for the slot's button, labels, car sprite
		/// and loading icons.
		/// </summary>
		private GameObject[] _playerContest = new GameObject[3];

		/// <summary>
		/// These five arrays are parallel and indexed by boost slot. Slots 0 to 3 follow
		/// m_Player_item1 to m_Player_item4, and slot 4 follows m_Player_itemAll.
		/// </summary>
		private GameObject[] _propertyBufferPichs = new GameObject[5];

		private GameObject[] _propertyBufferFree = new GameObject[5];

		private GameObject[] _propertyBufferGold = new GameObject[5];

		private GameObject[] _propertyBufferGoldNum = new GameObject[5];

		private GameObject[] _itemBuyState = new GameObject[5];

		private GameObject _accumulCash;

		private GameObject _nextRaceCash;

		private GameObject _undergroundWinNum;

		private GameObject _chooseTip;

		private GameObject _raceBtn;

		private UILabel timeLimit;

		private UILabel seasonAndTimeRemain;

		/// <summary>
		/// Index of the selected opponent slot (0 to 2), or -1 while none is selected. Show and
		/// OnRefresh reset it to -1.
		/// </summary>
		private int competitorIndex;

		/// <summary>
		/// Holds the latest match result from the server. MatchNewCompetitors replaces it with
		/// whatever refreshMatch returns.
		/// </summary>
		private RaceHelper raceMatchHelper;

		private bool isFinishMatchPlayer;

		/// <summary>
		/// Stays false until GetRankInfo has a completed response, so UpdateTime never counts down
		/// from an unset targetTime. It goes false again once the countdown reaches zero.
		/// </summary>
		private bool isCanUpdateTime;

		/// <summary>
		/// Season end as UTC seconds, the UTCTime ticks divided by 10,000,000 plus the server's
		/// TimeRemain.
		/// </summary>
		private long targetTime;

		/// <summary>
		/// Caches the widget references by fixed hierarchy paths, so a renamed node in the panel
		/// prefab makes the matching Find return null here. It then deactivates the whole panel
		/// until Show.
		/// </summary>
		public override void Init(GameObject panel)
		{
			base.Init(panel);
			// These two lookups go through uiPanel, while the rest go through the panel argument,
			// which base.Init has just been given.
			this.seasonAndTimeRemain = this.uiPanel.transform.Find("mode_underground_underground3/mode_underground_u3_renaining").GetComponent<UILabel>();
			this._raceBtn = this.uiPanel.transform.Find("mode_underground_underground2/mode_underground_u2_race").gameObject;
			this._playerContest[0] = panel.transform.Find("mode_underground_underground1/mode_underground_u1_01/mode_underground_u1_pitchon01").gameObject;
			this._playerContest[1] = panel.transform.Find("mode_underground_underground1/mode_underground_u1_02/mode_underground_u1_pitchon02").gameObject;
			this._playerContest[2] = panel.transform.Find("mode_underground_underground1/mode_underground_u1_03/mode_underground_u1_pitchon03").gameObject;
			this._itemBuyState[0] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_01/mode_underground_u2_n1").gameObject;
			this._itemBuyState[1] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_02/mode_underground_u2_n2").gameObject;
			this._itemBuyState[2] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_03/mode_underground_u2_n3").gameObject;
			this._itemBuyState[3] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_04/mode_underground_u2_n4").gameObject;
			this._itemBuyState[4] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_n5").gameObject;
			this._propertyBufferPichs[0] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_01/mode_underground_u2_pitchon01").gameObject;
			this._propertyBufferPichs[1] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_02/mode_underground_u2_pitchon02").gameObject;
			this._propertyBufferPichs[2] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_03/mode_underground_u2_pitchon03").gameObject;
			this._propertyBufferPichs[3] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_04/mode_underground_u2_pitchon04").gameObject;
			this._propertyBufferPichs[4] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_pitchon005").gameObject;
			this._propertyBufferFree[0] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_01/mode_underground_u2_free01").gameObject;
			this._propertyBufferFree[1] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_02/mode_underground_u2_free02").gameObject;
			this._propertyBufferFree[2] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_03/mode_underground_u2_free03").gameObject;
			this._propertyBufferFree[3] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_04/mode_underground_u2_free04").gameObject;
			this._propertyBufferFree[4] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_free05").gameObject;
			this._propertyBufferGold[0] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_01/mode_underground_u2_gold_b01").gameObject;
			this._propertyBufferGold[1] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_02/mode_underground_u2_gold_b02").gameObject;
			this._propertyBufferGold[2] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_03/mode_underground_u2_gold_b03").gameObject;
			this._propertyBufferGold[3] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_04/mode_underground_u2_gold_b04").gameObject;
			this._propertyBufferGold[4] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_gold_b05").gameObject;
			this._propertyBufferGoldNum[0] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_01/mode_underground_u2_gold_n01").gameObject;
			this._propertyBufferGoldNum[1] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_02/mode_underground_u2_gold_n02").gameObject;
			this._propertyBufferGoldNum[2] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_03/mode_underground_u2_gold_n03").gameObject;
			this._propertyBufferGoldNum[3] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_04/mode_underground_u2_gold_n04").gameObject;
			this._propertyBufferGoldNum[4] = panel.transform.Find("mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_gold_n05").gameObject;
			this._accumulCash = panel.transform.Find("mode_underground_underground3/mode_underground_u3_cash_n1").gameObject;
			this._nextRaceCash = panel.transform.Find("mode_underground_underground3/mode_underground_u3_cash_n2").gameObject;
			this._undergroundWinNum = panel.transform.Find("mode_underground_underground3/mode_underground_win_number").gameObject;
			this._chooseTip = panel.transform.Find("choose_n").gameObject;
			this.timeLimit = panel.transform.Find("mode_underground_underground2/mode_underground_u2_05/mode_underground_u2_limits").GetComponent<UILabel>();
			this.uiPanel.SetActiveRecursively(false);
		}

		/// <summary>
		/// Routes a click by the name of the clicked GameObject. Names that match no case are
		/// ignored.
		/// </summary>
		public override void HandleAction(NGUIClick uiEvent)
		{
			switch (uiEvent.gameObject.name)
			{
			// The three opponent buttons map to slot indexes 0 to 2, and the five boost buttons
			// below map to 0 to 4.
			case "mode_underground_u1_bt1":
				this.OnRefreshContest(0);
				break;
			case "mode_underground_u1_bt2":
				this.OnRefreshContest(1);
				break;
			case "mode_underground_u1_bt3":
				this.OnRefreshContest(2);
				break;
			case "mode_underground_u2_bt01":
				this.OnRefreshPropertyBuff(0);
				break;
			case "mode_underground_u2_bt02":
				this.OnRefreshPropertyBuff(1);
				break;
			case "mode_underground_u2_bt03":
				this.OnRefreshPropertyBuff(2);
				break;
			case "mode_underground_u2_bt04":
				this.OnRefreshPropertyBuff(3);
				break;
			case "mode_underground_u2_bt05":
				this.OnRefreshPropertyBuff(4);
				break;
			// Refreshes the win and cash labels before showing the bank prompt. With 6 as the win
			// cap, counts 0 to 5 still have a next prize, looked up by current vehicle level and
			// win count. At 6 the prompt is given 0.
			case "mode_underground_u3_bank_bt":
				this._undergroundWinNum.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_underNum.ToString() + "/6";
				this._accumulCash.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_underCash.ToString();
				if (DataManager.Instance.dataPlayerInfo.m_Player_underNum <= 5)
				{
					int nextPrize = DataManager.Instance.dataModeUnderground.getCash(DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level, DataManager.Instance.dataPlayerInfo.m_Player_underNum);
					UIPrompt.Instance.ShowBankTip(DataManager.Instance.dataPlayerInfo.m_Player_underCash, nextPrize);
				}
				else
				{
					UIPrompt.Instance.ShowBankTip(DataManager.Instance.dataPlayerInfo.m_Player_underCash, 0);
				}
				break;
			case "mode_underground_u3_day_bt":
				this.OnDay();
				break;
			case "mode_underground_u2_race_bt":
				this.OnRacing();
				break;
			case "mode_underground_refresh":
				this.OnRefresh();
				break;
			}
		}

		/// <summary>
		/// Rerolls the opponents for 1 gold. If costGold reports the gold could not be taken, the
		/// shop opens instead and the purchase is recorded as pending with reason Refresh.
		/// </summary>
		private void OnRefresh()
		{
			int goldCost = 1;
			if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
			{
				DataManager.Instance.ConsumeGold(UseGoldReason.Refresh, goldCost);
				// Clears the current selection's highlight and button sprite. This has to happen
				// before competitorIndex is reset below, because the lookup uses the old index.
				if (this.competitorIndex > -1)
				{
					if (this._playerContest[this.competitorIndex].active)
					{
						this._playerContest[this.competitorIndex].active = false;
					}
					UISprite buttonSprite = this._playerContest[this.competitorIndex].transform.parent.Find("mode_underground_u1_bt" + (this.competitorIndex + 1).ToString()).GetComponent<UISprite>();
					buttonSprite.spriteName = "b_u1bg";
				}
				// Until a new opponent is chosen, the race button is hidden and the choose tip is
				// shown. Resetting competitorIndex to -1 also lets RefreshCompetitorsData
				// preselect any slot, even the one picked before.
				this._chooseTip.active = true;
				this._raceBtn.SetActiveRecursively(false);
				this.competitorIndex = -1;
				// Shows the loading indicators on all three slots. RefreshCompetitorsData hides
				// them again when the new match arrives.
				for (int i = 0; i < this._playerContest.Length; i++)
				{
					UnityEngine.Transform parent = this._playerContest[i].transform.parent;
					parent.transform.Find("mode_underground_u1_loading").gameObject.active = true;
					parent.transform.Find("mode_underground_u1_loading_ic").gameObject.active = true;
				}
				SingletonObject<UIManager>.Instance.StartCoroutine(this.MatchNewCompetitors());
				return;
			}
			UIShop.Instance.Show(0);
			DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Refresh);
		}

		/// <summary>
		/// Blocks the race while the selected car has a positive m_Damage_time and shows the
		/// maintenance prompt. Otherwise it leaves the panel for the race scene. The opponent was
		/// already stored in ServerManager.matcherRace when it was selected.
		/// </summary>
		private void OnRacing()
		{
			if (DataManager.Instance.dataCarInfo.getOneCar(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select).m_Damage_time > 0L)
			{
				UIPrompt.Instance.ShowMaintainTip();
				return;
			}
			// The panel is left here without Hide, so the tick handler is removed directly to stop
			// the countdowns running while racing.
			SingletonObject<UIManager>.Instance.onUiUpdate -= this.OnUIUpdate;
			UITop.Instance.Hide();
			SingletonObject<GameManager>.Instance.InitRacingScene();
		}

		private void OnDay()
		{
			UIRank.Instance.Show();
		}

		/// <summary>
		/// Opens the racing mode page first, then calls getUndergroundReward on the player data.
		/// </summary>
		public void OnBank()
		{
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.RacingModePage);
			DataManager.Instance.dataPlayerInfo.getUndergroundReward();
		}

		/// <summary>
		/// Selects an opponent slot. Clicking the slot that is already selected does nothing. A
		/// slot with no competitor behind it stops before the highlight changes.
		/// </summary>
		private void OnRefreshContest(int index)
		{
			if (this.competitorIndex == index)
			{
				return;
			}
			this.competitorIndex = index;
			if (this.raceMatchHelper.Competitors.Count < index + 1)
			{
				return;
			}
			// Highlights the chosen slot with the pressed sprite and resets the other two to the
			// normal sprite.
			for (int i = 0; i < this._playerContest.Length; i++)
			{
				UISprite buttonSprite = this._playerContest[i].transform.parent.Find("mode_underground_u1_bt" + (i + 1).ToString()).GetComponent<UISprite>();
				if (index == i)
				{
					if (!this._playerContest[i].active)
					{
						this._playerContest[i].active = true;
					}
					buttonSprite.spriteName = "b_u1bg_p";
				}
				else
				{
					if (this._playerContest[i].active)
					{
						this._playerContest[i].active = false;
					}
					buttonSprite.spriteName = "b_u1bg";
				}
			}
			// At 6 or more wins the highlight still moves, but the race button is not offered and
			// no opponent is stored.
			if (DataManager.Instance.dataPlayerInfo.m_Player_underNum >= 6)
			{
				return;
			}
			this._chooseTip.active = false;
			if (!this._raceBtn.active)
			{
				this._raceBtn.SetActiveRecursively(true);
			}
			// The chosen Race is handed to ServerManager as the opponent, and the difficulty of
			// the pick is logged.
			Race race = this.raceMatchHelper.Competitors[index];
			SingletonObject<ServerManager>.Instance.matcherRace = race;
			Singleton<FlurryLogger>.Instance.Underground_Opponent(this.GetOpponentType());
		}

		/// <summary>
		/// Grades the selected opponent by the player's RP minus the opponent's RP. For example,
		/// 120 and 100 give +20, which is Easy. A gap of exactly ±15 is Normal, and -16 is Hard. It
		/// reads Competitors[competitorIndex], so a valid selection must exist.
		/// </summary>
		public string GetOpponentType()
		{
			string result = string.Empty;
			int myRp = this.raceMatchHelper.MyRp;
			int rp = this.raceMatchHelper.Competitors[this.competitorIndex].User.Rp;
			if (myRp - rp > 15)
			{
				result = "Easy";
			}
			if (myRp - rp <= 15 && myRp - rp >= -15)
			{
				result = "Normal";
			}
			if (myRp - rp < -15)
			{
				result = "Hard";
			}
			return result;
		}

		/// <summary>
		/// Takes a boost slot out of its current state. State -1 is a free claim, 0 costs gold and
		/// 1 is already owned, so clicking an owned slot changes nothing. When the all-in-one boost
		/// is active, every slot counts as owned and the click is ignored.
		/// </summary>
		private void OnRefreshPropertyBuff(int index)
		{
			if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == 1)
			{
				return;
			}
			// Slots 0 to 3 cost 1 gold and slot 4 costs 10. Each state change is written back with
			// DataPlayerInfoUpdate under the matching "Player_item" key.
			int goldCost = 1;
			if (index == 0)
			{
				goldCost = 1;
				if (DataManager.Instance.dataPlayerInfo.m_Player_item1 == -1)
				{
					DataManager.Instance.dataPlayerInfo.m_Player_item1 = 1;
					DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item1", DataManager.Instance.dataPlayerInfo.m_Player_item1.ToString());
				}
				else if (DataManager.Instance.dataPlayerInfo.m_Player_item1 == 0)
				{
					// A paid purchase changes the state only when costGold succeeds. It then logs
					// the gold use and the current win count. On failure the shop opens with
					// reason Underground marked pending.
					if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
					{
						DataManager.Instance.dataPlayerInfo.m_Player_item1 = 1;
						DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item1", DataManager.Instance.dataPlayerInfo.m_Player_item1.ToString());
						DataManager.Instance.ConsumeGold(UseGoldReason.Underground, goldCost);
						Singleton<FlurryLogger>.Instance.Underground_Power_Consume(DataManager.Instance.dataPlayerInfo.m_Player_underNum);
					}
					else
					{
						UIShop.Instance.Show(0);
						DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Underground);
					}
				}
			}
			if (index == 1)
			{
				goldCost = 1;
				if (DataManager.Instance.dataPlayerInfo.m_Player_item2 == -1)
				{
					DataManager.Instance.dataPlayerInfo.m_Player_item2 = 1;
					DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item2", DataManager.Instance.dataPlayerInfo.m_Player_item2.ToString());
				}
				else if (DataManager.Instance.dataPlayerInfo.m_Player_item2 == 0)
				{
					if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
					{
						DataManager.Instance.dataPlayerInfo.m_Player_item2 = 1;
						DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item2", DataManager.Instance.dataPlayerInfo.m_Player_item2.ToString());
						DataManager.Instance.ConsumeGold(UseGoldReason.Underground, goldCost);
						Singleton<FlurryLogger>.Instance.Underground_Power_Consume(DataManager.Instance.dataPlayerInfo.m_Player_underNum);
					}
					else
					{
						UIShop.Instance.Show(0);
						DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Underground);
					}
				}
			}
			if (index == 2)
			{
				goldCost = 1;
				if (DataManager.Instance.dataPlayerInfo.m_Player_item3 == -1)
				{
					DataManager.Instance.dataPlayerInfo.m_Player_item3 = 1;
					DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item3", DataManager.Instance.dataPlayerInfo.m_Player_item3.ToString());
				}
				else if (DataManager.Instance.dataPlayerInfo.m_Player_item3 == 0)
				{
					if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
					{
						DataManager.Instance.dataPlayerInfo.m_Player_item3 = 1;
						DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item3", DataManager.Instance.dataPlayerInfo.m_Player_item3.ToString());
						DataManager.Instance.ConsumeGold(UseGoldReason.Underground, goldCost);
						Singleton<FlurryLogger>.Instance.Underground_Power_Consume(DataManager.Instance.dataPlayerInfo.m_Player_underNum);
					}
					else
					{
						UIShop.Instance.Show(0);
						DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Underground);
					}
				}
			}
			if (index == 3)
			{
				goldCost = 1;
				if (DataManager.Instance.dataPlayerInfo.m_Player_item4 == -1)
				{
					DataManager.Instance.dataPlayerInfo.m_Player_item4 = 1;
					DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item4", DataManager.Instance.dataPlayerInfo.m_Player_item4.ToString());
				}
				else if (DataManager.Instance.dataPlayerInfo.m_Player_item4 == 0)
				{
					if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
					{
						DataManager.Instance.dataPlayerInfo.m_Player_item4 = 1;
						DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_item4", DataManager.Instance.dataPlayerInfo.m_Player_item4.ToString());
						DataManager.Instance.ConsumeGold(UseGoldReason.Underground, goldCost);
						Singleton<FlurryLogger>.Instance.Underground_Power_Consume(DataManager.Instance.dataPlayerInfo.m_Player_underNum);
					}
					else
					{
						UIShop.Instance.Show(0);
						DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Underground);
					}
				}
			}
			// The all-in-one boost also sets an expiry. UTCTime is in ticks of 10,000,000 per
			// second (see UpdateItemAllTime), so 864,000,000,000 ticks is 86,400 seconds, or 24
			// hours from now.
			if (index == 4)
			{
				goldCost = 10;
				if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == -1)
				{
					DataManager.Instance.dataPlayerInfo.m_Player_itemAll = 1;
					DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_itemAll", DataManager.Instance.dataPlayerInfo.m_Player_itemAll.ToString());
					DataManager.Instance.dataPlayerInfo.m_Player_itemTime = SingletonObject<LocalDataManager>.Instance.UTCTime + 864000000000L;
					DataManager.Instance.dataPlayerInfo.UpdatePlayerItemTime();
				}
				else if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == 0)
				{
					if (DataManager.Instance.dataPlayerInfo.costGold(goldCost))
					{
						DataManager.Instance.dataPlayerInfo.m_Player_itemAll = 1;
						DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_itemAll", DataManager.Instance.dataPlayerInfo.m_Player_itemAll.ToString());
						DataManager.Instance.dataPlayerInfo.m_Player_itemTime = SingletonObject<LocalDataManager>.Instance.UTCTime + 864000000000L;
						DataManager.Instance.dataPlayerInfo.UpdatePlayerItemTime();
						DataManager.Instance.ConsumeGold(UseGoldReason.Underground, goldCost);
						Singleton<FlurryLogger>.Instance.Underground_Power_Consume(DataManager.Instance.dataPlayerInfo.m_Player_underNum);
					}
					else
					{
						UIShop.Instance.Show(0);
						DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.Underground);
					}
				}
			}
			// Redraws all five slots from the updated player data, whichever branch ran above,
			// including a failed purchase.
			this.InitUndergroundPropertyBuffData();
		}

		/// <summary>
		/// Called on every UI tick. While the all-in-one boost is owned, it shows the time left and
		/// returns the boost to the paid state once that time runs out.
		/// </summary>
		private void UpdateItemAllTime()
		{
			if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == 1)
			{
				// The tick difference turns into H:M:S. For example, 372,300,000,000 ticks is
				// 37,230 seconds, which gives hours 10, minutes 620 % 60 = 20 and seconds 30.
				long ticksLeft = DataManager.Instance.dataPlayerInfo.m_Player_itemTime - SingletonObject<LocalDataManager>.Instance.UTCTime;
				long secondsLeft = ticksLeft / 10000000L;
				int hours = (int)secondsLeft / 3600;
				int minutes = (int)(secondsLeft / 60L) % 60;
				int seconds = (int)secondsLeft % 60;
				this.timeLimit.text = GameDefine.getTimeHMS(hours, minutes, seconds);
				// Expiry is checked after the label is written. The label is then replaced, the
				// state drops to 0 (paid, not free) and the stored expiry is cleared.
				if (secondsLeft <= 0L)
				{
					DataManager.Instance.dataPlayerInfo.m_Player_itemAll = 0;
					DataManager.Instance.dataPlayerInfo.DataPlayerInfoUpdate("Player_itemAll", DataManager.Instance.dataPlayerInfo.m_Player_itemAll.ToString());
					DataManager.Instance.dataPlayerInfo.m_Player_itemTime = 0L;
					DataManager.Instance.dataPlayerInfo.UpdatePlayerItemTime();
					this.timeLimit.text = "Np Limits";
				}
			}
		}

		/// <summary>
		/// Resets the panel to an unselected state and starts matching opponents. The tick
		/// subscription at the end is removed again by Hide or OnRacing.
		/// </summary>
		public override void Show()
		{
			base.Show();
			if (!SingletonObject<LocalDataManager>.Instance.IsFinishFirstChangeName)
			{
				UIPrompt.Instance.ShowChangeName();
			}
			// Highlights are hidden first. InitUndergroundPropertyBuffData then turns on the ones
			// for owned boosts.
			for (int i = 0; i < this._propertyBufferPichs.Length; i++)
			{
				this._propertyBufferPichs[i].active = false;
			}
			for (int j = 0; j < this._playerContest.Length; j++)
			{
				this._playerContest[j].active = false;
			}
			this.InitUndergroundRewardData();
			this.InitUndergroundPropertyBuffData();
			this._chooseTip.active = true;
			this._raceBtn.SetActiveRecursively(false);
			this.competitorIndex = -1;
			this.isCanUpdateTime = false;
			this.InitMatchPlayerData();
			SingletonObject<UIManager>.Instance.onUiUpdate += this.OnUIUpdate;
		}

		/// <summary>
		/// Fills the win counter, as count out of 6, and the accumulated cash. The next-race prize
		/// depends on the current vehicle's level and the win count, and shows dashes once 6 wins
		/// are reached.
		/// </summary>
		private void InitUndergroundRewardData()
		{
			this._undergroundWinNum.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_underNum.ToString() + "/6";
			this._accumulCash.GetComponent<UILabel>().text = DataManager.Instance.dataPlayerInfo.m_Player_underCash.ToString();
			if (DataManager.Instance.dataPlayerInfo.m_Player_underNum <= 5)
			{
				this._nextRaceCash.GetComponent<UILabel>().text = DataManager.Instance.dataModeUnderground.getCash(DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level, DataManager.Instance.dataPlayerInfo.m_Player_underNum).ToString();
			}
			else
			{
				this._nextRaceCash.GetComponent<UILabel>().text = "-----";
			}
		}

		/// <summary>
		/// Each slot state shows exactly one of three looks. With -1, only the "free" object is on.
		/// With 0, the gold icon and price are on. With 1, the highlight and bought marker are on.
		/// </summary>
		private void InitUndergroundPropertyBuffData()
		{
			// The all-in-one state first sets all five slots. When it is 1 the method returns
			// here, so the individual item states are not consulted.
			if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == -1)
			{
				for (int i = 0; i < 5; i++)
				{
					this._propertyBufferFree[i].active = true;
					this._propertyBufferGold[i].active = false;
					this._propertyBufferGoldNum[i].active = false;
					this._propertyBufferPichs[i].active = false;
					this._itemBuyState[i].active = false;
				}
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == 0)
			{
				for (int j = 0; j < 5; j++)
				{
					this._propertyBufferFree[j].active = false;
					this._propertyBufferGold[j].active = true;
					this._propertyBufferGoldNum[j].active = true;
					this._propertyBufferPichs[j].active = false;
					this._itemBuyState[j].active = false;
				}
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_itemAll == 1)
			{
				for (int k = 0; k < 5; k++)
				{
					this._propertyBufferFree[k].active = false;
					this._propertyBufferGold[k].active = false;
					this._propertyBufferGoldNum[k].active = false;
					this._propertyBufferPichs[k].active = true;
					this._itemBuyState[k].active = true;
				}
				return;
			}
			// For all-in-one states -1 and 0, slots 0 to 3 are then overridden by their own item
			// states, and slot 4 keeps the look from above. A state outside -1 to 1 leaves that
			// slot as the earlier block set it.
			if (DataManager.Instance.dataPlayerInfo.m_Player_item1 == -1)
			{
				this._propertyBufferFree[0].active = true;
				this._propertyBufferGold[0].active = false;
				this._propertyBufferGoldNum[0].active = false;
				this._propertyBufferPichs[0].active = false;
				this._itemBuyState[0].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item1 == 0)
			{
				this._propertyBufferFree[0].active = false;
				this._propertyBufferGold[0].active = true;
				this._propertyBufferGoldNum[0].active = true;
				this._propertyBufferPichs[0].active = false;
				this._itemBuyState[0].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item1 == 1)
			{
				this._propertyBufferFree[0].active = false;
				this._propertyBufferGold[0].active = false;
				this._propertyBufferGoldNum[0].active = false;
				this._propertyBufferPichs[0].active = true;
				this._itemBuyState[0].active = true;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item2 == -1)
			{
				this._propertyBufferFree[1].active = true;
				this._propertyBufferGold[1].active = false;
				this._propertyBufferGoldNum[1].active = false;
				this._propertyBufferPichs[1].active = false;
				this._itemBuyState[1].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item2 == 0)
			{
				this._propertyBufferFree[1].active = false;
				this._propertyBufferGold[1].active = true;
				this._propertyBufferGoldNum[1].active = true;
				this._propertyBufferPichs[1].active = false;
				this._itemBuyState[1].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item2 == 1)
			{
				this._propertyBufferFree[1].active = false;
				this._propertyBufferGold[1].active = false;
				this._propertyBufferGoldNum[1].active = false;
				this._propertyBufferPichs[1].active = true;
				this._itemBuyState[1].active = true;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item3 == -1)
			{
				this._propertyBufferFree[2].active = true;
				this._propertyBufferGold[2].active = false;
				this._propertyBufferGoldNum[2].active = false;
				this._propertyBufferPichs[2].active = false;
				this._itemBuyState[2].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item3 == 0)
			{
				this._propertyBufferFree[2].active = false;
				this._propertyBufferGold[2].active = true;
				this._propertyBufferGoldNum[2].active = true;
				this._propertyBufferPichs[2].active = false;
				this._itemBuyState[2].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item3 == 1)
			{
				this._propertyBufferFree[2].active = false;
				this._propertyBufferGold[2].active = false;
				this._propertyBufferGoldNum[2].active = false;
				this._propertyBufferPichs[2].active = true;
				this._itemBuyState[2].active = true;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item4 == -1)
			{
				this._propertyBufferFree[3].active = true;
				this._propertyBufferGold[3].active = false;
				this._propertyBufferGoldNum[3].active = false;
				this._propertyBufferPichs[3].active = false;
				this._itemBuyState[3].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item4 == 0)
			{
				this._propertyBufferFree[3].active = false;
				this._propertyBufferGold[3].active = true;
				this._propertyBufferGoldNum[3].active = true;
				this._propertyBufferPichs[3].active = false;
				this._itemBuyState[3].active = false;
			}
			if (DataManager.Instance.dataPlayerInfo.m_Player_item4 == 1)
			{
				this._propertyBufferFree[3].active = false;
				this._propertyBufferGold[3].active = false;
				this._propertyBufferGoldNum[3].active = false;
				this._propertyBufferPichs[3].active = true;
				this._itemBuyState[3].active = true;
			}
		}

		/// <summary>
		/// Takes the current match helper from ServerManager and starts matching on UIManager's
		/// coroutine runner, since this panel class is not the one running coroutines.
		/// </summary>
		private void InitMatchPlayerData()
		{
			this.raceMatchHelper = SingletonObject<ServerManager>.Instance.RaceMatchHelper;
			SingletonObject<UIManager>.Instance.StartCoroutine(this.MatchNewCompetitors());
		}

		/// <summary>
		/// Waits one frame if there is no player uuid yet. It then requests a match and polls each
		/// frame while the request is connecting.
		/// </summary>
		private IEnumerator MatchNewCompetitors()
		{
			if (SingletonObject<ServerManager>.Instance.playerUuid == string.Empty)
			{
				yield return null;
			}
			this.raceMatchHelper = SingletonObject<ServerManager>.Instance.request.refreshMatch(this.raceMatchHelper, SingletonObject<ServerManager>.Instance.playerUuid);
			while (this.raceMatchHelper.isConnecting)
			{
				yield return null;
			}
			// On success it fills the opponent slots and logs the refresh with the win count.
			// Otherwise it starts itself again, so a failed match keeps retrying until one
			// completes.
			if (this.raceMatchHelper.hasComplete)
			{
				this.RefreshCompetitorsData();
				Singleton<FlurryLogger>.Instance.Underground_Refresh_Consume(DataManager.Instance.dataPlayerInfo.m_Player_underNum);
			}
			else
			{
				SingletonObject<UIManager>.Instance.StartCoroutine(this.MatchNewCompetitors());
			}
		}

		/// <summary>
		/// The boost expiry is checked on every tick. The season countdown runs only once rank data
		/// has arrived.
		/// </summary>
		private void OnUIUpdate()
		{
			this.UpdateItemAllTime();
			if (this.isCanUpdateTime)
			{
				this.UpdateTime();
			}
		}

		/// <summary>
		/// Removing the tick handler here pairs with the += in Show, so repeated Show and Hide
		/// cycles do not stack handlers.
		/// </summary>
		public override void Hide()
		{
			base.Hide();
			SingletonObject<UIManager>.Instance.onUiUpdate -= this.OnUIUpdate;
		}

		/// <summary>
		/// Fills one slot per competitor and hides its loading icons. It then preselects the
		/// competitor whose car has the lowest Score. Competitors is expected to hold at most three
		/// entries, one per _playerContest slot.
		/// </summary>
		private void RefreshCompetitorsData()
		{
			// Rank and season data are refreshed at the same time, on a separate coroutine.
			this.RefreshRankInfo();
			int weakestIndex = -1;
			int lowestScore = -1;
			List<Race> competitors = this.raceMatchHelper.Competitors;
			for (int i = 0; i < competitors.Count; i++)
			{
				string index_s = (i + 1).ToString();
				UnityEngine.Transform parent = this._playerContest[i].transform.parent;
				parent.transform.Find("mode_underground_u1_level" + index_s).GetComponent<UILabel>().text = "LV:" + competitors[i].User.Level;
				parent.transform.Find("mode_underground_u1_player" + index_s).GetComponent<UILabel>().text = competitors[i].User.Name;
				parent.transform.Find("mode_underground_u1_sf" + index_s).GetComponent<UILabel>().text = "RP" + competitors[i].User.Rp;
				parent.transform.Find("mode_underground_u1_loading").gameObject.active = false;
				parent.transform.Find("mode_underground_u1_loading_ic").gameObject.active = false;
				// Slots whose competitor has no car keep their previous car, vehicle and upgrade
				// display, and they are never candidates for preselection.
				if (competitors[i].Car != null)
				{
					// Car IDs below 10 are zero-padded: CarID 7 gives "Vehicle_07" and CarID 12
					// gives "Vehicle_12". The same ID names the sprite and looks up the vehicle's
					// name and level.
					string vehicleID = "Vehicle_0" + competitors[i].Car.CarID;
					if (competitors[i].Car.CarID >= 10)
					{
						vehicleID = "Vehicle_" + competitors[i].Car.CarID;
					}
					parent.transform.Find("mode_underground_u1_car" + index_s).GetComponent<UISprite>().spriteName = vehicleID;
					parent.transform.Find("mode_underground_u1_vehicle" + index_s).GetComponent<UILabel>().text = DataManager.Instance.dataVehicle.getOneVehicle(vehicleID).m_Vehicle_name;
					parent.transform.Find("mode_underground_u1_power" + index_s).GetComponent<UILabel>().text = "[" + DataManager.Instance.dataVehicle.getOneVehicle(vehicleID).m_Vehicle_level + "]" + competitors[i].Car.Score;
					// Each of the four objects is shown only when the matching GetUpgrade value is
					// 1.
					parent.transform.Find("zhuangbei_1").gameObject.active = competitors[i].Car.GetUpgrade(0) == 1;
					parent.transform.Find("zhuangbei_2").gameObject.active = competitors[i].Car.GetUpgrade(1) == 1;
					parent.transform.Find("zhuangbei_3").gameObject.active = competitors[i].Car.GetUpgrade(2) == 1;
					parent.transform.Find("zhuangbei_4").gameObject.active = competitors[i].Car.GetUpgrade(3) == 1;
					// The first car's score seeds the minimum. Because the comparison is >=, ties
					// go to the later slot. For example, scores 300, 250 and 250 select index 2.
					if (lowestScore == -1)
					{
						lowestScore = competitors[i].Car.Score;
					}
					if (lowestScore >= competitors[i].Car.Score)
					{
						lowestScore = competitors[i].Car.Score;
						weakestIndex = i;
					}
				}
			}
			// If no competitor has a car, weakestIndex stays -1, so nothing is preselected and the choose
			// tip stays visible.
			if (weakestIndex >= 0)
			{
				this.OnRefreshContest(weakestIndex);
			}
		}

		/// <summary>
		/// Starts GetRankInfo on UIManager's coroutine runner.
		/// </summary>
		public void RefreshRankInfo()
		{
			SingletonObject<UIManager>.Instance.StartCoroutine(this.GetRankInfo());
		}

		/// <summary>
		/// Fetches the rank and polls each frame until hasComplete. Only a response with Status
		/// Complete updates the labels, the stored score and the season countdown.
		/// </summary>
		private IEnumerator GetRankInfo()
		{
			if (SingletonObject<ServerManager>.Instance.playerUuid == string.Empty)
			{
				yield return null;
			}
			RankHelper rankHelper = SingletonObject<ServerManager>.Instance.request.getRank(SingletonObject<ServerManager>.Instance.playerUuid);
			while (!rankHelper.hasComplete)
			{
				yield return null;
			}
			if (rankHelper.Status == RacingClient.BasicClient.RequestStats.Complete)
			{
				// Rank text rules: Total 0 with Rank 0 shows "-/-", and any Rank above Total shows
				// "-", which also covers Total 0 with a positive Rank.
				string rank = rankHelper.Rank.ToString();
				if (rankHelper.Total == 0)
				{
					rank = "-/-";
				}
				if (rankHelper.Rank > rankHelper.Total)
				{
					rank = "-";
				}
				// The rank ratio is stored only for a real position. For example, rank 5 of 200
				// stores 0.025.
				if (rankHelper.Total != 0 && rankHelper.Rank <= rankHelper.Total)
				{
					int myRank = rankHelper.Rank;
					int total = rankHelper.Total;
					float rate = (float)myRank / total;
					Singleton<GameContext>.Instance.ac_underground_rank = rate;
				}
				this.uiPanel.transform.Find("mode_underground_underground3/Rank_n").GetComponent<UILabel>().text = rank;
				this.uiPanel.transform.Find("mode_underground_underground3/RP_n").GetComponent<UILabel>().text = rankHelper.RP.ToString();
				// The server's RP becomes the player's local score and is saved through
				// UpdateScore.
				DataManager.Instance.dataPlayerInfo.m_Score = rankHelper.RP;
				DataManager.Instance.dataPlayerInfo.UpdateScore();
				this.uiPanel.transform.Find("mode_underground_underground3/mode_underground_u3_day").GetComponent<UILabel>().text = "Season " + rankHelper.SeasonNum.ToString();
				// TimeRemain is added in seconds to the current UTC seconds, which turns the
				// remaining duration into a fixed end time that UpdateTime compares against.
				this.targetTime = SingletonObject<LocalDataManager>.Instance.UTCTime / 10000000L + rankHelper.TimeRemain;
				this.isCanUpdateTime = true;
			}
		}

		/// <summary>
		/// Shows whole days while at least one full day remains, and H:M:S below that. For example,
		/// 200,000 seconds is 2 days and prints "2Day Remaining". 5,000 seconds gives 1, 23 and 20
		/// to getTimeHMS.
		/// </summary>
		private void UpdateTime()
		{
			if (this.isCanUpdateTime)
			{
				long secondsLeft = this.targetTime - SingletonObject<LocalDataManager>.Instance.UTCTime / 10000000L;
				string str = string.Empty;
				if (secondsLeft > 0L)
				{
					if ((int)(secondsLeft / 60L / 60L / 24L) >= 1)
					{
						str = (int)(secondsLeft / 60L / 60L / 24L) + "Day Remaining";
					}
					else
					{
						int hours = (int)secondsLeft / 60 / 60;
						int minutes = (int)(secondsLeft / 60L) % 60;
						int seconds = (int)secondsLeft % 60;
						str = GameDefine.getTimeHMS(hours, minutes, seconds);
					}
				}
				else
				{
					str = "00:00:00";
					SingletonObject<UIManager>.Instance.StartCoroutine(SingletonObject<ServerManager>.Instance.UpdateReward());
					this.isCanUpdateTime = false;
				}
				this.seasonAndTimeRemain.text = str;
			}
		}
	}
}
