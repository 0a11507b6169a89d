/*
 * Drives the friend-finding panel and its three ways to find players: search by typed text, a QR
 * panel shown only when running on Android, and a shake panel. Opening the shake panel shows the
 * first tip, hides the result fields and arms WaitShake. Update then watches the accelerometer and
 * sends one shake request per arming. The shake result comes back through SetSearchUserInfo, which
 * shows the first user found and stores its id. A later tap on the head image uses that id to open
 * that user's player window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WndRelationMakeFriend : MonoBehaviour {

	public GameObject Btn_Search;
	public InputField Ipt_Content;
	public GameObject Btn_Close;

	// Qr Code
	public GameObject Btn_CheckQRCode;
	public GameObject Btn_CloseCheckQRPanel;
	public RawImage QRcodeImage;
	public Text myID_Text;
	public RawImage QRcodeBG;
	public Texture QRcodeBG_Texture;
	public GameObject CheckQR_Panel;

	//Shake
	public GameObject Shake_Panel;
	public GameObject BtnClose_Shake_Panel;

	public GameObject UnShake_Text;
	public GameObject InShake_Text;
	public GameObject OverShake_Text;

	public Image ShakeRankImage;
	public Image ShakeHeadImage;
	public Text ShakeNameText;
	public Text ShakeRankText;
	public GameObject Shake_Male_Obj;
	public GameObject Shake_Female_Obj;
	public GameObject Shake_Secret_Obj;

	public GameObject Btn_Shake;

	/// <summary>
	/// Id of the user shown in the shake result, read by OnClickHeadImage. It stays null until a
	/// non-empty result arrives.
	/// </summary>
	string tempSearchUserID;

	/// <summary>
	/// While true, Update polls the accelerometer. It is cleared after one request is sent, and set
	/// again by opening the shake panel or by ResetShake.
	/// </summary>
	bool WaitShake;
	/// <summary>
	/// Compared against the squared acceleration magnitude, so the default of 10 triggers above a
	/// magnitude of about 3.16.
	/// </summary>
	public float shakeAcceleration = 10f;

	public void OnInit(){
		CommonFunction.SetButtonClick(Btn_Search,OnSearch);
		CommonFunction.SetButtonClick(Btn_Close,OnCloseWnd);
		CommonFunction.SetButtonClick(Btn_CheckQRCode,OnOpenQRWnd);
		CommonFunction.SetButtonClick(Btn_CloseCheckQRPanel,OnCloseQRWnd);
		CommonFunction.SetButtonClick(Btn_Shake,OnOpenShakeWnd);
		CommonFunction.SetButtonClick(BtnClose_Shake_Panel,OnCloseShakeWnd);

		CommonFunction.SetButtonClick(ShakeHeadImage.gameObject,OnClickHeadImage);
	}

	public void OnOpenWnd(){
		gameObject.SetActive (true);

		CommonFunction.SetText (myID_Text,BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id.ToString());
	}

	public void OnCloseWnd(GameObject go){
		gameObject.SetActive (false);
	}

	public void OnOpenQRWnd(GameObject go){
		// Off Android the QR panel is never shown.
		if (Android2Unity.InAndroid) {
			CommonFunction.SetObjActive (CheckQR_Panel,true);
		}
	}

	public void OnOpenShakeWnd(GameObject go){
		CommonFunction.SetObjActive (Shake_Panel,true);

		SetTipActive (1);
		SetShakeHeroActive (false);

		WaitShake = true;
	}

	public void OnCloseShakeWnd(GameObject go){
		CommonFunction.SetObjActive (Shake_Panel,false);
	}

	public void OnCloseQRWnd(GameObject go){
		// Puts the default background texture back before hiding the QR panel.
		QRcodeBG.texture = QRcodeBG_Texture;
		CommonFunction.SetObjActive (CheckQR_Panel,false);
	}

	public void OnClickHeadImage(GameObject go){
		BaseMgrSingleton<MgrUser>.Instance.RequestUserInfo(tempSearchUserID,3,()=>{
			BaseWndSingleton<WndPlayer,WndPlayerMono>.Instance.SetInfo(BaseMgrSingleton<MgrUser>.Instance.curSearchUserInfo);
		} );
	}

	#region Search

	void OnSearch(GameObject obj){
		if (Ipt_Content == null) {
			DebugGame.LogError ("Ipt_Content missing");
			return;
		}

		// An empty query shows a hint and sends no request. A null field only logs an error.
		if (Ipt_Content.text.Equals (string.Empty)) {
			CommonFunction.ShowHint ("NameCanNotNull");
			return;
		}

		BaseMgrSingleton<MgrUser>.Instance.RequestUserInfo (Ipt_Content.text, 2, () => {
			BaseWndSingleton<WndSearch, WndSearchMono>.Instance.ShowResult ();
		});
	}

	#endregion

	#region Shake

	void SetShakeHeroActive(bool isActive){
		CommonFunction.SetObjActive (Shake_Male_Obj,isActive);
		CommonFunction.SetObjActive (Shake_Female_Obj,isActive);
		CommonFunction.SetObjActive (Shake_Secret_Obj,isActive);

		CommonFunction.SetObjActive (ShakeRankText.gameObject,isActive);
		CommonFunction.SetObjActive (ShakeNameText.gameObject,isActive);
		CommonFunction.SetObjActive (ShakeHeadImage.gameObject,isActive);
		CommonFunction.SetObjActive (ShakeRankImage.gameObject,isActive);
	}

	public void SetSearchUserInfo(List<SearchUserInfo> list){
		// An empty list leaves the panel unchanged. Otherwise only the first entry is shown.
		if (list.Count > 0) {
			// Shows all result objects first, and then SetSexActive narrows the three sex markers
			// down to one, so these two calls must stay in this order.
			SetShakeHeroActive (true);

			SetSexActive ((int)list[0].userSex);

			ShakeNameText.text = list[0].RoleName;
			CommonFunction.SetIcon (ShakeHeadImage, list [0].RoleIcon);

			RefRank curRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank (list [0].PlayerRanking);

			CommonFunction.SetIcon (ShakeRankImage,curRank.rankIconName);
			ShakeRankText.text = curRank.rankName;

			tempSearchUserID = list [0].Id.ToString ();
		}
	}

	public void SetTipActive(int tipNum){
		// Values 1 to 3 each show one tip. Any other value hides all three tips.
		CommonFunction.SetObjActive (UnShake_Text,tipNum == 1);
		CommonFunction.SetObjActive (InShake_Text,tipNum == 2);
		CommonFunction.SetObjActive (OverShake_Text,tipNum == 3);
	}

	public void SetSexActive(int sexNum){
		CommonFunction.SetObjActive (Shake_Male_Obj,sexNum == 1);
		CommonFunction.SetObjActive (Shake_Female_Obj,sexNum == 2);
		// A value of 0 shows the undisclosed marker. Values outside 0 to 2 hide all three markers.
		CommonFunction.SetObjActive (Shake_Secret_Obj,sexNum == 0);
	}

	public void ResetShake(){
		WaitShake = true;
	}

	void Update(){
		if (WaitShake) {
			// Sends at most one request per arming, because WaitShake is cleared before the
			// request goes out.
			if(Input.acceleration.sqrMagnitude > shakeAcceleration) {
				WaitShake = false;

				BaseMgrSingleton<MgrMyShake>.Instance.RequestMyShake ();
			}
		}
	}
	#endregion
}
