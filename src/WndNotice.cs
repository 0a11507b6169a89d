/*
 * Fetches a notice over HTTP and shows its NoticeContent field. OnOpen does nothing while
 * MyIOPhotonListener reports being offline. Otherwise it starts the request and shows the window,
 * waiting for one 500 timer if no content is present yet. The response arrives in OnReceiveFinish
 * as UTF-8 text, and WaitForShow parses it as JSON.
 */
using UnityEngine;

using Draravo.Net;
using System.Text;

public class WndNotice : BaseWndSingleton<WndNotice, WndNoticeMono>
{
    #region Define

    /// <summary>
    /// Last response text. It is kept between opens and never cleared, so on a later open existing
    /// content is shown at once.
    /// </summary>
    string _content;

    HttpRequest _http;

    #endregion Define

    #region Interface

    public WndNotice()
    {
    }

    #region Base Method

    /// <summary>
    /// 窗口初始化
    /// </summary>
    /// <param name="_wnd">窗口</param>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(
            mono.objClose,
            OnClickClose
            );

        CommonFunction.SetButtonClick(
            mono.objBg,
            OnClickClose);
    }

    /// <summary>
    /// 窗口打开执行方法
    /// </summary>
    public override void OnOpen()
    {
        // base.OnOpen is not called here but by WaitForShow, so the window appears only after the
        // content step.
        if (!MyIOPhotonListener.instance.isNetOffLine)
        {
            OnData();

            Show();
        }
    }

    public void OnBtnCloseVisible(bool _flag)
    {
        if (mono.objClose.activeSelf != _flag)
        {
            CommonFunction.SetObjActive(
            mono.objClose,
            _flag
            );
        }
    }

    /// <summary>
    /// 窗口关闭执行方法
    /// </summary>
    public override void OnClose()
    {
        base.OnClose();
    }

    #endregion Base Method

    #region UI Method

    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    /// <param name="go">按钮对象</param>
    private void OnClickClose(GameObject go)
    {
        // While offline, the close button and the background do not close the window.
        if (!MyIOPhotonListener.instance.isNetOffLine)
        {
            OnClose();
        }
    }

    #endregion UI Method

    #region Init Method

    private void Show()
    {
        // 公告信息是异步获取的 需要等待
        if (string.IsNullOrEmpty(_content))
        {
            TimerSystem.Inst.AddTimer(500, WaitForShow);
        }
        else
        {
            WaitForShow();
        }
    }

    private void WaitForShow()
    {
        // WaitForShow runs once per Show. If the response has still not arrived, the label keeps
        // its previous text and the window opens anyway.
        if (!string.IsNullOrEmpty(_content))
        {
            JsonValue _noticeData = JsonUtility.ToObjectFromJS(_content);

            if (!_noticeData.IsNull())
            {
                CommonFunction.SetText(
                    mono.txtNoticeContent,
                    _noticeData.Get("NoticeContent").GetString()
                    );
            }
        }

        base.OnOpen();
    }

    private void OnData()
    {
        _http = new HttpRequest(MyIOPhotonListener.instance.httpUrl + "/NoticeIndex.ashx?NoticeType=1");
        _http.onReadDataComplected = OnReceiveFinish;
        _http.BeginCreateRequest(null, false);
    }

    // 接收数据完成事件
    protected void OnReceiveFinish(byte[] data)
    {
        if (data != null)
        {
            _content = Encoding.UTF8.GetString(
                data
                );
        }
    }

    #endregion Init Method

    #endregion Interface
}
