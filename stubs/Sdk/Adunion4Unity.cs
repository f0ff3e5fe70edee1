// Stand-in for the ad and billing SDK (not available here). Banners, the video icon and
// full-screen ads only record that they are shown; the video icon is a root object "VideoIcon" that a
// click turns into a video ad. A video ad reports that it was watched to the
// AdVedioCallBack callback on the next frame. A payment answers AdPayCallback on the next frame,
// always UNPAID unless a test has called AdPayCallback.PayNextForTest().
using System;
using System.Globalization;
using UnityEngine;

public class Adunion4Unity
{
	// PlayerPrefs key holding the date SetTime() stored (yyyy-MM-dd, local calendar).
	public const string TimeKey = "Adunion4Unity.time";
	public static Adunion4Unity Instance { get; } = new Adunion4Unity();
	public bool bannerShown, videoIconShown;
	public int fullScreenAdsShown;

	public void ShowBanner(string placeId) { bannerShown = true; }
	public void CloseBanner() { bannerShown = false; }
	GameObject m_icon;
	public void ShowVideoIcon() { videoIconShown = true; if (m_icon == null) (m_icon = new GameObject("VideoIcon")).AddComponent<VideoIcon>(); }
	public void HiddenVideoIcon() { videoIconShown = false; if (m_icon != null) UnityEngine.Object.Destroy(m_icon); }
	public void ShowFullScreenAd(string placeId) { fullScreenAdsShown++; }
	public void DoScreenAd(string placeId) { fullScreenAdsShown++; }
	public void ShowVideoAd(string placeId) { EngineHost.NextFrame(() => AdVedioCallBack.Instance.m_callback?.Invoke(placeId)); }
	public void Pay(int id) { EngineHost.NextFrame(AdPayCallback.Instance.Answer); }

	// Days from the stored date to today: 0 the same day, 1 the next day, 2 or more a gap.
	// Nothing stored yet counts as a gap.
	public int Backid()
	{
		var s = PlayerPrefs.GetString(TimeKey);
		if (s == "") return 2;
		return (DateTime.Now.Date - DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days;
	}

	public void SetTime() { PlayerPrefs.SetString(TimeKey, DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); }
}

// The SDK's floating video icon: a tap plays a video ad.
public class VideoIcon : MonoBehaviour
{
	void OnClick() { Adunion4Unity.Instance.ShowVideoAd("14"); }
}

public class AdVedioCallBack
{
	public static AdVedioCallBack Instance { get; } = new AdVedioCallBack();
	internal Action<string> m_callback;
	public void SetCallback(Action<string> callback) { m_callback = callback; }
}

public class AdPayCallback
{
	public const string PAID = "paid", UNPAID = "unpaid";
	public static AdPayCallback Instance { get; } = new AdPayCallback();
	public static bool pause;
	public static float pauseTime;
	public static int doubleCoin;
	public static float unScaleTime { get { return Time.realtimeSinceStartup; } }
	static bool s_payNext;
	Action<string> m_callback;

	// Test-only: the next payment answers PAID. No setting or option reaches this.
	public static void PayNextForTest() { s_payNext = true; }

	public void SetCallback(Action<string> callback) { m_callback = callback; }

	internal void Answer()
	{
		var r = s_payNext ? PAID : UNPAID;
		s_payNext = false;
		m_callback?.Invoke(r);
	}
}
