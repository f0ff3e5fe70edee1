/*
 * Connects the game to a race server through one AsyncTcpRequest. It registers the player, keeps
 * the returned id in PlayerPrefs under "uuid", uploads player and car data, fetches season rewards
 * and finds an opponent to race. SignUpToNet must run before any network call, because it creates
 * the request those calls use. The coroutines poll a helper object's isConnecting once per frame,
 * then branch on its Status or hasComplete. The car data is turned into small integer codes for
 * upload, and a matched opponent's codes are turned back into part names.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using RacingClient;
using com.galbevo.request;

public class ServerManager : SingletonObject<ServerManager>
{



		/// <summary>
		/// Null until SignUpToNet runs, and replaced by each later call to it.
		/// </summary>
		public AsyncTcpRequest request;
	 
		// Use this for initialization
		void Start()
		{
				// Keeps this object across scene loads, so running coroutines and the open request
				// survive a scene change.
				DontDestroyOnLoad(gameObject);
		}
		/// <summary>
		/// Helper from the last reward request. ClearRewards passes it on, so it is null there
		/// until UpdateReward has sent its request.
		/// </summary>
		private RewardHelper rewardHelp;

		/// <summary>
		/// Set by SignUp. UpdateReward and MatchPlayer read its isConnecting to wait for a
		/// registration in progress.
		/// </summary>
		private RegisterHelper register;
		
		/// <summary>
		/// Stays empty until an id is loaded from PlayerPrefs or returned by registration. The
		/// network requests send this value.
		/// </summary>
		public string playerUuid;

	
		/// <summary>
		/// Read by GetMatchPlayerRacingTime and GetMatchPlayerCarShapeData, which need it set
		/// before they are called.
		/// </summary>
		public Race matcherRace;
    public void SignUpToNet()
    {
     
        request = new AsyncTcpRequest ();

        playerUuid = PlayerPrefs.GetString ("uuid");
        // With no stored id the player registers. Otherwise rewards are fetched only when
        // IsFinishUndergroundModeGuid equals 3.
        if (playerUuid == string.Empty) {
            StartCoroutine (SignUp ());
        }
        else if (SingletonObject<LocalDataManager>.Instance.IsFinishUndergroundModeGuid == 3) {
            StartCoroutine (UpdateReward ());
        }
    }

	public void ClearRewards(){
		request.clearUserRewards (rewardHelp);
	}

	public IEnumerator UpdateReward() 
	{
		// A registration still under way is waited out, so the request carries its id.
		while (playerUuid == string.Empty && register != null && register.isConnecting) {
			yield return null;
		}
        // One second pause before the reward request is sent.
        yield return new WaitForSeconds (1.0f);
		rewardHelp = request.getReward (playerUuid);
        // Polled every frame with no time limit, unlike matching.
        while (rewardHelp.isConnecting) {
			yield return null;
		}
		if (rewardHelp.Status == BasicClient.RequestStats.Complete) {
			com.galbevo.request.Reward reward = rewardHelp.Reward;
			// Reason picks the currency: 2 pays cash, 1 pays gold, and any other value pays
			// neither. For example, Reason 1 with Award 50 gives cash 0 and gold 50.
			int cash = reward.Reason == 2 ? reward.Award : 0;
			int gold = reward.Reason == 1 ? reward.Award : 0;
			// The tips appear only on the main page. In any other scene the reward result is not
			// shown.
			if (SingletonObject<GameManager>.Instance.m_currentScene == GameScene.MainPage) {
				Singleton<belviren.UIPrompt>.Instance.ShowRankTips (cash, gold, rewardHelp.Rank, rewardHelp.Season
                                                                , belviren.DataManager.Instance.dataPlayerInfo.m_Score);
			}
		
		} else if(rewardHelp.Status == BasicClient.RequestStats.NoResult){
			// With no reward, any open underground or rank panel is refreshed instead.
			if (SingletonObject<GameManager>.Instance.m_currentScene == GameScene.MainPage) {
				if (Singleton<belviren.UIUnderground>.Instance.active) {
					Singleton<belviren.UIUnderground>.Instance.RefreshRankInfo ();
				}
				
				if(Singleton<belviren.UIRank>.Instance.active){
					Singleton<belviren.UIRank>.Instance.RefreshRanks();
				}
			}
		}
		
	}



	/// <summary>
	/// Seconds spent on the current match search. RefreshMatch adds to it without resetting it, so
	/// every retry shares one limit.
	/// </summary>
	private float waitTimeToConnectNet = 0;
	/// <summary>
	/// Keeps the match polling loops running. It turns false once the limit is reached.
	/// </summary>
	private bool isConnectTest = false;
	/// <summary>
	/// Time limit for a match search, in seconds.
	/// </summary>
	private float waitTime = 8.0f;
	
	/// <summary>
	/// Called only when MatchPlayer starts, so a new search gets a fresh eight seconds.
	/// </summary>
	private  void ResetConnectTime() 
	{
		waitTimeToConnectNet = 0;
        isConnectTest = true;
	}

    public ServerManager()
    {
    }

	public bool isUesNet=true;

		private RaceHelper raceMatchHelper;

		public RaceHelper RaceMatchHelper {
				get {
						return raceMatchHelper;
				}
				set {
						raceMatchHelper = value;
				}
		}

		public   void ConnectToMatchPlayer() {

				StartCoroutine (MatchPlayer ());
		}

		private IEnumerator MatchPlayer() 
		{
				// Cleared first, so nothing reads the previous match while the new one is pending.
				raceMatchHelper = null;
                ResetConnectTime();
			// A registration still under way is waited out, within the same time limit, so the
			// request carries its id.
			while (playerUuid == string.Empty && register != null && register.isConnecting && waitTimeToConnectNet < waitTime) {
				waitTimeToConnectNet += Time.deltaTime;
				yield return null;
			}
				// If the wait above ended on the time limit, the id sent here can still be empty.
				raceMatchHelper = request.getMatch(playerUuid);
		
			// Ends when the request finishes, or when the timer reaches waitTime. At that point
			// the error prompt shows once, and clearing isConnectTest stops the loop. At 60 fps
			// the limit is about 480 frames.
			while (isConnectTest && raceMatchHelper.isConnecting) {
						
						waitTimeToConnectNet += Time.deltaTime;
						if (waitTimeToConnectNet >= waitTime) {
								Singleton<belviren.UIPrompt>.Instance.ShowConnectNetError ();
								isConnectTest = false;
						}
			
						yield return null;
				}
		//匹配到车手
				if (raceMatchHelper.hasComplete) {
						//匹配请求成功且玩家并未关闭匹配界面
						if (waitTimeToConnectNet < waitTime) {
								Singleton<belviren.UIMode>.Instance.MatcherPlayerSuccess ();
						}
				} else if (raceMatchHelper.Status == BasicClient.RequestStats.NoResult) {
						// Retries as a new coroutine, and this one ends. The timer carries over.
						StartCoroutine (RefreshMatch ());
				
			}

		}

		/// <summary>
		/// Asks again with the previous helper and the same id, and chains itself on each NoResult.
		/// It never resets the timer, so the retries use what is left of the eight seconds.
		/// </summary>
		private IEnumerator RefreshMatch ()
		{
			if (playerUuid == string.Empty) {
				// Waits one frame only, then sends even if the id is still empty.
				yield return null;
			}
				raceMatchHelper = request.refreshMatch (raceMatchHelper, playerUuid);
		while ( isConnectTest && raceMatchHelper.isConnecting) {
						waitTimeToConnectNet += Time.deltaTime;
						if (waitTimeToConnectNet >= waitTime) {
								Singleton<belviren.UIPrompt>.Instance.ShowConnectNetError ();
								isConnectTest = false;
						}
			
						yield return null;
				}

		//匹配到车手
				if (raceMatchHelper.hasComplete) {
			//还在匹配界面
						if (waitTimeToConnectNet < waitTime) {
								Singleton<belviren.UIMode>.Instance.MatcherPlayerSuccess ();
						}
				} else if (raceMatchHelper.Status == BasicClient.RequestStats.NoResult) {
			//匹配没到车手
						StartCoroutine (RefreshMatch ());
			
				}
		}


    private IEnumerator SignUp()
    {
			
			// Registers under the current local player name.
			register=request.signUp (belviren.DataManager.Instance.dataPlayerInfo.m_Player_name);
				while (register.isConnecting) {
						yield return null;
				}
				if (register.hasComplete) {
						playerUuid = register.getUuid ();
						// Saving the id means later SignUpToNet calls skip registration.
						PlayerPrefs.SetString ("uuid", playerUuid);
						
						// The first upload of player and car data happens right after
						// registration.
						UpdatePlayerInfoToServer ();
				}



		
    }

    public void UpdateCarInfoToServer()
    {
        string carId = belviren.DataManager.Instance.dataPlayerInfo.m_Car_ID;
        // The whole number after "Vehicle_", so "Vehicle_03" gives 3 and "Vehicle_12" gives 12.
        int updateCarID = int.Parse(carId.Substring("Vehicle_".Length));

        //score
        belviren.DataVehicleOne carScoreById = belviren.DataManager.Instance.dataVehicle.getOneVehicle(carId);
        belviren.DataCarInfoOne carInfoById = belviren.DataManager.Instance.dataCarInfo.getOneCar(carId);
        string updateLicenseText = carInfoById.m_carShapeData.m_License_text;
        int updateLicense = 0;
        string license = carInfoById.m_carShapeData.m_License;
        // The last character of the licence name, with 0 read as 10. "License_07" gives 7 and
        // "License_10" gives 10, the reverse of the names built in GetMatchPlayerCarShapeData.
        // int.Parse throws if that character is not a digit.
        string licenseDigit = license.Substring(license.Length - 1, 1);
        if (int.Parse(licenseDigit) == 0)
            updateLicense = 10;
        else
            updateLicense = int.Parse(licenseDigit);

        int updateCarColor = 0;
        // The two-letter colour becomes 1 to 10, in the same order GetMatchPlayerCarShapeData
        // turns back. An unknown code is sent as 0.
        string color_s = carInfoById.m_carShapeData.m_Color_main;
        if (color_s == "WH")
            updateCarColor = 1;
        if (color_s == "YE")
            updateCarColor = 2;
        if (color_s == "RD")
            updateCarColor = 3;
        if (color_s == "BU")
            updateCarColor = 4;
        if (color_s == "GY")
            updateCarColor = 5;
        if (color_s == "VT")
            updateCarColor = 6;
        if (color_s == "BK")
            updateCarColor = 7;
        if (color_s == "GN")
            updateCarColor = 8;
        if (color_s == "PB")
            updateCarColor = 9;
        if (color_s == "PK")
            updateCarColor = 10;
        int updateWheel = 0;
        string wheel = carInfoById.m_carShapeData.m_Hub;
        // Same last-digit rule as the licence. "Hub_10" gives 10.
        string wheelDigit = wheel.Substring(wheel.Length - 1, 1);
        if (int.Parse(wheelDigit) == 0)
            updateWheel = 10;
        else
            updateWheel = int.Parse(wheelDigit);
        int updateTail = 0;
        string tail = carInfoById.m_carShapeData.m_Tail;
        // Same rule for the tail. "Tail_03" gives 3.
        string tailDigit = tail.Substring(tail.Length - 1, 1);
        if (int.Parse(tailDigit) == 0)
            updateTail = 10;
        else
            updateTail = int.Parse(tailDigit);

        // Five 0/1 flags taken from m_PartBuy indices 4, 2, 1, 3 and 5, in that order. A flag is 1
        // when the count is above 0. Index 0 is not sent.
        int[] upgrades = new int[5];
		upgrades[0] = carInfoById.m_PartBuy[4] > 0?1:0;
		upgrades[1] = carInfoById.m_PartBuy[2] > 0?1:0;
		upgrades[2] = carInfoById.m_PartBuy[1] > 0?1:0;
		upgrades[3] = carInfoById.m_PartBuy[3] > 0?1:0;
		upgrades[4] = carInfoById.m_PartBuy[5] > 0?1:0;


		//默认车上传分数由等级决定
		int updateScore=0; 
		// The score comes from the car's level, and this replaces the 0 above.
		updateScore = belviren.DataManager.Instance.dataVehicle.GetVehicleScoreByLevelUpdate(carId);
        CarInfo newCarInfo = new CarInfo(updateCarID, updateLicense, updateLicenseText, updateScore,
                                    updateCarColor, updateWheel, updateTail, upgrades);
				
		// The result of this call is not checked here.
		request.updateCar (playerUuid, newCarInfo);
    }

    public void UpdatePlayerNameToServer()
    {
        // Sends only the name, not levels or currency.
        UserInfo loginInfo = new UserInfo(playerUuid);
        loginInfo.Name = belviren.DataManager.Instance.dataPlayerInfo.m_Player_name;
		request.updateUser(loginInfo);
    }
    public void UpdatePlayerInfoToServer()
    {
        belviren.DataPlayerInfo dataPlayerInfo = belviren.DataManager.Instance.dataPlayerInfo;
        // Recomputes the score first, so m_Score is current when it is copied below.
        dataPlayerInfo.UpdateScore();
        UserInfo loginInfo = new UserInfo(playerUuid);
        loginInfo.Name = dataPlayerInfo.m_Player_name;
        loginInfo.Level = dataPlayerInfo.m_Player_level;
        loginInfo.RespectPoint = dataPlayerInfo.m_Score;
        loginInfo.Cash = dataPlayerInfo.m_Player_cash;
        loginInfo.Gold = dataPlayerInfo.m_Player_gold;


		request.updateUser(loginInfo);
        // The car upload follows the user upload on the same request.
        UpdateCarInfoToServer();
    }

	// Update is called once per frame
	void Update ()
	{
	    // Pressing C clears the stored id, so the next SignUpToNet registers again.
	    if(Input.GetKeyDown(KeyCode.C))
	    {
	        PlayerPrefs.SetString("uuid",string.Empty);
	    }
	}

	//得到匹配玩家完成比赛需要的时间
	public float GetMatchPlayerRacingTime()
	{
		int score= matcherRace.Car.Score;
		float needTime = 0;
		// The time falls by the root of the distance above 200 and grows by the root of the
		// distance below it. At score 288: sqrt(88/22)=2, giving 13.95; score 112 gives 17.95.
		if(score>= 200.0f)
		{
			// A score of exactly 200 gives 15.95.
			needTime = -Mathf.Sqrt((score -200)/22.0f) + 15.95f;
		}
		else
		{
			needTime = Mathf.Sqrt((200 -score)/22.0f) + 15.95f;
		}


		return needTime;
	}

	public CarShapeData GetMatchPlayerCarShapeData()
	{
	
		// Each part starts at its first choice. An opponent code outside 1 to 10 keeps License_01,
		// WH, Hub_01 or Tail_01.
		string licence = "License_01";

		if(matcherRace.Car.License == 1)
			licence = "License_01";

		if(matcherRace.Car.License == 2)
			licence = "License_02";
		if(matcherRace.Car.License == 3)
			licence = "License_03";
		if(matcherRace.Car.License == 4)
			licence = "License_04";
		if(matcherRace.Car.License== 5)
			licence = "License_05";
		if(matcherRace.Car.License == 6)
			licence = "License_06";
		if(matcherRace.Car.License == 7)
			licence = "License_07";
		if(matcherRace.Car.License == 8)
			licence = "License_08";
		if(matcherRace.Car.License == 9)
			licence = "License_09";
		if(matcherRace.Car.License == 10)
			licence = "License_10";
		
		string Color = "WH";
		if(matcherRace.Car.Paint.Color == 1)
			Color = "WH";
		
		if(matcherRace.Car.Paint.Color == 2)
			Color = "YE";
		if(matcherRace.Car.Paint.Color == 3)
			Color = "RD";
		if(matcherRace.Car.Paint.Color == 4)
			Color = "BU";
		if(matcherRace.Car.Paint.Color == 5)
			Color = "GY";
		if(matcherRace.Car.Paint.Color == 6)
			Color = "VT";
		if(matcherRace.Car.Paint.Color == 7)
			Color = "BK";
		if(matcherRace.Car.Paint.Color == 8)
			Color = "GN";
		if(matcherRace.Car.Paint.Color == 9)
			Color = "PB";

        if(matcherRace.Car.Paint.Color == 10)
            Color = "PK";
		
		string wheel = "Hub_01";
		if(matcherRace.Car.Paint.Hub == 1)
			wheel = "Hub_01";
		if(matcherRace.Car.Paint.Hub == 2)
			wheel = "Hub_02";
		if(matcherRace.Car.Paint.Hub == 3)
			wheel = "Hub_03";
		if(matcherRace.Car.Paint.Hub == 4)
			wheel = "Hub_04";
		if(matcherRace.Car.Paint.Hub == 5)
			wheel = "Hub_05";
		if(matcherRace.Car.Paint.Hub == 6)
			wheel = "Hub_06";
		if(matcherRace.Car.Paint.Hub == 7)
			wheel = "Hub_07";
		if(matcherRace.Car.Paint.Hub == 8)
			wheel = "Hub_08";
		if(matcherRace.Car.Paint.Hub == 9)
			wheel = "Hub_09";
        if(matcherRace.Car.Paint.Hub == 10)
            wheel = "Hub_10";
		
		string tail = "Tail_01";
		if(matcherRace.Car.Paint.Tail == 1)
			tail = "Tail_01";
		if(matcherRace.Car.Paint.Tail == 2)
			tail = "Tail_02";
		if(matcherRace.Car.Paint.Tail == 3)
			tail = "Tail_03";
		if(matcherRace.Car.Paint.Tail == 4)
			tail = "Tail_04";
		if(matcherRace.Car.Paint.Tail == 5)
			tail = "Tail_05";
		if(matcherRace.Car.Paint.Tail == 6)
			tail = "Tail_06";
		if(matcherRace.Car.Paint.Tail == 7)
			tail = "Tail_07";
		if(matcherRace.Car.Paint.Tail == 8)
			tail = "Tail_08";
		if(matcherRace.Car.Paint.Tail == 9)
			tail = "Tail_09";
        if(matcherRace.Car.Paint.Tail == 10)
            tail = "Tail_10";

        string Vehicle_ID = "Vehicle_01";
        // Pads to two digits: 3 gives Vehicle_03 and 12 gives Vehicle_12. An id of 0 or below
        // keeps Vehicle_01.
        if (matcherRace.Car.CarID < 10 && matcherRace.Car.CarID > 0)
            Vehicle_ID = "Vehicle_0" + matcherRace.Car.CarID.ToString();
        else if (matcherRace.Car.CarID >= 10)
            Vehicle_ID = "Vehicle_" + matcherRace.Car.CarID.ToString();

        // CarShapeData receives the parts in this order: colour, hub, tail, licence, licence text.
        string[] carInfos = new string[5] { Color,wheel,tail,licence,matcherRace.Car.LicenseText };


        CarShapeData carShapeData = new CarShapeData(carInfos);
        carShapeData.m_Vehicle_ID = Vehicle_ID;

        return carShapeData;
	}

	/// <summary>
	/// Levels 0 and 1 both give D. Any level outside 0 to 6 gives an empty string.
	/// </summary>
	public string GetCarLevel(int level)
	{
		string carLevel = string.Empty;

		switch(level)
		{		
		case 0:
		case 1:
			carLevel = "D";
			break;
		  
		case 2:
			carLevel = "C";
			
			break;
		 
		case 3:
			carLevel = "B";
			break;
		case 4:
			carLevel = "A";
			break;
				 
		case 5:
			carLevel = "S";
			break;
		case 6:
			carLevel = "L";
			break;
			
		default:
			break;
		}

		return carLevel;
	}

		void OnDestroy ()
		{
				// The request is created only in SignUpToNet, so it may be null here.
				if (request != null) {
						request.Disconnect();
				}
		}
	 
}
