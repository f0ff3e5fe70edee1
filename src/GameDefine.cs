using System.Collections.Generic;
using UnityEngine;

public static class GameDefine
{
	/// <summary>
	/// Part names as the Upgrade data holds them; index 0 is unused, 1..5 are tire, gearbox,
	/// nitro, engine and turbo.
	/// </summary>
	public static string[] partName = { "", "Tire", "Gearbox", "Nitro", "Engine", "Turbo" };

	/// <summary>
	/// Paint ids in the server's colour order (server code = index + 1).
	/// </summary>
	static string[] colorIds = { "WH", "YE", "RD", "BU", "GY", "VT", "BK", "GN", "PB", "PK" };

	public static Dictionary<string, Color> ALL_COLOR = new Dictionary<string, Color>
	{
		{ "WH", new Color(0.95f, 0.95f, 0.95f) },
		{ "YE", new Color(1f, 0.8f, 0.1f) },
		{ "RD", new Color(0.8f, 0.1f, 0.1f) },
		{ "BU", new Color(0.1f, 0.3f, 0.8f) },
		{ "GY", new Color(0.5f, 0.5f, 0.5f) },
		{ "VT", new Color(0.5f, 0.2f, 0.7f) },
		{ "BK", new Color(0.08f, 0.08f, 0.08f) },
		{ "GN", new Color(0.1f, 0.6f, 0.2f) },
		{ "PB", new Color(0.4f, 0.7f, 1f) },
		{ "PK", new Color(1f, 0.5f, 0.7f) }
	};

	public static string GetHubIdByIndex(int i)
	{
		return "Hub_" + (i + 1).ToString("00");
	}

	public static string GetTailIDByIndex(int i)
	{
		return "Tail_" + (i + 1).ToString("00");
	}

	public static string GetLicenseIDByIndex(int i)
	{
		return "License_" + (i + 1).ToString("00");
	}

	public static string GetColorIDByIndex(int i)
	{
		return colorIds[i];
	}

	/// <summary>
	/// "Hub_07" gives 6; -1 when the id has no number after its last '_'.
	/// </summary>
	public static int GetIndexId(string id)
	{
		int n;
		return id != null && int.TryParse(id.Substring(id.LastIndexOf('_') + 1), out n) ? n - 1 : -1;
	}

	public static int GetIndexByColorID(string colorId)
	{
		return System.Array.IndexOf(colorIds, colorId);
	}

	/// <summary>
	/// "H:MM:SS", hours neither padded nor capped.
	/// </summary>
	public static string getTimeHMS(int h, int m, int s)
	{
		return h + ":" + m.ToString("00") + ":" + s.ToString("00");
	}

	public static string DealDescribeInfo(string group, string describe)
	{
		return describe;
	}

	/// <summary>
	/// Enables, rewinds and plays forward the tween on go, so its entrance animation starts again.
	/// </summary>
	public static void RePlayTweenAnim(GameObject go)
	{
		UITweener t = go.GetComponent<UITweener>();
		if (t != null)
		{
			t.enabled = true;
			t.ResetToBeginning();
			t.PlayForward();
		}
	}

	public static void RePlayTweenAnim(Transform t)
	{
		RePlayTweenAnim(t.gameObject);
	}
}
