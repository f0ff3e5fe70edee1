/*
 * Offers one car from the current career level at a price derived from the player's gold, and
 * handles buying it. Show calls InitData, which picks the car into targetVehicle, sets its price
 * in goldCal, fills the labels and rebuilds the garage car model. HandleAction reads those two
 * fields when the purchase button is clicked, so Show must run before a purchase. A successful
 * purchase grants and selects the car and returns to the main page. A failed one opens the shop
 * instead.
 */
using System;
using System.Linq;
using UnityEngine;
using belviren;

namespace belviren
{
	public class UIOnetimeOffer: UIBase<UIOnetimeOffer>
	{
		/// <summary>
		/// Offer price in gold, set by InitData and charged by the purchase branch.
		/// </summary>
		private int goldCal;
		private DataVehicleOne targetVehicle;

		public override void Init(GameObject panel)
		{
			base.Init(panel);
			// Keeps the panel hidden until Show activates it.
			this.uiPanel.SetActiveRecursively(false);
		}

		public void HandleDrag(Vector2 delta)
		{
			// Forwards drag input to the garage camera.
			SingletonObject<CameraControlGarage>.Instance.OnDrag(delta);
		}

		public override void HandleAction(NGUIClick uiEvent)
		{
			switch (uiEvent.gameObject.name)
			{
				case "OnetimeOfferPurchase":
					// The car is granted only if costGold accepts the offer price. Otherwise the
					// else branch runs.
					if (DataManager.Instance.dataPlayerInfo.costGold(this.goldCal))
					{
						DataManager.Instance.dataCarInfo.buyCar(this.targetVehicle.m_Vehicle_ID);
						DataManager.Instance.dataPlayerInfo.UpdateAddOneVehicle_Collection();
						DataManager.Instance.dataPlayerInfo.m_Car_ID = this.targetVehicle.m_Vehicle_ID;
						DataManager.Instance.dataPlayerInfo.refreshCarID();

						SingletonObject<UIManager>.Instance.OpenPage(UIPage.MainPage);
						
						DataManager.Instance.dataModeCareer.RefreshOneTimeOfferNowShowed();
						DataManager.Instance.ConsumeGold(UseGoldReason.OTO, this.goldCal);
						// Passes the current gold plus the offer price, alongside the current
						// career mode ID.
						Singleton<FlurryLogger>.Instance.OneTimeOffer_Purchase(
							DataManager.Instance.dataPlayerInfo.m_Player_gold + this.goldCal, 
							DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID);
						
						Singleton<UITop>.Instance.InitDamageInfo();
					}
					else
					{
						Singleton<UIShop>.Instance.Show(0);
						// Marks the gold purchase as pending for this offer.
						DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.OTO);
					}
					break;
			}
		}
		
		public override void Show()
		{
			base.Show();
			this.InitData();
		}
		
		public DataVehicleOne TargetVehicle
		{
			get { return this.targetVehicle; }
		}
		
		private void InitData()
		{
			Singleton<UITop>.Instance.ShowBackBtnIcon();
			Transform transform = this.uiPanel.transform.Find("OnetimeOffer_OnetimeOffer_02");
			
			// Candidates are all vehicles whose level string equals the current career level.
			var list = DataManager.Instance.dataVehicle.m_VehicleAll.Values
				.Where(value => value.m_Vehicle_level == DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_level)
				.ToList();
			list.Sort(this.SortById);
			
			// The price starts at the player's gold plus a level bonus. For example, 100 gold at
			// level B gives 125. A level outside C, B, A and S adds nothing.
			this.goldCal = DataManager.Instance.dataPlayerInfo.m_Player_gold;
			switch (DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_level)
			{
				case "C":
					this.goldCal += 9;
					break;
				case "B":
					this.goldCal += 25;
					break;
				case "A":
					this.goldCal += 35;
					break;
				case "S":
					this.goldCal += 50;
					break;
			}

			this.targetVehicle = null;
			// The search treats list[0] as the lowest price band and the last entry as the
			// highest. A price at or below the first car's minimum is raised to that minimum. A
			// price at or above the last car's maximum is capped to that maximum. Otherwise the
			// first car whose band strictly contains the price is chosen at that price.
			for (var i = 0; i < list.Count; ++i)
			{
				if (this.goldCal <= list[0].m_Price_Limit_Min)
				{
					this.targetVehicle = list[0];
					this.goldCal = this.targetVehicle.m_Price_Limit_Min;
					break;
				}
				if (this.goldCal >= list[list.Count - 1].m_Price_Limit_Max)
				{
					this.targetVehicle = list[list.Count - 1];
					this.goldCal = this.targetVehicle.m_Price_Limit_Max;
					break;
				}
				if (this.goldCal > list[i].m_Price_Limit_Min && this.goldCal < list[i].m_Price_Limit_Max)
				{
					this.targetVehicle = list[i];
					break;
				}
			}
			// An empty list or no matching band leaves the previous labels and car model
			// untouched.
			if (this.targetVehicle == null) return;
			
			var shopPrice = this.targetVehicle.m_Price_gold;
			
			transform.Find("OnetimeOffer_OnetimeOffer_gold/OnetimeOffer_OnetimeOffer_gold2").GetComponent<UILabel>().text = this.goldCal.ToString();
			transform.Find("OnetimeOffer_OnetimeOffer_gold_old/OldNum").GetComponent<UILabel>().text = shopPrice.ToString();
			// For example, an offer of 300 against a shop price of 1000 gives a rate of 0.7, and
			// the label shows "70%OFF". The int division truncates the percentage.
			var rate = (shopPrice - this.goldCal) * 100 / shopPrice;
			this.uiPanel.transform.Find("OnetimeOffer_n1").GetComponent<UILabel>().text = rate + "%OFF";
			
			DataCarInfoOne oneCar = DataManager.Instance.dataCarInfo.getOneCar(this.targetVehicle.m_Vehicle_ID);
			SingletonObject<CarManager>.Instance.garageCar.RebuildGarageCar(oneCar.m_carShapeData);
			
			transform.Find("Car_Properties_Car_gear/Car_Properties_gear_number").GetComponent<UILabel>().text = oneCar.m_C.ToString();
			// Each bar divides the stat by a fixed maximum. Weight maps 750 to an empty bar and
			// 1350 to a full one.
			transform.Find("Car_Properties_Car_gear/Car_Properties_gear_yellow").GetComponent<UISprite>().fillAmount = oneCar.m_C / 3000f;
			
			transform.Find("Car_Properties_Car_grip/Car_Properties_grip_number").GetComponent<UILabel>().text = oneCar.m_S.ToString();
			transform.Find("Car_Properties_Car_grip/Car_Properties_grip_yellow").GetComponent<UISprite>().fillAmount = oneCar.m_S / 22000f;
			
			transform.Find("Car_Properties_Car_power/Car_Properties_power_number").GetComponent<UILabel>().text = oneCar.m_P.ToString();
			transform.Find("Car_Properties_Car_power/Car_Properties_power_yellow").GetComponent<UISprite>().fillAmount = oneCar.m_P / 900000f;
			
			transform.Find("Car_Properties_Car_weight/Car_Properties_weight_number").GetComponent<UILabel>().text = oneCar.m_M.ToString();
			transform.Find("Car_Properties_Car_weight/Car_Properties_weight_yellow").GetComponent<UISprite>().fillAmount = (oneCar.m_M - 750f) / 600f;
			
			SingletonObject<UIManager>.Instance.ShowCarInfoOnTopPanel(this.targetVehicle.m_Vehicle_ID);
		}

		private int SortById(DataVehicleOne a, DataVehicleOne b)
		{
			// This is a string comparison, so an ID of "10" sorts before "9".
			return String.Compare(a.m_Vehicle_ID, b.m_Vehicle_ID);
		}

		public override void Hide()
		{
			base.Hide();
		}
	}
}
