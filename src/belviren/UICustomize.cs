/*
 * Drives a garage customisation screen with four part tabs (indexes 0–3, backed by the car's
 * m_Hub, m_Tail, m_Color_main and m_License data), each offering ten item slots. Init caches the
 * NGUI objects by fixed hierarchy paths. Show resets the slot sprites and calls InitUIData, which
 * opens tab 0. PartSelect restores the saved car look, moves the camera, badges every slot through
 * InitState and highlights the equipped slot through ActiveBtnSelect. SetBuyBtnState previews the
 * chosen item and fills the buy or install panel, storing buyType, which OnBuyOrInstallBtnClick
 * then acts on using selectPartIndex and selectBtnIndex. HandleAction routes every click by the
 * clicked GameObject's name.
 */
using UnityEngine;
using CnControls;
namespace belviren
{
	public class UICustomize : UIBase<UICustomize>
	{
		/// <summary>
		/// Tab that was shown before the latest PartSelect; it is used only to play that tab's
		/// highlight tween in reverse.
		/// </summary>
		private int previousSelectPartIndex;
		/// <summary>
		/// Current tab, 0 to 3; it picks which per-item state array, ID lookup and garage-car
		/// change call are used everywhere below.
		/// </summary>
		private int selectPartIndex;
		/// <summary>
		/// Slot, 0 to 9, last chosen in the normal branch of ActiveBtnSelect, or -1 when no slot
		/// matched; the two early-return branches there leave it unchanged. OnBuyOrInstallBtnClick
		/// buys or installs this slot.
		/// </summary>
		private int selectBtnIndex;
		/// <summary>
		/// The three arrays of four are indexed by tab: highlighted button, plain button and the
		/// item panel for that tab.
		/// </summary>
		private GameObject[] partBtnUnSelect = new GameObject[4];
		private GameObject[] partBtnSelected = new GameObject[4];
		private GameObject[] parts = new GameObject[4];
		/// <summary>
		/// The arrays of ten are indexed by slot, 0 to 9, matching the ten entries of each per-item
		/// state array.
		/// </summary>
		private GameObject[] buyBtnUnSelect = new GameObject[10];
		private GameObject[] buyBtnSelected = new GameObject[10];
		private GameObject[] ownStateBk = new GameObject[10];
		private GameObject[] startStateBk = new GameObject[10];
		private UILabel[] stateLabel = new UILabel[10];
		private GameObject installBtnUI;
		private GameObject buyBtnUI;
		private UILabel cashNum;
		private UISprite payIcon;
		private GameObject installBtn;
		private UILabel partStateLabel;
		private UILabel licenseText;
		private GameObject licenseObj;
		private UILabel describeText;
		/// <summary>
		/// What the shared buy/install button does on its next click; only SetBuyBtnState assigns
		/// it, and before that it holds the enum default None, so clicks do nothing.
		/// </summary>
		private BuyBtnType buyType;
		private UISprite[] hubSprites = new UISprite[5];
		private bool isInFirstPage;
		private enum BuyBtnType
		{
			None,
			Equip,
			Install,
			Cash,
			Gold
		}
		/// <summary>
		/// Must run once before Show, because every other method uses these cached references. A
		/// renamed or missing node makes Find return null, and the following .gameObject or
		/// GetComponent call then throws.
		/// </summary>
		public void Init(GameObject root)
		{
			uiPanel = root;
			hubSprites [0] = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_rimf/customize_all_rimf_01").GetComponent<UISprite> ();
			hubSprites [1] = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_rimf/customize_all_rimf_02").GetComponent<UISprite> ();
			hubSprites [2] = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_rimf/customize_all_rimf_03").GetComponent<UISprite> ();
			hubSprites [3] = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_rimf/customize_all_rimf_04").GetComponent<UISprite> ();
			hubSprites [4] = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_rimf/customize_all_rimf_05").GetComponent<UISprite> ();
			partBtnSelected [0] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_rimf/customize_all_rimf_p").gameObject;
			partBtnSelected [1] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_spoiler/customize_all_spoiler_p").gameObject;
			partBtnSelected [2] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_paint/customize_all_paintr_p").gameObject;
			partBtnSelected [3] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_license/customize_all_licence_p").gameObject;
			partBtnUnSelect [0] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_rimf/customize_all_rimf").gameObject;
			partBtnUnSelect [1] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_spoiler/customize_all_spoiler").gameObject;
			partBtnUnSelect [2] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_paint/customize_all_paint").gameObject;
			partBtnUnSelect [3] = uiPanel.transform.Find("customize_all_rspl/customize_all_C_license/customize_all_licence").gameObject;
			//parts
			parts [0] = uiPanel.transform.Find("customize_all_parts/customize_all_customize_rimf").gameObject;
			parts [1] = uiPanel.transform.Find("customize_all_parts/customize_all_customize_spoiler").gameObject;
			parts [2] = uiPanel.transform.Find("customize_all_parts/customize_all_p_customize_paint").gameObject;
			parts [3] = uiPanel.transform.Find("customize_all_parts/customize_all_p_customize_licence").gameObject;
			//buyBtn
			buyBtnUnSelect [0] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_1/customize_all_customizepart_b1").gameObject;
			buyBtnUnSelect [1] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_2/customize_all_customizepart_b2").gameObject;
			buyBtnUnSelect [2] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_3/customize_all_customizepart_b3").gameObject;
			buyBtnUnSelect [3] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_4/customize_all_customizepart_b4").gameObject;
			buyBtnUnSelect [4] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_5/customize_all_customizepart_b5").gameObject;
			buyBtnUnSelect [5] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_6/customize_all_customizepart_b6").gameObject;
			buyBtnUnSelect [6] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_7/customize_all_customizepart_b7").gameObject;
			buyBtnUnSelect [7] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_8/customize_all_customizepart_b8").gameObject;
			buyBtnUnSelect [8] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_9/customize_all_customizepart_b9").gameObject;
			buyBtnUnSelect [9] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_10/customize_all_customizepart_b10").gameObject;

			buyBtnSelected [0] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_1/customize_all_customizepart_p1").gameObject;
			buyBtnSelected [1] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_2/customize_all_customizepart_p2").gameObject;
			buyBtnSelected [2] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_3/customize_all_customizepart_p3").gameObject;
			buyBtnSelected [3] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_4/customize_all_customizepart_p4").gameObject;
			buyBtnSelected [4] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_5/customize_all_customizepart_p5").gameObject;
			buyBtnSelected [5] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_6/customize_all_customizepart_p6").gameObject;
			buyBtnSelected [6] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_7/customize_all_customizepart_p7").gameObject;
			buyBtnSelected [7] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_8/customize_all_customizepart_p8").gameObject;
			buyBtnSelected [8] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_9/customize_all_customizepart_p9").gameObject;
			buyBtnSelected [9] = uiPanel.transform.Find("customize_all_parts/customize_all_customizepart_b/customize_all_customizepart_10/customize_all_customizepart_p10").gameObject;
			// The owned and equipped backgrounds and the state label have the same child names
			// under each numbered parent, so the parent path alone decides the slot.
			ownStateBk[0]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_1/customize_all_customize_owned_b1").gameObject;
			ownStateBk[1]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_2/customize_all_customize_owned_b1").gameObject;
			ownStateBk[2]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_3/customize_all_customize_owned_b1").gameObject;
			ownStateBk[3]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_4/customize_all_customize_owned_b1").gameObject;
			ownStateBk[4]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_5/customize_all_customize_owned_b1").gameObject;
			ownStateBk[5]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_6/customize_all_customize_owned_b1").gameObject;
			ownStateBk[6]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_7/customize_all_customize_owned_b1").gameObject;
			ownStateBk[7]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_8/customize_all_customize_owned_b1").gameObject;
			ownStateBk[8]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_9/customize_all_customize_owned_b1").gameObject;
			ownStateBk[9]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_10/customize_all_customize_owned_b1").gameObject;
			startStateBk[0]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_1/customize_all_customize_started_b1").gameObject;
			startStateBk[1]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_2/customize_all_customize_started_b1").gameObject;
			startStateBk[2]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_3/customize_all_customize_started_b1").gameObject;
			startStateBk[3]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_4/customize_all_customize_started_b1").gameObject;
			startStateBk[4]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_5/customize_all_customize_started_b1").gameObject;
			startStateBk[5]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_6/customize_all_customize_started_b1").gameObject;
			startStateBk[6]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_7/customize_all_customize_started_b1").gameObject;
			startStateBk[7]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_8/customize_all_customize_started_b1").gameObject;
			startStateBk[8]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_9/customize_all_customize_started_b1").gameObject;
			startStateBk[9]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_10/customize_all_customize_started_b1").gameObject;
			stateLabel[0]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_1/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[1]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_2/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[2]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_3/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[3]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_4/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[4]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_5/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[5]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_6/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[6]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_7/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[7]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_8/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[8]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_9/customize_all_started_owned_t1").GetComponent<UILabel>();
			stateLabel[9]=uiPanel.transform.Find("customize_all_parts/customize_all_started_owned/customize_all_started_owned_10/customize_all_started_owned_t1").GetComponent<UILabel>();
			buyBtnUI = uiPanel.transform.Find("customize_all_customize_buy/customize_all_paint_buy").gameObject;
			payIcon= uiPanel.transform.Find("customize_all_customize_buy/customize_all_paint_buy/customize_all_paint_buy_cash").GetComponent<UISprite>();
			cashNum= uiPanel.transform.Find("customize_all_customize_buy/customize_all_paint_buy/customize_all_paint_buy_t").GetComponent<UILabel>();

			installBtnUI = uiPanel.transform.Find("customize_all_customize_buy/customize_all_customize_install").gameObject;
			installBtn= uiPanel.transform.Find("customize_all_customize_buy/customize_all_customize_install/customize_all_customize_install_b").gameObject;
			partStateLabel=uiPanel.transform.Find("customize_all_customize_buy/customize_all_customize_install/customize_all_customize_install_t").GetComponent<UILabel>();
			licenseText = uiPanel.transform.Find("customize_all_license_imput/customize_all_license_imput_t").GetComponent<UILabel>();
			describeText=uiPanel.transform.Find("customize_all_c_t").GetComponent<UILabel>();

			licenseObj=uiPanel.transform.Find("customize_all_license_imput").gameObject;

			// Licence editing goes through the label: onInput handles each new text, and onSelect
			// saves the text when focus leaves.
			UIEventListener.Get(licenseText.gameObject).onSelect += HandleActionSelect;
			UIEventListener.Get(licenseText.gameObject).onInput += HandleActionInput;
			// The screen stays hidden until Show is called.
			uiPanel.SetActiveRecursively (false);
		}
		/// <summary>
		/// Passes the drag delta straight to the garage camera controller; nothing on this screen
		/// changes.
		/// </summary>
		public void HandleDrag(Vector2 delta)
		{
			CameraControlGarage.Instance.OnDrag (delta);
		}
		/// <summary>
		/// The label only takes a new text of at most 7 characters. The garage car is refreshed with
		/// whatever the label holds, even when the input was not taken.
		/// </summary>
		private void HandleActionInput(GameObject go,string text)
		{
			if (text.Length <= 7)
			{
				licenseText.text = text;
			}
			// This only changes the garage car model. The saved car data is written later, in
			// HandleActionSelect.
			CarManager.Instance.garageCar.ChangeLicenceText (licenseText.text);
		}
		/// <summary>
		/// NGUI raises onSelect with state false when the label loses focus. Only then is the label
		/// text copied into the current car's shape data and refreshLicense_text called.
		/// </summary>
		private void HandleActionSelect(GameObject go, bool state)
		{
			if (!state)
			{
				DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData.m_License_text = licenseText.text;
				DataManager.Instance.dataCarInfo.refreshLicense_text ();
			}
		}
		/// <summary>
		/// Plays tab 0's highlight tween forward before PartSelect(0). selectPartIndex still holds
		/// the tab from the last visit, so PartSelect reverses that tab's tween when it differs.
		/// Example: the screen was left on tab 3; Show then gives previous = 3 and select = 0,
		/// plays tab 0 forward and plays tab 3 in reverse.
		/// </summary>
		private void InitUIData()
		{
			previousSelectPartIndex = 0;
			partBtnSelected [0].transform.parent.GetComponent<UITweener> ().PlayForward ();
			PartSelect (0);
		}
		private void PartSelect(int index)
		{
			// Reapplies the saved shape to the garage car, dropping any item preview that
			// SetBuyBtnState showed on the tab being left.
			CarManager.Instance.garageCar.ChangeAll (DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData);

			// Every tab highlight and panel is switched off first, so exactly the chosen one is
			// left on.
			for (int i = 0; i < partBtnSelected.Length; i++)
			{
				partBtnSelected [i].active = false;
				parts [i].SetActiveRecursively (false);
			}
			partBtnSelected [index].active = true;
			parts [index].SetActiveRecursively (true);
			// The licence input and the description are hidden here. InitState(3) shows the
			// licence input again, and SetBuyBtnState shows the description again for the other
			// tabs.
			licenseObj.SetActiveRecursively (false);
			describeText.active = false;
			// Index of the slot whose item is saved on the car for this tab. It stays -1 only when
			// index is outside 0 to 3, and ActiveBtnSelect treats -1 as no slot selected.
			int btnIndex = -1;
			if (index == 0)
			{
				CameraControlGarage.Instance.SetGarageCameraState (GarageCameraState.HubCamera);
				btnIndex=GameDefine.GetIndexId (DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData.m_Hub);
			}
			if (index == 1)
			{
				CameraControlGarage.Instance.SetGarageCameraState (GarageCameraState.TailCamera);
				btnIndex=GameDefine.GetIndexId (DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData.m_Tail);
			}
			if (index == 2)
			{
				CameraControlGarage.Instance.SetGarageCameraState (GarageCameraState.AutoCamera);
				btnIndex=GameDefine.GetIndexByColorID (DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData.m_Color_main);
			}
			if (index == 3)
			{
				CameraControlGarage.Instance.SetGarageCameraState (GarageCameraState.LicenseCamera);
				btnIndex=GameDefine.GetIndexId (DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData.m_License);
			}
				
			// The fields must be updated before InitState and ActiveBtnSelect, because
			// ActiveBtnSelect and SetBuyBtnState read selectPartIndex rather than a parameter.
			previousSelectPartIndex = selectPartIndex;
			selectPartIndex = index;
			InitState (index);
			ActiveBtnSelect (btnIndex);
			if (previousSelectPartIndex != selectPartIndex)
			{
				partBtnSelected [selectPartIndex].transform.parent.GetComponent<UITweener> ().PlayForward ();
				partBtnSelected [previousSelectPartIndex].transform.parent.GetComponent<UITweener> ().PlayReverse ();
			}
			// Slots 0 to 4 lie on the panel's first page and slots 5 to 9 on the second. Example:
			// the equipped slot is 7, so TweenLeft plays the anchor tween forward and enables only
			// the left arrow. A btnIndex of -1 goes to TweenRight.
			if (btnIndex <= 4)
			{
				TweenRight ();
			}
			else
			{
				TweenLeft ();
			}
			// This must follow the tween calls, which each enable one arrow. A car with
			// m_IsHaveTail 0 on the spoiler tab, or Vehicle_19 on the rim tab, ends up with both
			// arrows disabled.
			if (selectPartIndex == 1&&DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_IsHaveTail==0)
			{
				uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_L").GetComponent<UIImageButton> ().isEnabled = false;
				uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_R").GetComponent<UIImageButton> ().isEnabled = false;
			}
			//19
			if(selectPartIndex==0&&DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID=="Vehicle_19")
			{
				uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_L").GetComponent<UIImageButton> ().isEnabled = false;
				uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_R").GetComponent<UIImageButton> ().isEnabled = false;
			}
		}
		/// <summary>
		/// Sets each of the ten slot badges from the current tab's state array, where 0 means not
		/// owned, 1 owned and 2 equipped, as SetState shows. A value outside 0 to 2 leaves that
		/// slot's badges as they were.
		/// </summary>
		private void InitState(int index)
		{
			DataCarInfoOne data = DataManager.Instance.dataCarInfo.carInfoNow;

			if (index == 0)
			{
				for (int i = 0;i<10;i++)
				{
					if (data.m_Hub [i] == 0)
					{
						SetState (0, i);
					}
					else if (data.m_Hub [i] == 1)
					{
						SetState (1, i);
					}
					else if (data.m_Hub [i] == 2)
					{
						SetState (2, i);
					}
				}
			}
			if (index == 1)
			{
				for (int i = 0;i<10;i++)
				{
					if (data.m_Tail [i] == 0)
					{
						SetState (0, i);
					}
					else if (data.m_Tail [i] == 1)
					{
						SetState (1, i);
					}
					else if (data.m_Tail [i] == 2)
					{
						SetState (2, i);
					}
				}
			}
			if (index == 2)
			{
				for (int i = 0;i<10;i++)
				{
					if (data.m_Color_main [i] == 0)
					{
						SetState (0, i);
					}
					else if (data.m_Color_main [i] == 1)
					{
						SetState (1, i);
					}
					else if (data.m_Color_main [i] == 2)
					{
						SetState (2, i);
					}
				}
			}
			if (index == 3)
			{
				// The licence tab also shows the text input and fills it with the saved licence
				// text, replacing any unsaved edit.
				licenseObj.SetActiveRecursively (true);
				licenseText.text = data.m_carShapeData.m_License_text;
				for (int i = 0;i<10;i++)
				{
					if (data.m_License [i] == 0)
					{
						SetState (0, i);
					}
					else if (data.m_License [i] == 1)
					{
						SetState (1, i);
					}
					else if (data.m_License [i] == 2)
					{
						SetState (2, i);
					}
				}
			}
		}
		/// <summary>
		/// Highlights one slot and shows its buy or install panel. The tail-less spoiler case and
		/// the Vehicle_19 rim case override the requested index: they force slot 0, hide the other
		/// icons and both panels, and return without touching selectBtnIndex.
		/// </summary>
		private void ActiveBtnSelect(int index)
		{
			if(selectPartIndex==1&&DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_IsHaveTail==0)
			{
				for (int i = 0;i<buyBtnSelected.Length;i++)
				{
					buyBtnSelected [i].active = false;
				}
				buyBtnSelected [0].active = true;
				// Hides spoiler icons 02 to 05, leaving slot 01 as the only visible choice. Show
				// has already blanked the sprites of slots 02 to 10.
				for (int i = 2; i <= 5; i++)
				{
					GameObject go = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_spoiler/customize_all_spoiler_0"+i).gameObject;
				
					go.active = false;
				}
				// A car without a spoiler offers none to buy, so both action panels are hidden.
				buyBtnUI.SetActiveRecursively (false);
				installBtnUI.SetActiveRecursively (false);
				return;
			}//19
			else if(selectPartIndex==0&&DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID=="Vehicle_19")
			{
				for (int i = 0;i<buyBtnSelected.Length;i++)
				{
					buyBtnSelected [i].active = false;
				}
				buyBtnSelected [0].active = true;
				// Starts at 1, so every rim icon, 01 to 05, is hidden for this vehicle.
				for (int i = 1; i <= 5; i++)
				{
					GameObject go = uiPanel.transform.Find ("customize_all_parts/customize_all_customize_rimf/customize_all_rimf_0"+i).gameObject;

					go.active = false;
				}
				buyBtnUI.SetActiveRecursively (false);
				installBtnUI.SetActiveRecursively (false);
				return;
			}
			else
			{
				// A non-negative index must be below 10, or buyBtnSelected throws. Clicks always
				// pass 0 to 9, and PartSelect passes the equipped slot index.
				if (index > -1)
				{
					for (int i = 0;i<buyBtnSelected.Length;i++)
					{
						buyBtnSelected [i].active = false;
					}
					buyBtnSelected [index].active = true;
					SetBuyBtnState (selectPartIndex, index);
				}
				else
				{
					// With no matching slot, highlights and both panels are cleared, and the
					// active checks avoid needless recursive toggles.
					for (int i = 0; i < buyBtnSelected.Length; i++)
					{
						if (buyBtnSelected [i].active)
							buyBtnSelected [i].active = false;
					}
					if (buyBtnUI.active)
						buyBtnUI.SetActiveRecursively (false);
					if (installBtnUI.active)
						installBtnUI.SetActiveRecursively (false);
				}
			}
			selectBtnIndex = index;
		}
		/// <summary>
		/// Maps the slot to an item ID through the tab's GameDefine lookup, previews the item on
		/// the garage car, then fills the panels from the slot's state. State 0 shows the buy panel
		/// with its price, state 1 shows Install, and state 2 shows Equiped with the install button
		/// hidden. Each branch also sets buyType for the next click.
		/// </summary>
		private void SetBuyBtnState(int partIndex, int btnIndex)
		{
			DataCarInfoOne data = DataManager.Instance.dataCarInfo.carInfoNow;
			if (partIndex == 0)
			{
				string id = GameDefine.GetHubIdByIndex (btnIndex);
				CarManager.Instance.garageCar.ChangeHub (id);
				describeText.active = true;
				describeText.text=DataManager.Instance.dataCustomize.GetDescribe (id);
				if (data.m_Hub [btnIndex] == 0)
				{
					buyBtnUI.SetActiveRecursively (true);
					installBtnUI.SetActiveRecursively (false);

					int price = DataManager.Instance.dataCustomize.GetPriceCash (id);
					// A cash price of 0 means the item is sold for gold instead. Example: cash 0
					// and gold 500 give the gold icon, the text "500" and buyType Gold.
					if (price != 0)
					{
						payIcon.spriteName = "icon_cash";
						buyType = BuyBtnType.Cash;
					}
					else
					{
						price = DataManager.Instance.dataCustomize.GetPriceGold (id);
						payIcon.spriteName = "icon_gold";
						buyType = BuyBtnType.Gold;
					}
					cashNum.text=price.ToString ();


				}
				if (data.m_Hub [btnIndex] == 1)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					partStateLabel.text = "Install";
					buyType = BuyBtnType.Install;
				}
				if (data.m_Hub [btnIndex] == 2)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					// The equipped state keeps the panel visible as a label but hides its button,
					// so the shared click handler cannot fire for it.
					installBtn.active=false;
					partStateLabel.text = "Equiped";
					buyType = BuyBtnType.Equip;
				}
			}
			if (partIndex == 1)
			{
				string id = GameDefine.GetTailIDByIndex (btnIndex);
				CarManager.Instance.garageCar.ChangeTail (id);
				describeText.active = true;
				describeText.text=DataManager.Instance.dataCustomize.GetDescribe (id);
				if (data.m_Tail [btnIndex] == 0)
				{
					buyBtnUI.SetActiveRecursively (true);
					installBtnUI.SetActiveRecursively (false);

					int price = DataManager.Instance.dataCustomize.GetPriceCash (id);
					if (price != 0)
					{
						payIcon.spriteName = "icon_cash";
						buyType = BuyBtnType.Cash;
					}
					else
					{
						price = DataManager.Instance.dataCustomize.GetPriceGold (id);
						payIcon.spriteName = "icon_gold";
						buyType = BuyBtnType.Gold;
					}
					cashNum.text=price.ToString ();

				}
				if (data.m_Tail [btnIndex] == 1)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					partStateLabel.text = "Install";
					buyType = BuyBtnType.Install;
				}
				if (data.m_Tail [btnIndex] == 2)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					installBtn.active=false;
					partStateLabel.text = "Equiped";
					buyType = BuyBtnType.Equip;
				}
			}
			if (partIndex == 2)
			{
				string id = GameDefine.GetColorIDByIndex (btnIndex);
				CarManager.Instance.garageCar.ChangeColorMain (id);
				describeText.active = true;
				describeText.text=DataManager.Instance.dataCustomize.GetDescribe (id);
				if (data.m_Color_main [btnIndex] == 0)
				{
					buyBtnUI.SetActiveRecursively (true);
					installBtnUI.SetActiveRecursively (false);

					int price = DataManager.Instance.dataCustomize.GetPriceCash (id);
					if (price != 0)
					{
						payIcon.spriteName = "icon_cash";
						buyType = BuyBtnType.Cash;
					}
					else
					{
						price = DataManager.Instance.dataCustomize.GetPriceGold (id);
						payIcon.spriteName = "icon_gold";
						buyType = BuyBtnType.Gold;
					}
					cashNum.text=price.ToString ();

				}
				if (data.m_Color_main [btnIndex] == 1)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					partStateLabel.text = "Install";
					buyType = BuyBtnType.Install;
				}
				if (data.m_Color_main [btnIndex] == 2)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					installBtn.active=false;
					partStateLabel.text = "Equiped";
					buyType = BuyBtnType.Equip;
				}
			}
			if (partIndex == 3)
			{
				string id = GameDefine.GetLicenseIDByIndex (btnIndex);
				// The licence preview uses the saved text rather than the label, and the label is
				// then reset to that saved text. The licence tab shows no description text.
				CarManager.Instance.garageCar.ChangeLicense (id,DataManager.Instance.dataCarInfo.carInfoNow.m_carShapeData.m_License_text);
				licenseText.text=data.m_carShapeData.m_License_text;
				if (!licenseObj.active)
				{
					licenseObj.SetActiveRecursively (true);
				} 
				if (data.m_License [btnIndex] == 0)
				{
					buyBtnUI.SetActiveRecursively (true);
					installBtnUI.SetActiveRecursively (false);
					int price = DataManager.Instance.dataCustomize.GetPriceCash (id);
					if (price != 0)
					{
						payIcon.spriteName = "icon_cash";
						buyType = BuyBtnType.Cash;
					}
					else
					{
						price = DataManager.Instance.dataCustomize.GetPriceGold (id);
						payIcon.spriteName = "icon_gold";
						buyType = BuyBtnType.Gold;
					}
					cashNum.text=price.ToString ();
				}
				if (data.m_License [btnIndex] == 1)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					partStateLabel.text = "Install";
					buyType = BuyBtnType.Install;
				}
				if (data.m_License [btnIndex] == 2)
				{
					buyBtnUI.SetActiveRecursively (false);
					installBtnUI.SetActiveRecursively (true);
					installBtn.active=false;
					partStateLabel.text = "Equiped";
					buyType = BuyBtnType.Equip;
				}
			}

		}
		/// <summary>
		/// Badge for one slot: state 0 hides both backgrounds and the label, 1 shows the owned
		/// background with "Own", and 2 shows the equipped background with "Equip". Any other value
		/// changes nothing.
		/// </summary>
		private void SetState(int state, int index)
		{
			if (state == 0)//none
			{					
				ownStateBk [index].active = false;
				startStateBk [index].active = false;
				stateLabel [index].gameObject.active = false;
			}
			if (state == 1)//ownd
			{		
				ownStateBk [index].active = true;
				startStateBk [index].active = false;
				stateLabel [index].gameObject.active = true;
				stateLabel [index].text = "Own";
			}
			if (state == 2)//installed
			{
				ownStateBk [index].active = false;
				startStateBk [index].active = true;
				stateLabel [index].gameObject.active = true;
				stateLabel [index].text = "Equip";
			}
		}
		/// <summary>
		/// Acts on buyType for the slot in selectPartIndex and selectBtnIndex. After a successful
		/// install or payment, RefreshStateData updates the stored state, then InitState and
		/// SetBuyBtnState redraw the badges and the panel from it. Other buyType values fall
		/// through with no effect.
		/// </summary>
		private void OnBuyOrInstallBtnClick()
		{
			//Install
			if (buyType == BuyBtnType.Install)
			{
				DataManager.Instance.dataCarInfo.RefreshStateData (selectPartIndex, selectBtnIndex);
				InitState (selectPartIndex);
				SetBuyBtnState (selectPartIndex, selectBtnIndex);
				// The logged ID is read from the shape data after RefreshStateData and the redraw,
				// not from the slot lookup.
				string id = string.Empty;
				DataCarInfoOne data = DataManager.Instance.dataCarInfo.carInfoNow;
				if (selectPartIndex == 0)
				{
					id = data.m_carShapeData.m_Hub;
				}
				if (selectPartIndex == 1)
				{
					id = data.m_carShapeData.m_Tail;
				}
				if (selectPartIndex == 2)
				{
					id = data.m_carShapeData.m_Color_main;
				}
				if (selectPartIndex == 3)
				{
					id = data.m_carShapeData.m_License;
				}
				//customzie flurry
				Singleton<FlurryLogger>.Instance.Vehicle_Customize (DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID, DataManager.Instance.dataModeCareer.m_ModeCareerNow.m_Mode_ID,id);
			}
			if (buyType == BuyBtnType.Cash)
			{
				// The price is looked up again from the data rather than read from the panel text.
				// It stays -1 only when selectPartIndex is outside 0 to 3, and then the purchase
				// is skipped.
				int price = -1;
				if (selectPartIndex == 0)
				{
					price=DataManager.Instance.dataCustomize.GetPriceCash(GameDefine.GetHubIdByIndex (selectBtnIndex));
				}
				if (selectPartIndex == 1)
				{
					price=DataManager.Instance.dataCustomize.GetPriceCash(GameDefine.GetTailIDByIndex (selectBtnIndex));
				}
				if (selectPartIndex == 2)
				{
					price=DataManager.Instance.dataCustomize.GetPriceCash(GameDefine.GetColorIDByIndex (selectBtnIndex));
				}
				if (selectPartIndex == 3)
				{
					price=DataManager.Instance.dataCustomize.GetPriceCash(GameDefine.GetLicenseIDByIndex (selectBtnIndex));
				}
				if (price != -1)
				{
					// If costCash returns false, nothing is refreshed. The shop opens on the cash
					// page and a pending cash purchase is marked with reason Customize.
					bool isSuccess = DataManager.Instance.dataPlayerInfo.costCash (price);
					if (isSuccess)
					{
						DataManager.Instance.dataCarInfo.RefreshStateData (selectPartIndex, selectBtnIndex);
						InitState (selectPartIndex);
						SetBuyBtnState (selectPartIndex, selectBtnIndex);
						// Cash spending is logged only after a successful purchase.
						Singleton<FlurryLogger>.Instance.Cash_Consume("Customize", price);
					}
					else
					{
						UIShop.Instance.Show (GoodItemTable.GoodItemType.Cash);
						DataManager.Instance.SetCashPurchaseStateInWait (PurchaseCashReason.Customize);
					}
				}
			}
			if (buyType == BuyBtnType.Gold)
			{
				// Same flow as the cash branch, but it charges through costGold and records the
				// spending with ConsumeGold.
				int price = -1;
				if (selectPartIndex == 0)
				{
					price=DataManager.Instance.dataCustomize.GetPriceGold(GameDefine.GetHubIdByIndex (selectBtnIndex));
				}
				if (selectPartIndex == 1)
				{
					price=DataManager.Instance.dataCustomize.GetPriceGold(GameDefine.GetTailIDByIndex (selectBtnIndex));
				}
				if (selectPartIndex == 2)
				{
					price=DataManager.Instance.dataCustomize.GetPriceGold(GameDefine.GetColorIDByIndex (selectBtnIndex));
				}
				if (selectPartIndex == 3)
				{
					price=DataManager.Instance.dataCustomize.GetPriceGold(GameDefine.GetLicenseIDByIndex (selectBtnIndex));
				}
				if (price != -1)
				{
					bool isSuccess = DataManager.Instance.dataPlayerInfo.costGold (price);
					if (isSuccess)
					{
						DataManager.Instance.dataCarInfo.RefreshStateData (selectPartIndex, selectBtnIndex);
						InitState (selectPartIndex);
						SetBuyBtnState (selectPartIndex, selectBtnIndex);
						DataManager.Instance.ConsumeGold(UseGoldReason.Customize, price);
					}
					else
					{
						// A failed gold charge opens the shop on the gold page and marks a pending
						// gold purchase with reason Customize.
						UIShop.Instance.Show (GoodItemTable.GoodItemType.Gold);
						DataManager.Instance.SetGoldPurchaseStateInWait (UseGoldReason.Customize);
					}
				}
			}
		}
		/// <summary>
		/// Shows the second page of slots: it enables the parts anchor tween if needed and plays it
		/// forward, then leaves only the left arrow enabled. The tween step is skipped when the
		/// node has no TweenAnchor, but the arrows are still set.
		/// </summary>
		private void TweenLeft()
		{
			if (uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor>() != null)
			{
				if (!uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor> ().enabled)
				{
					uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor> ().enabled = true;
				}
				uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor> ().PlayForward ();
			}
			uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_L").GetComponent<UIImageButton> ().isEnabled = true;
			uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_R").GetComponent<UIImageButton> ().isEnabled = false;
		}
		/// <summary>
		/// Mirror of TweenLeft: plays the anchor tween in reverse to return to the first page and
		/// leaves only the right arrow enabled.
		/// </summary>
		private void TweenRight()
		{
			if (uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor>() != null)
			{
				if (!uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor> ().enabled)
				{
					uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor> ().enabled = true;
				}
				uiPanel.transform.Find ("customize_all_parts").GetComponent<TweenAnchor> ().PlayReverse ();
			}
			uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_L").GetComponent<UIImageButton> ().isEnabled = false;
			uiPanel.transform.Find ("customize_all_customize_b/customize_all_customize_sign_R").GetComponent<UIImageButton> ().isEnabled = true;
		}
		/// <summary>
		/// Dispatches clicks by the clicked object's name. The tab cases use the plain tab button
		/// names, the left arrow goes back to the first page, the right arrow moves to the second,
		/// and b1 to b10 map to slots 0 to 9. Buy and install share one handler that branches on
		/// buyType. Unlisted names are ignored.
		/// </summary>
		public override void HandleAction(NGUIClick uiEvent)
		{
			switch(uiEvent.gameObject.name)
			{
			case "customize_all_rimf":
				PartSelect (0);
				break;
			case "customize_all_spoiler":
				PartSelect (1);
				break;
			case "customize_all_paint":
				PartSelect (2);
				break;
			case "customize_all_licence":
				PartSelect (3);
				break;

			case "customize_all_customize_sign_L":
				TweenRight ();
				break;
			case "customize_all_customize_sign_R":
				TweenLeft ();
				break;
			case "customize_all_customizepart_b1":
				ActiveBtnSelect (0);
				break;
			case "customize_all_customizepart_b2":
				ActiveBtnSelect (1);
				break;
			case "customize_all_customizepart_b3":
				ActiveBtnSelect (2);
				break;
			case "customize_all_customizepart_b4":
				ActiveBtnSelect (3);
				break;
			case "customize_all_customizepart_b5":
				ActiveBtnSelect (4);
				break;
			case "customize_all_customizepart_b6":
				ActiveBtnSelect (5);
				break;
			case "customize_all_customizepart_b7":
				ActiveBtnSelect (6);
				break;
			case "customize_all_customizepart_b8":
				ActiveBtnSelect (7);
				break;
			case "customize_all_customizepart_b9":
				ActiveBtnSelect (8);
				break;
			case "customize_all_customizepart_b10":
				ActiveBtnSelect (9);
				break;

			case "customize_all_paint_buy_b":
			case "customize_all_customize_install_b":
				OnBuyOrInstallBtnClick ();
				break;
			default:
				break;
			}
		}

		public override void Show ()
		{
			base.Show ();
			// With runOnlyOnce off and the component enabled, the parts UIAnchor keeps
			// repositioning instead of stopping after its first pass.
			uiPanel.transform.Find ("customize_all_parts").GetComponent<UIAnchor> ().runOnlyOnce = false;
			uiPanel.transform.Find ("customize_all_parts").GetComponent<UIAnchor> ().enabled = true;
			// The slot sprite names below are set after InitUIData has already selected tab 0 and
			// its slot.
			InitUIData ();
			UIManager.Instance.ShowTopBackBtn ();
			// For a car with m_IsHaveTail 0, spoiler sprites 02 to 10 are blanked; otherwise they
			// get Tail_ sprite names. Slot 01's sprite is never changed here.
			if (DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle.m_IsHaveTail == 0)
			{
				for (int i = 2; i <= 10; i++)
				{
					// Numbers below 10 get a leading zero: i = 3 gives "customize_all_spoiler_03"
					// and "Tail_03", while i = 10 uses the "_10" names.
					if (i < 10)
					{
						parts [1].transform.Find ("customize_all_spoiler_0" + i).GetComponent<UISprite> ().spriteName =string .Empty;
					}
					else
					{
						parts [1].transform.Find ("customize_all_spoiler_10").GetComponent<UISprite> ().spriteName = string .Empty;
					}
				}
			}
			else
			{
				for (int i = 2; i <= 10; i++)
				{
					if (i < 10)
					{
						parts [1].transform.Find ("customize_all_spoiler_0" + i).GetComponent<UISprite> ().spriteName = "Tail_0" + i;
					}
					else
					{
						parts [1].transform.Find ("customize_all_spoiler_10").GetComponent<UISprite> ().spriteName = "Tail_10" ;
					}
				}
			}

			//19
			if (DataManager.Instance.dataCarInfo.carInfoNow.m_Vehicle_ID=="Vehicle_19")
			{
				for (int i = 1; i <= 10; i++)
				{
					if (i < 10)
					{
						parts [0].transform.Find ("customize_all_rimf_0" + i).GetComponent<UISprite> ().spriteName =string .Empty;
					}
					else
					{
						parts [0].transform.Find ("customize_all_rimf_10").GetComponent<UISprite> ().spriteName = string .Empty;
					}
				}
			}
			else
			{
				for (int i = 1; i <= 10; i++)
				{
					if (i < 10)
					{
						parts [0].transform.Find ("customize_all_rimf_0" + i).GetComponent<UISprite> ().spriteName =  "Hub_0" + i;
					}
					else
					{
						parts [0].transform.Find ("customize_all_rimf_10").GetComponent<UISprite> ().spriteName =  "Hub_10";
					}
				}
			}
		}
		/// <summary>
		/// Only defers to the base class; selection state stays in the fields until the next Show
		/// resets it.
		/// </summary>
		public override void Hide ()
		{
			base.Hide ();
		}
	}
} 
