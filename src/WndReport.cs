/*
 * Report form with a row of toggles and a free-text box, all cleared each time the form opens.
 * Submitting requires at least one toggle on or non-empty text. It then sends the six toggle
 * states and the text as JSON under MyReports/AddItem, shows a thank-you hint and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

public class WndReport : BaseWndSingleton<WndReport, WndReportMono>
{
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.Btn_Back, obj => { OnClose(); });
        CommonFunction.SetButtonClick(mono.Btn_Report, OnReport);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        for (int i = 0; i < mono.Tog_List.Count; i++)
        {
            mono.Tog_List[i].isOn = false;
        }

        mono.Ipt_Other.text = string.Empty;
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    private void OnReport(GameObject Obj)
    {
        bool haveTrue = false;
        // The loop checks every toggle, but the JSON below reads indices 0 to 5 directly, so
        // Tog_List must hold at least six toggles.
        for (int i = 0; i < mono.Tog_List.Count; i++)
        {
            if (mono.Tog_List[i].isOn)
            {
                haveTrue = true;
            }
        }

        // Only a truly empty string blocks sending; text made only of spaces counts as a written
        // report.
        if (!haveTrue && mono.Ipt_Other.text.Equals(string.Empty))
        {
            CommonFunction.ShowHint(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("PleaseWriteYourReports"));
            return;
        }

        JsonValue sendContent = new JsonValue();
        sendContent.Add("Tog1", mono.Tog_List[0].isOn);
        sendContent.Add("Tog2", mono.Tog_List[1].isOn);
        sendContent.Add("Tog3", mono.Tog_List[2].isOn);
        sendContent.Add("Tog4", mono.Tog_List[3].isOn);
        sendContent.Add("Tog5", mono.Tog_List[4].isOn);
        sendContent.Add("Tog6", mono.Tog_List[5].isOn);
        sendContent.Add("Suggest", mono.Ipt_Other.text);
        // The confirmation hint is shown right after sending, without waiting for any server
        // reply.
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyReports, MySubOperationCode.AddItem, sendContent, true);
        CommonFunction.ShowHint(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("WeHadReceiveYourReports"));
        OnClose();
    }
}
