using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using IO.Operations;

/// <summary>
/// 音乐表
/// </summary>
public class RefMusicList : BaseRefDataSingleton<RefMusicList>
{

    //在加载的时候依次读取的时候字段的值
    private RefMusic tempRef;

    //保存列表数据
    public List<RefMusic> refList = new List<RefMusic>();

    /// <summary>
    /// 注销时清空列表
    /// </summary>
    public void InitLogout()
    {
        refList.Clear();
        tempRef = null;
    }

    /// <summary>
    /// 读取资源的路径
    /// </summary>
    protected override string AssetPath
    {
        get
        {
            return "refMusicList";
        }
    }

    /// <summary>
    /// Add method
    /// </summary>
    /// <param name="dt"></param>
    protected override void Add(string dt)
    {
        RefMusic[] _data = JsonConvert.DeserializeObject<RefMusic[]>(dt);
        refList.AddRange(_data);
    }

    /// <summary>
    /// 添加key属性，初始化对象
    /// </summary>
    /// <param name="_id"></param>
    protected override void AddKey(int _id)
    {
        // No id is stored. Rows are told apart by musicId.
        tempRef = new RefMusic();
        refList.Add(tempRef);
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
            case "MusicId": tempRef.musicId = _value.GetInt(); break;
            case "MusicName": tempRef.musicName = _value.GetString(); break;
        }
    }

    /// <summary>
    /// 加载资源之后处理
    /// </summary>
    protected override void LoadSuccess()
    {
        // The music manager is attached and initialised only after this table loads, so it can
        // read refList from the start.
        base.LoadSuccess();
        // MgrMusic is added as a component on the main manager's game object, not created as a
        // plain object.
        BaseMgrSingleton<MgrInputController>.Instance.mgrMain.gameObject.AddComponent<MgrMusic>();
        MgrMusic.Instance.init();
    }
}

public class RefMusic
{
    /// <summary>
    /// music ID（逻辑用ID）
    /// </summary>
    public int musicId;
    /// <summary>
    /// music 名字
    /// </summary>
    public string musicName;
}
