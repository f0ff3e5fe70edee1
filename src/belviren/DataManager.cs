/*
 * Lazy global that owns one object per data table, all built from one DbAccess. The first Instance
 * read runs the constructor, and tables are built in a fixed order because some constructors read
 * tables built earlier, e.g. dataVehicle before dataCarInfo. It also holds the two
 * waiting-purchase flags UIManager reads and clears.
 */
using UnityEngine;
namespace belviren{
	/// <summary>
	/// Holds every data table; built on first use from the database DbAccess opens.
	/// </summary>
	public class DataManager{
		static DataManager instance;
		public static DataManager Instance{
			get{
				if(instance == null){
					// The constructor stores itself in instance, so the new object is not assigned
					// here.
					new DataManager();
				}
				return instance;
			}
		}
		public DataPlayerInfo dataPlayerInfo;
		public DataVehicle dataVehicle;
		public DataUpgrad dataUpgrad;
		public PartManager partManager;
		public DataCarInfo dataCarInfo;
		public DataCoolDown dataCoolDown;
		public DataDamage dataDamage;
		public DataCustomize dataCustomize;
		public DataShop dataShop;
		public DataDialog dataDialog;
		public DataCharacter dataCharacter;
		public DataAchievement dataAchievement;
		public DataModeCareer dataModeCareer;
		public DataModeDaily dataModeDaily;
		public DataModeDailyReward dataModeDailyReward;
		public DataModeRegular dataModeRegular;
		public DataModeUnderground dataModeUnderground;
		//钱不够去商店时记下的待购买
		public bool isGoldPurchaseInWait;
		public bool isCashPurchaseInWait;
		DataManager(){
			//表的构造会用到 Instance，所以先赋值
			instance = this;
			DbAccess db = new DbAccess();
			dataPlayerInfo = new DataPlayerInfo(db);
			dataVehicle = new DataVehicle(db);
			dataUpgrad = new DataUpgrad(db);
			// PartManager takes no database.
			partManager = new PartManager();
			dataCarInfo = new DataCarInfo(db);
			dataCoolDown = new DataCoolDown(db);
			dataDamage = new DataDamage(db);
			dataCustomize = new DataCustomize(db);
			dataShop = new DataShop(db);
			dataDialog = new DataDialog(db);
			dataCharacter = new DataCharacter(db);
			dataModeCareer = new DataModeCareer(db);
			dataModeDaily = new DataModeDaily(db);
			dataModeDailyReward = new DataModeDailyReward(db);
			dataModeRegular = new DataModeRegular(db);
			dataModeUnderground = new DataModeUnderground(db);
			dataAchievement = new DataAchievement(db);
		}
		//只记录金币消耗，扣款已由 costGold 完成
		public void ConsumeGold(UseGoldReason reason, int amount){
			Debug.Log("Golds_Consume " + reason + " " + amount);
		}
		/// <summary>
		/// Only the flag is set; UIManager.OnClick then keeps the click that set it and clears the
		/// flag on a later click made outside the shop.
		/// </summary>
		public void SetGoldPurchaseStateInWait(UseGoldReason reason){
			isGoldPurchaseInWait = true;
		}
		public void SetCashPurchaseStateInWait(PurchaseCashReason reason){
			isCashPurchaseInWait = true;
		}
		public void ReSetGoldPurchaseState(){
			isGoldPurchaseInWait = false;
		}
		public void ReSetCashPurchaseState(){
			isCashPurchaseInWait = false;
		}
	}
	public enum UseGoldReason{
		Assistant, BuyCar, Customize, Mechanic, MechanicCD, OTO, Refresh, Underground, UpgradeCD
	}
	public enum PurchaseCashReason{
		BuyCar, Customize, Mechanic, UndergroundTicket, Upgrade
	}
}
