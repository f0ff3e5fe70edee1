/*
 * Shows the current car's power, weight, grip and gear as numbers and as fill bars. Init caches
 * the four number labels. RefreshCarInfoData reads carInfoNow and sets each label's text and each
 * bar's fill, which is the value divided by a fixed maximum.
 */
using UnityEngine;
namespace belviren
{
	public class UICarInfo : UIBase<UICarInfo>
	{
		private UILabel carLevel;
		private UILabel score;
		private UILabel power;
		private UILabel weight;
		private UILabel grip;
		private UILabel gear;
		/// <summary>
		/// Each max field is the divisor for its bar's fill.
		/// </summary>
		private float maxWeight = 1390f;
		private float minWeight = 822f;
		private float maxPower = 8.01400013E+05f;
		private float minPower = 1.51000004E+05f;
		private float maxGrip = 40675f;
		private float minGrip = 4000f;
		private float maxShiftTime = 914f;
		private float minShiftTime = 311f;
		/// <summary>
		/// Caches the labels after base.Init has set uiPanel, then hides the panel.
		/// </summary>
		public override void Init(GameObject panel)
		{
			base.Init(panel);
			this.power = this.uiPanel.transform.Find("Car_Properties2_info_power/Car_Properties2_info_power_n").GetComponent<UILabel>();
			this.weight = this.uiPanel.transform.Find("Car_Properties2_info_weight/Car_Properties2_info_weight_n").GetComponent<UILabel>();
			this.grip = this.uiPanel.transform.Find("Car_Properties2_info_grip/Car_Properties2_info_grip_n").GetComponent<UILabel>();
			this.gear = this.uiPanel.transform.Find("Car_Properties2_info_gear/Car_Properties2_info_gear_n").GetComponent<UILabel>();
			panel.SetActiveRecursively(false);
		}
		public void RefreshCarInfoData()
		{
			DataCarInfoOne carInfoNow = DataManager.Instance.dataCarInfo.carInfoNow;
			DataVehicleOne vehicleNow = DataManager.Instance.dataVehicle.VehicleNow;
			// Power is divided by 100 and shown with no decimals, e.g. 400700 shows "4007".
			this.power.text = (carInfoNow.m_P / 100f).ToString("f0");
			this.weight.text = carInfoNow.m_M.ToString();
			this.grip.text = carInfoNow.m_S.ToString();
			this.gear.text = carInfoNow.m_C.ToString();
			// The fill is the value over its maximum, e.g. an m_P of 400700 gives 400700 / 801400
			// = 0.5.
			this.uiPanel.transform.Find("Car_Properties2_info_power/Car_Properties2_info_power_w").GetComponent<UISprite>().fillAmount = carInfoNow.m_P / this.maxPower;
			this.uiPanel.transform.Find("Car_Properties2_info_weight/Car_Properties2_info_weight_w").GetComponent<UISprite>().fillAmount = carInfoNow.m_M / this.maxWeight;
			this.uiPanel.transform.Find("Car_Properties2_info_grip/Car_Properties2_info_grip_w").GetComponent<UISprite>().fillAmount = carInfoNow.m_S / this.maxGrip;
			this.uiPanel.transform.Find("Car_Properties2_info_gear/Car_Properties2_info_gear_w").GetComponent<UISprite>().fillAmount = carInfoNow.m_C / this.maxShiftTime;
		}
	}
}
