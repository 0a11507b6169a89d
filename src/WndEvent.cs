/*
 * Event window with two tabs, sign-in (SubWndEvent8day) and milestone rewards
 * (SubWndEventRewardLvlNew). Toggle changes are routed by the toggle GameObject's name. The
 * sign-in page is shown and hidden through Show and Hide. The milestone page is never deactivated;
 * its CanvasGroup hides it with zero alpha, disabled interaction and no raycast blocking.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndEvent : BaseWndSingleton<WndEvent, WndEventMono>
{

    public SubWndEvent8day event8Day;
    public SubWndEventRewardLvlNew eventRewardLvlNew;

    Animator Anim;

    /// <summary>
    /// Name of the tab currently shown, so that selecting it again is ignored.
    /// </summary>
    string _curObjName = string.Empty;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(mono.Btn_Back, (GameObject obj) =>
        {
            OnClose();
        });

        foreach (Toggle tog in mono.Tog_List)
        {
            // Each listener passes its own toggle's GameObject, so the handler can switch on that
            // object's name.
            tog.onValueChanged.AddListener((bool isOn) => { OnValueChanged(isOn, tog.gameObject); });
        }

        event8Day = new SubWndEvent8day();
        event8Day.Init(mono.SignOnMono.gameObject);

        eventRewardLvlNew = new SubWndEventRewardLvlNew();
        eventRewardLvlNew.Init(mono.rewardLvlNewMono.gameObject);

        Anim = mono.gameObject.GetComponent<Animator>();
    }
    public override void OnOpen()
    {
        base.OnOpen();

        // This is set before the first toggle is turned on. If that toggle is named Tab_sign, its
        // change event returns early and the sign-in page is not shown a second time.
        _curObjName = "Tab_sign";
        //失去点击事件  失去射线检测
        eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().alpha = 0;
        eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().interactable = false;
        eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;

        event8Day.Show();
        mono.Tog_List[0].isOn = true;
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    /// <summary>
    /// 播放打开动画
    /// </summary>
    public void PlayAnim()
    {
        Anim.Play("Open");
    }

    private void OnValueChanged(bool _isOn, GameObject _obj)
    {
        // Off events are ignored, because the tab being turned on does all the switching. Names
        // other than the two cases change nothing, including _curObjName.
        if (_isOn)
        {
            if (_obj.name == _curObjName)
            {
                return;
            }
            switch (_obj.name)
            {
                case "Tab_sign": // 签到
                    _curObjName = "Tab_sign";

                    eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().alpha = 0;
                    eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().interactable = false;
                    eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;

                    event8Day.Show();
                    break;
                case "Tab_milepost": // 里程碑

                    _curObjName = "Tab_milepost";

                    event8Day.Hide();

                    eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().alpha = 1;
                    eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().interactable = true;
                    eventRewardLvlNew.mono.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

                    eventRewardLvlNew.Show();
                    break;
            }
        }
    }
}
