/*
 * Extension methods on the Photon Room that read and write room custom properties under fixed
 * string keys. Each setter sends a one-entry Hashtable to SetCustomProperties, so only that key
 * changes. Each getter casts the stored value directly to the expected type with no check, so a
 * property stored with a different type throws InvalidCastException. Value types such as int must
 * be stored as that exact boxed type.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;

public static class RoomDataExtensions
{
    //团队的队伍数量
    public const short TeamCount = 3;

    public const string RoomMap = "RoomMap";
    public const string RoomRobotNum = "RoomRobotNum";  //机器人数量
    public const string RoomLavaPlan = "RoomLavaPlan";  //岩浆方案
    public const string StartCountDown = "StartCountDown";  //开始游戏倒计时
    public const string DeadCount = "DeadCount";    //死亡字典
    public const string CurAreaIndex = "CurAreaIndex"; //当前服务器区域
    public const string RoomStartTime = "RoomStartTime";  //房间进入时间
    public const string RoomMasterStep = "RoomMasterStep";  //房间主机步骤
    public const string TeamID_Dic = "TeamID_Dic";  //队伍ID对应的位置
    public const string TeamPosID_Dic = "TeamPosID_Dic";  //位置ID对应的队伍
    /// <summary>
    /// These keys are also built at runtime as "CaptureFlagTime_Dic_" + teamid, so team 2 maps to
    /// CaptureFlagTime_Dic_2.
    /// </summary>
    public const string CaptureFlagTime_Dic_1 = "CaptureFlagTime_Dic_1"; //争夺旗帜时间1
    public const string CaptureFlagTime_Dic_2 = "CaptureFlagTime_Dic_2"; //争夺旗帜时间2
    public const string CaptureFlagTime_Dic_3 = "CaptureFlagTime_Dic_3"; //争夺旗帜时间3
    public const string CaptureFlagBelongTo_Dic = "CaptureFlagBelongTo_Dic"; //争夺旗帜属于
    public const string TeamPassive_Dic = "TeamPassive_Dic"; //队伍被动
    public const string TeamFlagTimesCount_Dic = "TeamFlagTimesCount_Dic"; //团队旗帜次数统计

    public const string RoomDisconnectArrayStr = "RoomDisconnectArrayStr"; //断线重生的集合字符

    #region 队伍相关
    /// <summary>
    /// 团队ID对应的位置ID
    /// </summary>
    public static Dictionary<int, int> GetTeamID_Dic(this Room room)
    {
        // The stored value must be a Dictionary<int, int>. A dictionary with other key or value
        // types fails the cast.
        return (Dictionary<int, int>)room.CustomProperties[TeamID_Dic];
    }

    /// <summary>
    /// 团队对应的位置
    /// </summary>
    public static Dictionary<int, int> GetTeamPosID_Dic(this Room room)
    {
        return (Dictionary<int, int>)room.CustomProperties[TeamPosID_Dic];
    }
    /// <summary>
    /// 某支队伍争夺旗帜时间
    /// </summary>
    public static Dictionary<int, int> GetCaptureFlagTime_Dic(this Room room, int teamid)
    {
        // The key is built by concatenation, so it must match the text used in SetCaptureFlagTime.
        // A teamid of 4 would give CaptureFlagTime_Dic_4, which no constant names.
        return (Dictionary<int, int>)room.CustomProperties["CaptureFlagTime_Dic_" + teamid];
    }
    /// <summary>
    /// 争夺旗帜属于某支队伍
    /// </summary>
    public static Dictionary<int, int> GetCaptureFlagBelongTo_Dic(this Room room)
    {
        return (Dictionary<int, int>)room.CustomProperties[CaptureFlagBelongTo_Dic];
    }
    /// <summary>
    /// 团队旗帜次数统计
    /// </summary>
    public static Dictionary<int, int> GetTeamFlagTimesCount_Dic(this Room room)
    {
        return (Dictionary<int, int>)room.CustomProperties[TeamFlagTimesCount_Dic];
    }

    /// <summary>
    /// 团队被动加成
    /// </summary>
    public static Dictionary<int, string> GetTeamPassive_Dic(this Room room)
    {
        return (Dictionary<int, string>)room.CustomProperties[TeamPassive_Dic];
    }
    #endregion


    #region 机器人数量

    public static int GetRoomRobotNum(this Room room)
    {
        // This is an unboxing cast, so a value stored as long or short throws even when it holds
        // the same number.
        return (int)room.CustomProperties[RoomRobotNum];
    }

    public static void SetRoomRobotNum(this Room room, int robotNum)
    {
        // Only RoomRobotNum is sent, and other room properties stay as they are.
        room.SetCustomProperties(new Hashtable { { RoomRobotNum, robotNum } });
    }
    #endregion
    #region 岩浆方案

    public static int GetRoomLavaPlan(this Room room)
    {
        // Reads the plan index written by SetRoomLavaPlan.
        return (int)room.CustomProperties[RoomLavaPlan];
    }

    public static void SetRoomLavaPlan(this Room room, int planIndex)
    {
        room.SetCustomProperties(new Hashtable { { RoomLavaPlan, planIndex } });
    }

    #endregion

    #region 服务器地区

    public static int GetCurAreaIndex(this Room room)
    {
        return (int)room.CustomProperties[CurAreaIndex];
    }

    public static void SetCurAreaIndex(this Room room, int index)
    {
        room.SetCustomProperties(new Hashtable { { CurAreaIndex, index } });
    }

    #endregion 

    #region 开始游戏倒计时

    public static void SetStartCountDown(this Room room, int second)
    {
        room.SetCustomProperties(new Hashtable { { StartCountDown, second } });
    }

    public static int GetStartCountDown(this Room room)
    {
        // Read back as an int, so SetStartCountDown must be the writer of this key.
        return (int)room.CustomProperties[StartCountDown];
    }

    #endregion


    #region 死亡数量

    public static void SetModeDeadCount(this Room room, Dictionary<int, int> deadIdList)
    {
        // The whole dictionary is stored under the single DeadCount key.
        room.SetCustomProperties(new Hashtable { { DeadCount, deadIdList } });
    }

    public static Dictionary<int, int> GetModeDeadCount(this Room room)
    {
        return (Dictionary<int, int>)room.CustomProperties[DeadCount];
    }

    #endregion

    #region 地图名字

    public static string GetRoomMapName(this Room room)
    {
        // The map name is stored as a plain string under RoomMap.
        return (string)room.CustomProperties[RoomMap];
    }

    public static void SetRoomMapName(this Room room, string mapName)
    {
        room.SetCustomProperties(new Hashtable { { RoomMap, mapName } });
    }

    #endregion


    #region 断线重生
    public static string GetRoomDisconnectArrayStr(this Room room)
    {
        // The disconnect data is kept as one string, and building and parsing it is left to the
        // caller.
        return (string)room.CustomProperties[RoomDisconnectArrayStr];
    }

    public static void SetRoomDisconnectArrayStr(this Room room, string array)
    {
        room.SetCustomProperties(new Hashtable { { RoomDisconnectArrayStr, array } });
    }
    #endregion

    #region 开始计时

    public static string GetRoomStartTime(this Room room)
    {
        // The start time is stored as a string, so any arithmetic on it needs the caller to parse
        // it first.
        return (string)room.CustomProperties[RoomStartTime];
    }

    public static void SetRoomStartTime(this Room room, string _startTime)
    {
        room.SetCustomProperties(new Hashtable { { RoomStartTime, _startTime } });
    }

    #endregion

    #region 主机执行步骤

    public static int GetRoomMasterStep(this Room room)
    {
        // The step is an int that SetRoomMasterStep writes.
        return (int)room.CustomProperties[RoomMasterStep];
    }

    public static void SetRoomMasterStep(this Room room, int step)
    {
        room.SetCustomProperties(new Hashtable { { RoomMasterStep, step } });
    }
    #endregion


    #region 扩展    
    public static string GetJson(this Room room, int v_id)
    {
        // The key is the decimal text of the id, so v_id 7 reads key "7". Numeric keys cannot
        // collide with the named keys above.
        return (string)room.CustomProperties[v_id.ToString()];
    }
    public static void SetJson(this Room room, int v_id, string str)
    {
        room.SetCustomProperties(new Hashtable { { v_id.ToString(), str } });
    }

    public static void SetCaptureFlagTime(this Room room, int teamid, Dictionary<int, int> dic)
    {
        // Writes the same key that GetCaptureFlagTime_Dic reads for this teamid.
        room.SetCustomProperties(new Hashtable { { "CaptureFlagTime_Dic_" + teamid, dic } });
    }
    public static void SetCaptureFlagBelongTo(this Room room, Dictionary<int, int> dic)
    {
        room.SetCustomProperties(new Hashtable { { CaptureFlagBelongTo_Dic, dic } });
    }
    /// <summary>
    /// 设置某支队伍被动加成
    /// </summary>
    public static void SetTeamPassiveDic(this Room room, Dictionary<int, string> dic)
    {
        // The value is a Dictionary<int, string>, which is the type GetTeamPassive_Dic casts to.
        room.SetCustomProperties(new Hashtable { { TeamPassive_Dic, dic } });
    }
    /// <summary>
    /// 设置团队旗帜次数
    /// </summary>
    public static void SetTeamFlagTimesCount_Dic(this Room room, Dictionary<int, int> dic)
    {
        // The counts are stored as a Dictionary<int, int> under TeamFlagTimesCount_Dic, matching
        // GetTeamFlagTimesCount_Dic.
        room.SetCustomProperties(new Hashtable { { TeamFlagTimesCount_Dic, dic } });
    }   
    #endregion
}
