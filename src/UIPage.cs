/// <summary>
/// Ids shared by the garage UI: pages UIManager opens, garage camera views, store pack ids starting
/// at 1, and one message key.
/// </summary>
public enum UIPage
{
	MainPage,
	CarDealerPage,
	CustomizePage,
	UpGradePage,
	RacingModePage,
	AchievementPage,
	UnderGroundPage,
	OneTimeOfferPage
}

public enum GarageCameraState
{
	AutoCamera,
	CarInfoCamera,
	HubCamera,
	TailCamera,
	LicenseCamera
}

public enum PurchaseType
{
	Cash1_99 = 1,
	Cash4_99,
	Cash9_99,
	Cash19_99,
	Cash49_99,
	Cash99_99,
	Gold1_99,
	Gold4_99,
	Gold9_99,
	Gold19_99,
	Gold49_99,
	Gold99_99
}

public enum Message
{
	onFullScreenClosed
}
