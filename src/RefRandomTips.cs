/*
 * Loads loading-screen tips, splits them by ShowType and cycles them on the wait window without
 * repeats. LoadSuccess copies each tip into the guide, team or robot list. A public Show method
 * then clears the shared history in tempList and starts a loop that shows one tip and schedules
 * itself again through TimerSystem. _curTimer holds the latest scheduled step so that
 * EnterRoomGameRemoveTimer can stop the loop.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using IO.Operations;

public class RefRandomTipsList : BaseRefDataSingleton<RefRandomTipsList>
{

    private RefRandomTips tempRef;
    /// <summary>
    /// Latest timer scheduled by either show loop; it is replaced on every step and used only to
    /// cancel that step.
    /// </summary>
    TimerSystem.Timer _curTimer;
    //保存列表数据
    public List<RefRandomTips> refList = new List<RefRandomTips>();
    /// <summary>
    /// Subsets of refList filled by LoadSuccess. They are appended to, not rebuilt, and InitLogout
    /// clears them together with refList.
    /// </summary>
    public List<RefRandomTips> refGuidList = new List<RefRandomTips>();
    public List<RefRandomTips> refTeamList = new List<RefRandomTips>();
    public List<RefRandomTips> refRobotList = new List<RefRandomTips>();
    //保存随机过的提示
    private Dictionary<int, RefRandomTips> tempList = new Dictionary<int, RefRandomTips>();

    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        refGuidList.Clear();
        refTeamList.Clear();
        refRobotList.Clear();
        tempList.Clear();
        tempRef = null;
    }

    /// <summary>
    /// 读取资源的路径
    /// </summary>
    protected override string AssetPath
    {
        get
        {
            return "RefRandomTipsList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefRandomTips[] _data = JsonConvert.DeserializeObject<RefRandomTips[]>(dt);
        refList.AddRange(_data);

    }
    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        tempRef = new RefRandomTips();
        refList.Add(tempRef);
        tempRef.id = _id;
    }

    /// <summary>
    /// 添加value属性 , 并设置相应的值
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="_value"></param>
    protected override void AddValue(string _name, JsonValue _value)
    {
        switch (_name)
        {
            case "Id": tempRef.id = _value.GetInt(); break;
            case "Tips": tempRef.Tips = _value.GetString(); break;
            case "ShowType": tempRef.ShowType = (RandomTipsShowType)System.Enum.Parse(typeof(RandomTipsShowType), _value.GetString(), true); break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
        base.LoadSuccess();

        // Tips whose ShowType is none of these three stay only in refList.
        for (int i = 0; i < refList.Count; i++)
        {
            switch (refList[i].ShowType)
            {
                case RandomTipsShowType.Guid: refGuidList.Add(refList[i]); break;
                case RandomTipsShowType.Team: refTeamList.Add(refList[i]); break;
                case RandomTipsShowType.Robot: refRobotList.Add(refList[i]); break;
            }
        }
    }


    /// <summary>
    /// 显示等待界面的随机提示-小白
    /// </summary>
    public void ShowGuidRandomTips()
    {
        // Resets the history, because tempList keys are indices into whichever list is being
        // shown, and indices left from another list would block the wrong tips.
        tempList.Clear();
        ShowGuideRandomTips(refGuidList);
    }
    /// <summary>
    /// 显示等待界面的随机提示-组队
    /// </summary>
    public void ShowTeamRandomTips()
    {
        tempList.Clear();
        ShowRandomTips(refTeamList);
    }
    /// <summary>
    /// 显示等待界面的随机提示-机器人
    /// </summary>
    public void ShowRobotRandomTips()
    {
        tempList.Clear();
        ShowRandomTips(refRobotList);
    }

    public void EnterRoomGameRemoveTimer()
    {
        if(_curTimer != null) TimerSystem.Inst.Remove(_curTimer);
    }

    private void ShowRandomTips(List<RefRandomTips> list)
    {
        bool _one = false;
        int index = 0;
        // Once every index has been shown, the history is cleared and a new round begins. Example
        // with 3 tips: after indices 0, 2 and 1, Count 3 >= 3 resets it.
        if (tempList.Count >= list.Count)
        {
            tempList.Clear();
        }
        // Draws until it hits an unshown index; the reset above guarantees one exists when the
        // list is non-empty. An empty list draws 0, and list[0] throws.
        while (!_one)
        {
            index = UnityEngine.Random.Range(0, list.Count);
            if (!tempList.ContainsKey(index))
            {
                _one = true;
                tempList.Add(index, list[index]);
                break;
            }
        }
        BaseWndSingleton<WndWait,WndWaitMono>.Instance.SetTextValue(tempList[index].Tips);
        // Schedules the next step with the same list after 2000 timer units, so the loop keeps
        // running until EnterRoomGameRemoveTimer removes _curTimer.
        _curTimer = TimerSystem.Inst.AddTimer(2000, ()=>ShowRandomTips(list));
    }

    /// <summary>
    /// Same rotation as ShowRandomTips, but it writes through SetGuideTextValue and reschedules
    /// itself instead.
    /// </summary>
    private void ShowGuideRandomTips(List<RefRandomTips> list)
    {
        bool _one = false;
        int index = 0;
        if (tempList.Count >= list.Count)
        {
            tempList.Clear();
        }
        while (!_one)
        {
            index = UnityEngine.Random.Range(0, list.Count);
            if (!tempList.ContainsKey(index))
            {
                _one = true;
                tempList.Add(index, list[index]);
                break;
            }
        }
        BaseWndSingleton<WndWait, WndWaitMono>.Instance.SetGuideTextValue(tempList[index].Tips);
        _curTimer = TimerSystem.Inst.AddTimer(2000, () => ShowGuideRandomTips(list));
    }

}

/// <summary>
/// One tip; its ShowType decides which list LoadSuccess puts it in.
/// </summary>
public class RefRandomTips
{
    public int id;
    public string Tips;
    public RandomTipsShowType ShowType;
}
