/*
 * Drives the car dealer screen: the player picks one of six classes, sees up to four vehicles of
 * that class in slots, previews one in the garage, then buys or equips it. Init caches child
 * objects by name into dictionaries, and HandleAction routes each click by object name to class
 * selection, slot selection, purchase or equipping. State is shared through m_carLevel, m_carIndex
 * and carIDList, which maps slot numbers 1..4 to vehicle IDs and is rebuilt on every class change.
 * CarLevelSelect must run before CarSelect, buyCar or startCar so that carIDList holds the class
 * on screen.
 */
using System.Collections.Generic;
using UnityEngine;
namespace belviren
{
	public class UICarDealer : UIBase<UICarDealer>
	{
		/// <summary>
		/// Class codes in display order; Next and Previous step through this order and wrap at both
		/// ends.
		/// </summary>
		private string[] carLevels = { "D", "C", "B", "A", "S", "L" };
		/// <summary>
		/// Indexed by the state from getCarState: 2 "buy", 3 "own", 4 "started"; entries 0 and 1
		/// are never used as keys.
		/// </summary>
		private string[] buttonStr = { "", "", "buy", "own", "started" };
		private GameObject panel1;
		private GameObject panel2;
		private GameObject panel3;
		private Dictionary<string, GameObject> carLevelSelectBtnDic = new Dictionary<string, GameObject>();
		/// <summary>
		/// Slot number 1..4 to its vehicle button under the second panel.
		/// </summary>
		private Dictionary<int, GameObject> carSelectBtnDic = new Dictionary<int, GameObject>();
		/// <summary>
		/// Slot number to vehicle ID for the class on screen; keys run 1..n with no gaps, which the
		/// loop in startCar relies on.
		/// </summary>
		private Dictionary<int, string> carIDList = new Dictionary<int, string>();
		/// <summary>
		/// Keyed by "buy", "own" and "started"; setButton leaves only the group for the selected
		/// car's state active.
		/// </summary>
		private Dictionary<string, GameObject> carStateDic = new Dictionary<string, GameObject>();
		private string m_carLevel;
		/// <summary>
		/// Selected slot, 1..4; CarSelect reads it to clear the old highlight, so it must always be
		/// a key of carSelectBtnDic.
		/// </summary>
		private int m_carIndex;
		private UILabel unlock;
		/// <summary>
		/// Caches child objects by name; every Find must succeed, since Transform.Find returns null
		/// for a missing child and the following .gameObject then throws.
		/// </summary>
		public void Init(GameObject root)
		{
			this.uiPanel = root;
			this.unlock = this.uiPanel.transform.Find("Unlock").GetComponent<UILabel>();
			this.panel1 = this.uiPanel.transform.Find("CarDealer_CarDealer_01").gameObject;
			this.panel2 = this.uiPanel.transform.Find("CarDealer_CarDealer_02").gameObject;
			this.panel3 = this.uiPanel.transform.Find("CarDealer_CarDealer_03").gameObject;
			// Clearing first lets Init run again, because Dictionary.Add throws on a key already
			// present.
			this.carLevelSelectBtnDic.Clear();
			for (int i = 0; i < this.carLevels.Length; i++)
			{
				// For example, class "S" maps to the child "CarDealer_CarDealer_S".
				this.carLevelSelectBtnDic.Add(this.carLevels[i], this.panel1.transform.Find("CarDealer_CarDealer_" + this.carLevels[i]).gameObject);
			}
			this.carSelectBtnDic.Clear();
			for (int i = 1; i <= 4; i++)
			{
				this.carSelectBtnDic.Add(i, this.panel2.transform.Find("CarDealer_CarDealer_02_" + i).gameObject);
			}
			this.carStateDic.Clear();
			for (int i = 2; i <= 4; i++)
			{
				// Uses buttonStr[2..4], so the keys are "buy", "own" and "started", e.g. the child
				// "CarDealer_CarDealer_buy".
				this.carStateDic.Add(this.buttonStr[i], this.panel3.transform.Find("CarDealer_CarDealer_" + this.buttonStr[i]).gameObject);
			}
			// The screen starts hidden; Show makes it visible.
			this.uiPanel.SetActiveRecursively(false);
		}
		public void HandleDrag(Vector2 delta)
		{
			SingletonObject<CameraControlGarage>.Instance.OnDrag(delta);
		}
		public override void HandleAction(NGUIClick uiEvent)
		{
			// Names not listed fall through and are ignored. Slot clicks come from child "03" of
			// each slot, e.g. "CarDealer_CarDealer_02_203" selects slot 2.
			switch (uiEvent.gameObject.name)
			{
			case "CarDealer_CarDealer_A_B":
				this.CarLevelSelect("A");
				break;
			case "CarDealer_CarDealer_B_B":
				this.CarLevelSelect("B");
				break;
			case "CarDealer_CarDealer_C_B":
				this.CarLevelSelect("C");
				break;
			case "CarDealer_CarDealer_D_B":
				this.CarLevelSelect("D");
				break;
			case "CarDealer_CarDealer_S_B":
				this.CarLevelSelect("S");
				break;
			case "CarDealer_CarDealer_L_B":
				this.CarLevelSelect("L");
				break;
			case "CarDealer_CarDealer_02_103":
				this.CarSelect(1);
				break;
			case "CarDealer_CarDealer_02_203":
				this.CarSelect(2);
				break;
			case "CarDealer_CarDealer_02_303":
				this.CarSelect(3);
				break;
			case "CarDealer_CarDealer_02_403":
				this.CarSelect(4);
				break;
			case "CarDealer_CarDealer_cash_01":
				// 1 pays in cash; any other value pays in gold.
				this.buyCar(1);
				break;
			case "CarDealer_CarDealer_gold_01":
				this.buyCar(2);
				break;
			case "CarDealer_CarDealer_start_bt":
				this.startCar();
				break;
			// R moves to the next class, L to the previous one.
			case "CarDealer_card_sign_R":
				this.CarLevelSelectNext();
				break;
			case "CarDealer_card_sign_L":
				this.CarLevelSelectPrevious();
				break;
			}
		}
		/// <summary>
		/// If m_carLevel is not in carLevels, index stays 0 and the next class is carLevels[1], not carLevels[0].
		/// </summary>
		private void CarLevelSelectNext()
		{
			int index = 0;
			for (int i = 0; i < this.carLevels.Length; i++)
			{
				if (this.carLevels[i] == this.m_carLevel)
				{
					index = i;
				}
			}
			// Example: from "L" (index 5) the index becomes 6, which wraps to 0, giving "D".
			index++;
			if (index >= this.carLevels.Length)
			{
				index = 0;
			}
			this.CarLevelSelect(this.carLevels[index]);
		}
		private void CarLevelSelectPrevious()
		{
			int index = 0;
			for (int i = 0; i < this.carLevels.Length; i++)
			{
				if (this.carLevels[i] == this.m_carLevel)
				{
					index = i;
				}
			}
			// Example: from "D" (index 0) the index becomes -1 and wraps to 5, giving "L"; an
			// unknown m_carLevel also lands on "L".
			index--;
			if (index < 0)
			{
				index = this.carLevels.Length - 1;
			}
			this.CarLevelSelect(this.carLevels[index]);
		}
		/// <summary>
		/// Closes the properties panel and undoes the preview left by CarSelect: the garage car is
		/// rebuilt from carInfoNow, and the top panel shows the player's equipped car again.
		/// </summary>
		public override void Hide()
		{
			base.Hide();
			belviren.UICarProperties.Instance.Hide();
			SingletonObject<CarManager>.Instance.garageCar.RebuildGarageCar(DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData);
			SingletonObject<UIManager>.Instance.ShowCarInfoOnTopPanel(DataManager.Instance.dataPlayerInfo.m_Car_ID);
		}
		public override void Show()
		{
			base.Show();
			belviren.UICarProperties.Instance.Show();
			belviren.UICarProperties.Instance.InitCarDealerBackgroundData();
			// Reset to slot 1 before CarLevelSelect, because CarSelect first clears the highlight
			// of the old m_carIndex and needs a valid key in carSelectBtnDic.
			this.m_carIndex = 1;
			// The level's text must match a key of carLevelSelectBtnDic, e.g. "B". CarLevelSelect
			// also selects slot 1 as the default.
			this.CarLevelSelect(DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_level.ToString());
			// Moves the selection onto the slot holding the current vehicle; if no slot matches,
			// slot 1 stays selected.
			foreach (KeyValuePair<int, string> current in this.carIDList)
			{
				if (current.Value == DataManager.Instance.dataVehicle.VehicleNow.m_Vehicle_ID)
				{
					this.CarSelect(current.Key);
				}
			}
			SingletonObject<UIManager>.Instance.ShowTopBackBtn();
		}
		/// <summary>
		/// Shows the action group for state t (2 buy, 3 own, 4 started), hides the other two and
		/// replays the tween of the shown group; index 1 is skipped because buttonStr[1] is not a
		/// key of carStateDic.
		/// </summary>
		private void setButton(int t)
		{
			for (int i = 1; i <= 4; i++)
			{
				if (i > 1)
				{
					this.carStateDic[this.buttonStr[i]].SetActiveRecursively(i == t);
				}
				if (i == t && i >= 2)
				{
					GameDefine.RePlayTweenAnim(this.carStateDic[this.buttonStr[i]]);
				}
			}
			// Runs after the loop because activating the buy group recursively also turns its cash
			// and "or" children back on; they are hidden again here when the vehicle has no cash
			// price. It reads carIDList[m_carIndex], so m_carIndex must already point at the new
			// slot.
			if (t == 2)
			{
				DataVehicleOne oneVehicle = DataManager.Instance.dataVehicle.getOneVehicle(this.carIDList[this.m_carIndex]);
				if (oneVehicle.m_Price_cash > 0)
				{
					this.carStateDic[this.buttonStr[2]].transform.Find("CarDealer_CarDealer_cash").Find("CarDealer_CarDealer_cash_02").GetComponent<UILabel>().text = oneVehicle.m_Price_cash.ToString();
				}
				else
				{
					this.carStateDic[this.buttonStr[2]].transform.Find("CarDealer_CarDealer_cash").gameObject.SetActiveRecursively(false);
					this.carStateDic[this.buttonStr[2]].transform.Find("CarDealer_C_or").gameObject.SetActiveRecursively(false);
				}
				this.carStateDic[this.buttonStr[2]].transform.Find("CarDealer_CarDealer_gold").Find("CarDealer_CarDealer_gold_02").GetComponent<UILabel>().text = oneVehicle.m_Price_gold.ToString();
			}
		}
		/// <summary>
		/// Sets a slot's look for a state from getCarState. State 2 (not owned) shows child "02"
		/// and the "04" score label; state 3 shows the equipped marker and the text "OWN"; state 4
		/// shows the STARTED badge and text. States 3 and 4 hide the score. Child names join the
		/// slot and a suffix, e.g. slot 3 gives "CarDealer_CarDealer_02_304" and
		/// "CarDealer_car_equipped_03".
		/// </summary>
		private void setPanel2(int id, int state)
		{
			switch (state)
			{
			case 1:
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "02").gameObject.SetActiveRecursively(true);
				this.carSelectBtnDic[id].transform.Find("CarDealer_car_equipped_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_b_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_t_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "04").gameObject.SetActiveRecursively(true);
				break;
			case 2:
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "02").gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_car_equipped_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_b_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_t_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "04").gameObject.SetActiveRecursively(true);
				break;
			case 3:
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "02").gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_car_equipped_0" + id).gameObject.SetActiveRecursively(true);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_b_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_t_0" + id).gameObject.SetActiveRecursively(true);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_t_0" + id).gameObject.GetComponent<UILabel>().text = "OWN";
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "04").gameObject.SetActiveRecursively(false);
				break;
			case 4:
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "02").gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_car_equipped_0" + id).gameObject.SetActiveRecursively(false);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_b_0" + id).gameObject.SetActiveRecursively(true);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_t_0" + id).gameObject.SetActiveRecursively(true);
				this.carSelectBtnDic[id].transform.Find("CarDealer_STARTED_t_0" + id).gameObject.GetComponent<UILabel>().text = "STARTED";
				this.carSelectBtnDic[id].transform.Find("CarDealer_CarDealer_02_" + id + "04").gameObject.SetActiveRecursively(false);
				break;
			}
		}
		/// <summary>
		/// Resets all six class buttons to unselected: the "_B02" highlight and the "New" badge are
		/// turned off and the label tween is rewound. "L" instead swaps which of its two labels
		/// shows, turning LevelLabel2 on; CarLevelSelect reverses this swap for the selected
		/// button.
		/// </summary>
		public void InitCarLevelBtnState()
		{
			for (int i = 0; i < this.carLevels.Length; i++)
			{
				this.carLevelSelectBtnDic[this.carLevels[i]].transform.Find("CarDealer_CarDealer_" + this.carLevels[i] + "_B02").gameObject.active = false;
				this.carLevelSelectBtnDic[this.carLevels[i]].transform.Find("CarDealer_CarDealer_" + this.carLevels[i] + "New").gameObject.SetActiveRecursively(false);
				if (this.carLevels[i] != "L")
				{
					this.carLevelSelectBtnDic[this.carLevels[i]].transform.Find("LevelLabel").GetComponent<UITweener>().ResetToBeginning();
				}
				else
				{
					this.carLevelSelectBtnDic[this.carLevels[i]].transform.Find("LevelLabel2").gameObject.active = true;
					this.carLevelSelectBtnDic[this.carLevels[i]].transform.Find("LevelLabel").gameObject.active = false;
				}
			}
		}
		/// <summary>
		/// Precondition: carLevel must be one of carLevels, and the class must have at least one
		/// vehicle, since CarSelect(1) reads carIDList[1].
		/// </summary>
		public void CarLevelSelect(string carLevel)
		{
			// Stored first because Next and Previous read it to find the current position.
			this.m_carLevel = carLevel;
			this.InitCarLevelBtnState();
			this.carLevelSelectBtnDic[carLevel].transform.Find("CarDealer_CarDealer_" + carLevel + "_B02").gameObject.active = true;
			GameDefine.RePlayTweenAnim(this.carLevelSelectBtnDic[carLevel].transform.Find("CarDealer_CarDealer_" + carLevel + "_B02").gameObject);
			if (carLevel != "L")
			{
				GameDefine.RePlayTweenAnim(this.carLevelSelectBtnDic[carLevel].transform.Find("LevelLabel").gameObject);
			}
			else
			{
				this.carLevelSelectBtnDic[carLevel].transform.Find("LevelLabel2").gameObject.active = false;
				this.carLevelSelectBtnDic[carLevel].transform.Find("LevelLabel").gameObject.active = true;
			}
			// Rebuilds carIDList for the new class before CarSelect reads it.
			this.CarSelectFrameInfoInit(carLevel);
			this.CarSelect(1);
			this.unlock.gameObject.active = false;
		}
		/// <summary>
		/// Maps a vehicle to a buttonStr index: 2 when it is not owned (m_have is 0), 4 when it is
		/// the player's equipped car, 3 when it is owned but not equipped. Ownership is checked
		/// first.
		/// </summary>
		private int getCarState(string carID)
		{
			if (DataManager.Instance.dataCarInfo.getOneCar(carID).m_have == 0)
			{
				return 2;
			}
			if (carID == DataManager.Instance.dataPlayerInfo.m_Car_ID)
			{
				return 4;
			}
			return 3;
		}
		/// <summary>
		/// Fills slots 1..n in the dictionary's order and hides the rest. A class with more than
		/// four vehicles throws a KeyNotFoundException at carSelectBtnDic[5].
		/// </summary>
		public void CarSelectFrameInfoInit(string carLevel)
		{
			// The iteration order of this dictionary decides which slot each vehicle gets.
			Dictionary<string, DataVehicleOne> vehicles = DataManager.Instance.dataVehicle.getVehicles(carLevel);
			int slot = 1;
			this.carIDList.Clear();
			foreach (KeyValuePair<string, DataVehicleOne> current in vehicles)
			{
				DataCarInfoOne oneCar = DataManager.Instance.dataCarInfo.getOneCar(current.Value.m_Vehicle_ID);
				GameObject carButton = this.carSelectBtnDic[slot];
				carButton.SetActiveRecursively(true);
				// Child 04 shows the score, 05 the name and 06 a sprite named after the vehicle
				// ID. Children 01 and 08 are hidden; 08 is the selection highlight that CarSelect
				// turns on.
				carButton.transform.Find("CarDealer_CarDealer_02_" + slot + "04").GetComponent<UILabel>().text = current.Value.m_Score.ToString();
				carButton.transform.Find("CarDealer_CarDealer_02_" + slot + "05").GetComponent<UILabel>().text = current.Value.m_Vehicle_name;
				carButton.transform.Find("CarDealer_CarDealer_02_" + slot + "06").GetComponent<UISprite>().spriteName = current.Value.m_Vehicle_ID;
				carButton.transform.Find("CarDealer_CarDealer_02_" + slot + "01").gameObject.SetActiveRecursively(false);
				carButton.transform.Find("CarDealer_CarDealer_02_" + slot + "08").gameObject.SetActiveRecursively(false);
				this.carIDList.Add(slot, current.Value.m_Vehicle_ID);
				this.setPanel2(slot, this.getCarState(current.Value.m_Vehicle_ID));
				slot++;
			}
			// Hides the unused slots, e.g. a class with 3 vehicles hides slot 4.
			while (slot <= 4)
			{
				this.carSelectBtnDic[slot].SetActiveRecursively(false);
				slot++;
			}
		}
		/// <summary>
		/// Moves the highlight from the old slot to index, stores the vehicle as the player's
		/// selection and shows the matching buy, own or started group. It then previews the car's
		/// shape in the garage and updates the info panels. It does not equip the car; startCar
		/// does that.
		/// </summary>
		public void CarSelect(int index)
		{
			this.carSelectBtnDic[this.m_carIndex].transform.Find("CarDealer_CarDealer_02_" + this.m_carIndex + "08").gameObject.active = false;
			// Updated before setButton, whose buy branch reads carIDList[m_carIndex] for the
			// prices.
			this.m_carIndex = index;
			this.carSelectBtnDic[index].transform.Find("CarDealer_CarDealer_02_" + index + "08").gameObject.active = true;
			DataManager.Instance.dataPlayerInfo.m_Car_ID_Select = this.carIDList[index];
			this.setButton(this.getCarState(this.carIDList[index]));
			// While the course is unfinished: past step 12 the course car display is called; at
			// step 12 the buy tip shows only for class D, slot 1, and is hidden for any other
			// pick.
			if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse)
			{
				if (DataManager.Instance.dataPlayerInfo.m_CourseIndex > 12)
				{
					SingletonObject<CarManager>.Instance.ShowCarInCourse();
				}
				if (DataManager.Instance.dataPlayerInfo.m_CourseIndex == 12)
				{
					if (this.m_carLevel == "D" && index == 1)
					{
						Singleton<UICourse>.Instance.ShowBuyCarTip(true);
					}
					else
					{
						Singleton<UICourse>.Instance.ShowBuyCarTip(false);
					}
				}
			}
			SingletonObject<CarManager>.Instance.garageCar.RebuildGarageCar(DataManager.Instance.dataCarInfo.getOneCar(this.carIDList[index]).m_carShapeData);
			SingletonObject<UIManager>.Instance.ShowSelectCarInfo(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
			SingletonObject<UIManager>.Instance.ShowCarInfoOnTopPanel(DataManager.Instance.dataPlayerInfo.m_Car_ID_Select);
		}
		/// <summary>
		/// Buys the selected vehicle. After a successful charge the car is marked bought, the
		/// collection is updated, course step 12 is advanced, the spend is logged, startCar equips
		/// the car and the car info is sent to the server. If the charge fails, the shop opens on
		/// the matching currency tab and a pending purchase reason is recorded.
		/// </summary>
		public void buyCar(int d)
		{
			DataVehicleOne oneVehicle = DataManager.Instance.dataVehicle.getOneVehicle(this.carIDList[this.m_carIndex]);
			if (d == 1)
			{
				// The result of costCash decides the branch; the purchase steps run only when it
				// returns true.
				if (DataManager.Instance.dataPlayerInfo.costCash(oneVehicle.m_Price_cash))
				{
					DataManager.Instance.dataCarInfo.buyCar(this.carIDList[this.m_carIndex]);
					DataManager.Instance.dataPlayerInfo.UpdateAddOneVehicle_Collection();
					if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse && DataManager.Instance.dataPlayerInfo.m_CourseIndex == 12)
					{
						Singleton<UICourse>.Instance.ShowBuyCarTip(false);
						DataManager.Instance.dataPlayerInfo.CourseIndexAddOne();
						DataManager.Instance.dataPlayerInfo.UpdateCourseIndex();
					}
					Singleton<FlurryLogger>.Instance.Cash_Consume("BuyCar", oneVehicle.m_Price_cash);
					Singleton<FlurryLogger>.Instance.Vehicle_Consume(oneVehicle.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, "Cash");
					this.startCar();
					SingletonObject<ServerManager>.Instance.UpdateCarInfoToServer();
				}
				else
				{
					Singleton<UIShop>.Instance.Show((int)UIShop.Category.Cash);
					DataManager.Instance.SetCashPurchaseStateInWait(PurchaseCashReason.BuyCar);
				}
			}
			else if (DataManager.Instance.dataPlayerInfo.costGold(oneVehicle.m_Price_gold))
			{
				DataManager.Instance.dataCarInfo.buyCar(this.carIDList[this.m_carIndex]);
				DataManager.Instance.dataPlayerInfo.UpdateAddOneVehicle_Collection();
				// The gold branch also records the spend through ConsumeGold, which the cash
				// branch does not call.
				DataManager.Instance.ConsumeGold(UseGoldReason.BuyCar, oneVehicle.m_Price_gold);
				Singleton<FlurryLogger>.Instance.Vehicle_Consume(oneVehicle.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID, "Gold");
				if (!DataManager.Instance.dataPlayerInfo.m_IsFinishCourse && DataManager.Instance.dataPlayerInfo.m_CourseIndex == 12)
				{
					Singleton<UICourse>.Instance.ShowBuyCarTip(false);
					DataManager.Instance.dataPlayerInfo.CourseIndexAddOne();
					DataManager.Instance.dataPlayerInfo.UpdateCourseIndex();
				}
				this.startCar();
				SingletonObject<ServerManager>.Instance.UpdateCarInfoToServer();
			}
			else
			{
				Singleton<UIShop>.Instance.Show((int)UIShop.Category.Gold);
				DataManager.Instance.SetGoldPurchaseStateInWait(UseGoldReason.BuyCar);
			}
		}
		/// <summary>
		/// Equips the vehicle in the selected slot, then refreshes the action group and every slot,
		/// so the car equipped before drops from "started" to "own". It ends by opening the main
		/// page.
		/// </summary>
		private void startCar()
		{
			DataManager.Instance.dataPlayerInfo.m_Car_ID = this.carIDList[this.m_carIndex];
			this.setButton(this.getCarState(this.carIDList[this.m_carIndex]));
			// Runs over slots 1..Count, which works because the keys of carIDList have no gaps.
			for (int i = 1; i <= this.carIDList.Count; i++)
			{
				this.setPanel2(i, this.getCarState(this.carIDList[i]));
			}
			SingletonObject<AudioManager>.Instance.PlayFX_UI_CarUsed();
			DataManager.Instance.dataPlayerInfo.refreshCarID();
			SingletonObject<UIManager>.Instance.OpenPage(UIPage.MainPage);
		}
	}
}
