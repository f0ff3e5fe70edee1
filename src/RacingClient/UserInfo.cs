// Upload records: the player's profile and the current car, as ServerManager sends them.
namespace RacingClient
{
	/// <summary>
	/// Only Uuid is set by the constructor; Name stays null and the four counters stay 0 until the
	/// sender fills them.
	/// </summary>
	public class UserInfo
	{
		public string Uuid;
		public string Name;
		public int Level;
		public int RespectPoint;
		public int Cash;
		public int Gold;

		public UserInfo(string uuid)
		{
			Uuid = uuid;
		}
	}

	public class CarInfo
	{
		public int CarId;
		public int License;
		public string LicenseText;
		public int Score;
		public int Color;
		public int Hub;
		public int Tail;
		public int[] Upgrade;

		public CarInfo(int carId, int license, string licenseText, int score, int color, int hub, int tail, int[] upgrade)
		{
			CarId = carId;
			License = license;
			LicenseText = licenseText;
			Score = score;
			Color = color;
			Hub = hub;
			Tail = tail;
			// Upgrade keeps the caller's array itself, not a copy, so later changes to that array
			// show up here.
			Upgrade = upgrade;
		}
	}
}
