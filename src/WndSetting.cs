/*
 * Runs the settings window. Its sound, display and control toggles persist to PlayerPrefs and
 * update MgrMusic, and a report tab sends checked reasons and free text to the server. OnInit
 * wires every control once, and OnOpen copies the current MgrMusic state back into the toggles.
 * The handlers write the new value and then call MgrMusic's Reset methods or set its fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置界面
/// </summary>
public class WndSetting : BaseWndSingleton<WndSetting, WndSettingMono>
{
	private int curQuality = 0;	//表示当前画质等级
	private Animator Anim;

	public override void OnInit(GameObject _wnd)
	{
		base.OnInit(_wnd);
		
		// Toggle changes are stored by their own handlers as they happen, before Back closes the
		// window.
		CommonFunction.SetButtonClick(mono.Btn_Back, (GameObject obj) => { OnClose(); });

		// 背景音乐
		mono.Tog_MusicBg.onValueChanged.AddListener(isOn => OnMusicBgValueChanged(isOn));

		// 音效
		mono.Tog_Music.onValueChanged.AddListener(isOn => OnMusicValueChanged(isOn));

		//选项Tab
		mono.Tog_Fps.onValueChanged.AddListener(isOn => OnTog_FpsValueChanged(isOn));
		mono.Tog_Ping.onValueChanged.AddListener(isOn => OnTog_PingValueChanged(isOn));

		//战斗操作设置
		mono.Tog_OperationFix.onValueChanged.AddListener(isOn => OnOpFixChanged(isOn));
		mono.Tog_OperationMove.onValueChanged.AddListener(isOn => OnOpMoveChanged(isOn));
		//举报相关
		CommonFunction.SetButtonClick(mono.Btn_Report, OnReport);

		//设置Tab
		foreach (var tog in mono.Tog_Tab)
		{
			// Each tab passes its own GameObject so OnTabValueChanged can choose the panel by the
			// object's name.
			tog.onValueChanged.AddListener(isOn => OnTabValueChanged(isOn, tog.gameObject));
		}

		// Cached for PlayAnim, which needs OnInit to have run.
		Anim = mono.gameObject.GetComponent<Animator>();
	}

	public override void OnOpen()
	{
		base.OnOpen();

		// Assigning isOn raises onValueChanged when the value changes, so opening can run the
		// handlers registered in OnInit, with their sound and PlayerPrefs writes.
		mono.Tog_MusicBg.isOn = MgrMusic.Instance.isPlayBGM;
		mono.Tog_Music.isOn = MgrMusic.Instance.isPlayClip;
		mono.Tog_Fps.isOn = MgrMusic.Instance.isShowFps;
		mono.Tog_Ping.isOn = MgrMusic.Instance.isShowPing;
		// The two operation toggles are kept opposite: BattleOpType true means the move mode.
		mono.Tog_OperationFix.isOn = !MgrMusic.Instance.BattleOpType;
		mono.Tog_OperationMove.isOn = MgrMusic.Instance.BattleOpType;
		// Clears the report text left from a previous opening.
		mono.Ipt_Other.text = string.Empty;
	}

	public override void OnClose()
	{
		base.OnClose();
	}
	
	/// <summary>
	/// 播放动画
	/// </summary>
	public void PlayAnim()
	{
		Anim.Play("Open");
	}

	/// <summary>
	/// 选项卡val变化的时候返回此值
	/// </summary>
	/// <param name="_isOn"></param>
	/// <param name="_obj"></param>
	private void OnValueChanged(bool _isOn, GameObject _obj)
	{
		if(_isOn)
		{
			int isShowHint = 0; //表示选中的画质等级
			switch (_obj.name)
			{
				case "Toggle_1": QualitySettings.SetQualityLevel(0); PlayerPrefs.SetInt("GameQualityLevel", 0); isShowHint = 0; break;
				case "Toggle_2": QualitySettings.SetQualityLevel(1); PlayerPrefs.SetInt("GameQualityLevel", 1); isShowHint = 1; break;
				case "Toggle_3": QualitySettings.SetQualityLevel(2); PlayerPrefs.SetInt("GameQualityLevel", 2); isShowHint = 2; break;
			}
			if (curQuality != isShowHint)
			{
				CommonFunction.ShowHint(RefLanguageList.Instance.GetLanguage("QualityChanging"));
				curQuality = isShowHint;
			}
		}
	}

	/// <summary>
	/// 背景音乐开关
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnMusicBgValueChanged(bool _isOn)
	{
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		// Stores 1 or 0, then pauses or restarts the game background music at once.
		PlayerPrefs.SetInt("IsPlayBGMKey", _isOn ? 1 : 0);
		MgrMusic.Instance.ResetIsOn();
		if (!_isOn)
		{
			MgrMusic.Instance.BGMPause();
		}
		else
		{
			MgrMusic.Instance.BGMPlay(AudioIndex.GameBG, 1f);
		}
	}

	/// <summary>
	/// 音效开关
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnMusicValueChanged(bool _isOn)
	{
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		PlayerPrefs.SetInt("IsPlayClipKey", _isOn ? 1 : 0);
		MgrMusic.Instance.ResetIsOn();
	}
	/// <summary>
	/// 操作方式的固定
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnOpFixChanged(bool _isOn)
	{
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		// Off events are ignored, so the saved mode is written only by the toggle being switched
		// on: 0 for fixed.
		if (_isOn)
		{
			PlayerPrefs.SetInt("BattleOpTypeKey", 0);
			MgrMusic.Instance.BattleOpType = false;
		}
	}
	/// <summary>
	/// 操作方式的移动
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnOpMoveChanged(bool _isOn)
	{
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		if (_isOn)
		{
			// A stored 1 stands for the move mode, matching BattleOpType = true.
			PlayerPrefs.SetInt("BattleOpTypeKey", 1);
			MgrMusic.Instance.BattleOpType = true;
		}
	}
	/// <summary>
	/// 选择tab
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnTabValueChanged(bool _isOn, GameObject _obj)
	{
		// The click sound plays on both the off and on events, but only the tab turning on swaps
		// panels. Obj_List[0] is the settings panel and [1] the report panel, and any other name
		// changes nothing.
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		if (_isOn)
		{
			switch (_obj.name)
			{
				case"Tab_Setting":
					CommonFunction.SetObjActive(mono.Obj_List[0], true);
					CommonFunction.SetObjActive(mono.Obj_List[1], false);
					break;
				case "Tab_Report" :
					CommonFunction.SetObjActive(mono.Obj_List[0], false);
					CommonFunction.SetObjActive(mono.Obj_List[1], true);
					break;
			}
		}
	}
	/// <summary>
	/// 帧率开关
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnTog_FpsValueChanged(bool _isOn)
	{
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		PlayerPrefs.SetInt("IsShowFpsKey", _isOn ? 1 : 0);
		MgrMusic.Instance.ResetFpsIsOn();
	}
	/// <summary>
	/// 延迟开关
	/// </summary>
	/// <param name="_isOn"></param>
	private void OnTog_PingValueChanged(bool _isOn)
	{
		MgrMusic.Instance.SoundPlayShot(AudioIndex.Button, 1f);
		PlayerPrefs.SetInt("IsShowPingKey", _isOn ? 1 : 0);
		MgrMusic.Instance.ResetPingIsOn();
	}

	/// <summary>
	/// 举报点击
	/// </summary>
	/// <param name="Obj"></param>
	private void OnReport(GameObject Obj)
	{
		bool isHaveChoose = false;
		// Any checked reason or non-empty text lets the report through; otherwise a hint asks for
		// input and nothing is sent.
		for (int i = 0; i < mono.Tog_List.Count; i++)
		{
			if (mono.Tog_List[i].isOn)
			{
				isHaveChoose = true;
			}
		}

		if (!isHaveChoose && mono.Ipt_Other.text.Equals(string.Empty))
		{ 
			CommonFunction.ShowHint(RefLanguageList.Instance.GetLanguage("PleaseWriteYourReports"));
			return;
		}

		JsonValue valuePairs = new JsonValue();
		// Reads Tog_List indices 0 to 5, so the list needs at least six toggles.
		valuePairs.Add("Tog1", mono.Tog_List[0].isOn);
		valuePairs.Add("Tog2", mono.Tog_List[1].isOn);
		valuePairs.Add("Tog3", mono.Tog_List[2].isOn);
		valuePairs.Add("Tog4", mono.Tog_List[3].isOn);
		valuePairs.Add("Tog5", mono.Tog_List[4].isOn);
		valuePairs.Add("Tog6", mono.Tog_List[5].isOn);
		// The filtered text is written back to the input field before it is added, so the sent
		// suggestion has keywords replaced with '*'.
		mono.Ipt_Other.text = WordsFilter.instance.Filter(mono.Ipt_Other.text, '*');//屏蔽关键字
		valuePairs.Add("Suggest", mono.Ipt_Other.text);
		//向服务器发送反馈
		BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyReports, IO.Operations.MySubOperationCode.AddItem, valuePairs, true);
		// The confirmation hint and the closing of the window follow the send call directly.
		CommonFunction.ShowHint(RefLanguageList.Instance.GetLanguage("WeHadReceiveYourReports"));

		OnClose();
	}
}
