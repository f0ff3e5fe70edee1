using UnityEngine;
using System;
using belviren;

public class LocalDataManager : SingletonObject<LocalDataManager> {
	/// <summary>
	/// Unix epoch in UTC, the base for the millisecond timestamps below.
	/// </summary>
	public static DateTime sFromTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	#region 本地记录数据
	/// <summary>
	/// Gets or sets the fix speed count.保存每日完车加速次数
	/// </summary>
	/// <value>The fix speed count.</value>
	public int FixSpeedCount
	{
		get
		{
			// Reading a missing key writes its default first, so the key exists from then on.
			if (!PlayerPrefs.HasKey("FixSpeedCount"))
			{
				PlayerPrefs.SetInt("FixSpeedCount",0);
			}
			return PlayerPrefs.GetInt("FixSpeedCount");
		}
		set
		{
			PlayerPrefs.SetInt("FixSpeedCount", value);
		}
	}

	/// <summary>
	/// Gets or sets the upgarde speed count.每日升级加速次数
	/// </summary>
	/// <value>The upgarde speed count.</value>
	public int UpgradeSpeedCount
	{
		get
		{
			if (!PlayerPrefs.HasKey("UpgradeSpeedCount"))
			{
				PlayerPrefs.SetInt("UpgradeSpeedCount",0);
			}
			return PlayerPrefs.GetInt("UpgradeSpeedCount");
		}
		set
		{
			PlayerPrefs.SetInt("UpgradeSpeedCount", value);
		}
	}

	/// <summary>
	/// Gets or sets the free gold.免费金币次数
	/// </summary>
	/// <value>The free gold.</value>
	public int FreeGold{
		get
		{
			if (!PlayerPrefs.HasKey("FreeGold"))
			{
				PlayerPrefs.SetInt("FreeGold",0);
			}
			return PlayerPrefs.GetInt("FreeGold");
		}
		set{ 

			PlayerPrefs.SetInt("FreeGold",value);
		}
	}
	/// <summary>
	/// Gets or sets a value indicating whether this instance is not need show ads.
	/// </summary>
	/// <value><c>true</c> if this instance is not need show ads; otherwise, <c>false</c>.</value>
	public bool IsNotNeedShowAds
	{
		get
		{
			if (!PlayerPrefs.HasKey("IsNotNeedShowAds"))
			{
				PlayerPrefs.SetInt("IsNotNeedShowAds",0);
			}
			// Any stored value other than 0 reads as true.
			return PlayerPrefs.GetInt("IsNotNeedShowAds") == 0?false:true;
			
		}
		set
		{
			PlayerPrefs.SetInt("IsNotNeedShowAds",value?1:0);
		}
	}
	/// <summary>
	/// Gets or sets the times of race after finish coursh.
	/// </summary>
	/// <value>The race count after finish coursh.</value>
	public int RaceCountAfterFinishCourse{
		get{ 
			if (!PlayerPrefs.HasKey ("RaceCountAfterFinishCoursh")) {
				PlayerPrefs.SetInt ("RaceCountAfterFinishCoursh",0);
			}
			return PlayerPrefs.GetInt ("RaceCountAfterFinishCoursh");
		}
		set{ 
			PlayerPrefs.SetInt ("RaceCountAfterFinishCoursh",value);
		}
	}
	/// <summary>
	/// Gets or sets the is finish nto guid.
	/// </summary>
	/// <value>The is finish nto guid.</value>
	public int IsFinishNtoGuid{
		get{ 
			if (!PlayerPrefs.HasKey ("IsFinishNtoGuid")) {
				// These guide flags start at 1 when missing, not 0 like the counters.
				PlayerPrefs.SetInt ("IsFinishNtoGuid",1);
			}
			return PlayerPrefs.GetInt ("IsFinishNtoGuid");
		}
		set{ 
			PlayerPrefs.SetInt ("IsFinishNtoGuid",value);
		}
	}
	/// <summary>
	/// Gets or sets the is finish regular mode guid.
	/// </summary>
	/// <value>The is finish regular mode guid.</value>
	public int IsFinishRegularModeGuid{
		get{ 
			if (!PlayerPrefs.HasKey ("IsFinishRegularModeGuid")) {
				PlayerPrefs.SetInt ("IsFinishRegularModeGuid",1);
			}
			return PlayerPrefs.GetInt ("IsFinishRegularModeGuid");
		}
		set{ 
			PlayerPrefs.SetInt ("IsFinishRegularModeGuid",value);
		}
	}
	/// <summary>
	/// Gets or sets the is finish daily mode guid.
	/// </summary>
	/// <value>The is finish daily mode guid.</value>
	public int IsFinishDailyModeGuid{
		get{ 
			if (!PlayerPrefs.HasKey ("IsFinishDailyModeGuid")) {
				PlayerPrefs.SetInt ("IsFinishDailyModeGuid",1);
			}
			return PlayerPrefs.GetInt ("IsFinishDailyModeGuid");
		}
		set{ 
			PlayerPrefs.SetInt ("IsFinishDailyModeGuid",value);
		}
	}
	/// <summary>
	/// Gets or sets the is finish underground mode guid.
	/// </summary>
	/// <value>The is finish underground mode guid.</value>
	public int IsFinishUndergroundModeGuid{
		get{ 
			if (!PlayerPrefs.HasKey ("IsFinishUndergroundModeGuid")) {
				PlayerPrefs.SetInt ("IsFinishUndergroundModeGuid",1);
			}
			return PlayerPrefs.GetInt ("IsFinishUndergroundModeGuid");
		}
		set{ 
			PlayerPrefs.SetInt ("IsFinishUndergroundModeGuid",value);
		}
	}
	#endregion
	#region 历史记录
	/// <summary>
	/// Gets the UT.C time.
	/// </summary>
	/// <value>The UT.C time.</value>
	public long UTCTime{
		get{ 
			// Ticks are 100 ns units since year 1, not Unix milliseconds like
			// DateTimeToJavaTimeStamp.
			return DateTime.UtcNow.Ticks;
		}
	}
	/// <summary>
	/// Gets or sets the max daily reward day.
	/// </summary>
	/// <value>The max daily reward day.</value>
	public int MaxDailyRewardDay{
		get{ 
			if(!PlayerPrefs.HasKey("MaxDailyRewardDay")){
				PlayerPrefs.SetInt("MaxDailyRewardDay",0);
			}
			return PlayerPrefs.GetInt("MaxDailyRewardDay");
		}
		set{ 
			PlayerPrefs.SetInt("MaxDailyRewardDay",value);
		}
	}
	/// <summary>
	/// Gets or sets the click more game.
	/// </summary>
	/// <value>The click more game.</value>
	public int ClickMoreGame{
		get{ 
			if(!PlayerPrefs.HasKey("ClickMoreGame")){
				PlayerPrefs.SetInt("ClickMoreGame",0);
			}
			return PlayerPrefs.GetInt("ClickMoreGame");
		}
		set{ 
			PlayerPrefs.SetInt("ClickMoreGame",value);
		}
	}
	/// <summary>
	/// Gets or sets the login game number.
	/// </summary>
	/// <value>The login game number.</value>
	public int LoginGameNum{
		get{ 
			if(!PlayerPrefs.HasKey("LoginGameNum")){
				PlayerPrefs.SetInt("LoginGameNum",0);
			}
			return PlayerPrefs.GetInt("LoginGameNum");
		}
		set{ 
			PlayerPrefs.SetInt("LoginGameNum",value);
		}
	}

	//开启关闭部分方式
	public int Setting_notify{
		get{ 
			if(!PlayerPrefs.HasKey("setting_notify")){
				// Goes through the setter, which writes the default of 0.
				Setting_notify=0;
			}
			return PlayerPrefs.GetInt("setting_notify");
		}
		set{ 
			PlayerPrefs.SetInt("setting_notify",value);
		}
	}

	/// <summary>
	/// Sets the upgrade commplete notification time.
	/// </summary>
	/// <param name="targetDateTime">Target date time.</param>
	public void SetUpgradeCompleteNotificationTime(DateTime targetDateTime){
		// DateTime with zero ticks (default(DateTime)) is stored as "0" instead of a huge negative
		// timestamp.
		if(targetDateTime.Ticks==0){
			PlayerPrefs.SetString("UpgradeCommpleteTime","0");
		}else{
			PlayerPrefs.SetString("UpgradeCommpleteTime", DateTimeToJavaTimeStamp(targetDateTime).ToString());
		}
	}
	/// <summary>
	/// Sets the mechanic commplete notification time.
	/// </summary>
	/// <param name="targetDateTime">Target date time.</param>
	public void SetMechanicCompleteNotificationTime(DateTime targetDateTime,string vehicleID){
		if(targetDateTime.Ticks==0){
			PlayerPrefs.SetString("MechanicCommpleteTime"+vehicleID,"0");
		}else{
			PlayerPrefs.SetString("MechanicCommpleteTime"+vehicleID, DateTimeToJavaTimeStamp(targetDateTime).ToString());
		}
	}


	/// <summary>
	/// Sets the daily reward notification time.
	/// </summary>
	/// <param name="targetDateTime">Target date time.</param>
	public void SetDailyRewardNotificationTime(DateTime targetDateTime){
		if(targetDateTime.Ticks==0){
			// Writes the same "MechanicCommpleteTime" key with no vehicle ID suffix, unlike
			// SetMechanicCompleteNotificationTime.
			PlayerPrefs.SetString("MechanicCommpleteTime","0");
		}else{
			PlayerPrefs.SetString("MechanicCommpleteTime", DateTimeToJavaTimeStamp(targetDateTime).ToString());
		}
	}

	/// <summary>
	/// Sets the user return notification time.
	/// </summary>
	/// <param name="targetDateTime">Target date time.</param>
	public void SetUserReturnNotificationTime(DateTime targetDateTime){
		// No zero check here, so default(DateTime) is stored as a large negative millisecond
		// count.
		PlayerPrefs.SetString("UserReturnTargetTime", DateTimeToJavaTimeStamp(targetDateTime).ToString());
	}

	/// <summary>
	/// Dates the time to java time stamp.
	/// </summary>
	/// <returns>The time to java time stamp.</returns>
	/// <param name="dateTime">Date time.</param>
	public long DateTimeToJavaTimeStamp(DateTime dateTime)
	{
		
		// The Kind of dateTime is ignored in the subtraction, so a local time gets no UTC
		// conversion; 1970-01-01 00:00:01 gives 1000.
		return (long)(dateTime - sFromTime).TotalMilliseconds;
	}

	/// <summary>
	/// Gets or sets the daily bonus local time.每日奖励本地时间
	/// </summary>
	/// <value>The daily bonus local time.</value>
	public long DailyBonusLocalTime{
		get{
			if(!PlayerPrefs.HasKey("DailyBonusTime")){
				PlayerPrefs.SetString("DailyBonusTime","0");
			}
			// long.Parse throws if the stored string is not a whole number.
			return long.Parse(PlayerPrefs.GetString("DailyBonusTime"));
		}
		set{
			PlayerPrefs.SetString("DailyBonusTime",value.ToString());
			//连续七天登陆送奖励的字符串
			string strDailyRewardStates=string.Empty;
			for(int i=0;i<7;i++){
				// Needs m_PerDay_Reward_States to have at least 7 entries; the result is like
				// "1,0,0,0,0,0,0" with no trailing comma.
				strDailyRewardStates+=DataManager.Instance.dataPlayerInfo.m_PerDay_Reward_States[i].ToString()+(i<6?",":string.Empty);
			}
			PlayerPrefs.SetString("Daily_Reward_States",strDailyRewardStates);
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this instance is finish assist guid.
	/// </summary>
	/// <value><c>true</c> if this instance is finish assist guid; otherwise, <c>false</c>.</value>
	public bool IsFinishAssistGuid{
		get{
			bool re = false;
			if(!PlayerPrefs.HasKey("IsFinishAssistGuid")){
				PlayerPrefs.SetInt("IsFinishAssistGuid",0);
				re = false;
			}
			// Only a stored 1 counts as true; any other value reads false.
			if(PlayerPrefs.GetInt("IsFinishAssistGuid")==1){
				re = true;
			}
			return re;
		}
		set{
			PlayerPrefs.SetInt("IsFinishAssistGuid",value?1:0);
		}
	}
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="LocalDataManager"/> is finish first change name.
	/// </summary>
	/// <value><c>true</c> if is finish first change name; otherwise, <c>false</c>.</value>
	public bool IsFinishFirstChangeName{
		get{ 
			if(	!PlayerPrefs.HasKey("IsFinishFirstChangeName")){
				PlayerPrefs.SetInt("IsFinishFirstChangeName",0);
			}
			return 1==PlayerPrefs.GetInt("IsFinishFirstChangeName");
		}
		set{
			PlayerPrefs.SetInt("IsFinishFirstChangeName",value?1:0);
		}
	}
	/// <summary>
	/// Gets or sets the enter main page count.
	/// </summary>
	/// <value>The enter main page count.</value>
	public int EnterMainPageCount{
		get{ 
			if(	!PlayerPrefs.HasKey("EnterMainPageCount")){
				PlayerPrefs.SetInt("EnterMainPageCount",0);
			}
			return PlayerPrefs.GetInt("EnterMainPageCount");
		}
		set{
			PlayerPrefs.SetInt("EnterMainPageCount",value);
		}
	}
	/// <summary>
	/// Gets or sets the is finish first daily force show.
	/// </summary>
	/// <value>The is finish first daily force show.</value>
	public int IsFinishFirstDailyForceShow{
		get{ 
			if(	!PlayerPrefs.HasKey("IsFinishFirstDailyForceShow")){
				PlayerPrefs.SetInt("IsFinishFirstDailyForceShow",0);
			}
			return PlayerPrefs.GetInt("IsFinishFirstDailyForceShow");
		}
		set{
			PlayerPrefs.SetInt("IsFinishFirstDailyForceShow",value);
		}
	}
	#endregion

	void Start(){
	}
}
