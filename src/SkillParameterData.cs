/*
 * Carries one skill cast's parameters as JSON between client and server, and into skill events
 * such as SkillEvent_Shot. The JsonValue constructor reads each scalar under the same key ToJson
 * writes, and it rebuilds bornV3, skillAngle and targetPos from three-element float lists.
 * effectStay_Tran is not part of the JSON in either direction.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能通用赋值的数据结构
/// 包括服务端和客户端调用时都会用到这个赋值
/// 问题：每个技能都有更新该变量会比较帖身，臃肿
/// </summary>
public class SkillParameterData
{

    public int skillID = 0;
    /// <summary>
    /// SkillEvent_Shot copies this into SkillSystemPara.instanceID.
    /// </summary>
    public long instanceID = 0;                //实例ID

    public float stayTime = 0;               //技能存活时间，多数几乎没用，如果有技能自己要重写这个值
    public bool isReflect = false;             //是否反射
    public int playerID = 0;                   // 自身ID
    public int targetPlayerID = -1;                 //目标ID
    public int distance = 0;                        //距离
    public float radius = 0;                        //半径
    public int width = 0;                        //宽度

    // 0 代表内部检测所有, 1 代表只用外部检测内部, 2 代表外部
    public int center = 0;
    //分步参数用于区分持续2步于3步
    public int step = 0;

    /// <summary>
    /// Not serialized, so it stays null on objects built from JSON.
    /// </summary>
    public Transform effectStay_Tran;
    public Vector3 bornV3 = Vector3.zero;               //生成位置
    public Vector3 skillAngle = Vector3.zero;           //技能角度
    public Vector3 targetPos = Vector3.zero;            //目标位置
    public float adjustScale = 1f;                       //调整生成特效大小
    public float damageRate = 1f;                       //倍率
    /// <summary>
    /// SkillEvent_Shot uses this as the z part of the shot's speed vector.
    /// </summary>
    public float moveSpeedEveryFrame = 0.2f; //聚焦法球飞行速度

    /// <summary>
    /// Keeps the field defaults, for example adjustScale 1, damageRate 1 and targetPlayerID -1.
    /// </summary>
    public SkillParameterData()
    {

    }

    /// <summary>
    /// Every scalar key is read without a check, so the scalar defaults above only matter for the
    /// parameterless constructor; what a missing key yields depends on JsonValue.
    /// </summary>
    public SkillParameterData(JsonValue _json)
    {
        skillID = _json.Get("skillID").GetInt();
        instanceID = _json.Get("instanceID").GetLong();
        stayTime = _json.Get("stayTime").GetFloat();
        isReflect = _json.Get("isReflect").GetBoolean();
        playerID = _json.Get("playerID").GetInt();
        targetPlayerID = _json.Get("targetPlayerID").GetInt();
        distance = _json.Get("distance").GetInt();
        radius = _json.Get("radius").GetFloat();
        width = _json.Get("width").GetInt();
        center = _json.Get("center").GetInt();
        step = _json.Get("step").GetInt();
        adjustScale = _json.Get("adjustScale").GetFloat();
        damageRate = _json.Get("damageRate").GetFloat();
        moveSpeedEveryFrame = _json.Get("moveSpeedEveryFrame").GetFloat();
        List<float> tempList = new List<float>();
        JsonUtility.CopyJsonToFloatList(_json.Get("bornV3List"), ref tempList);
        // A list whose length is not exactly three, for example two values, is ignored, and the
        // vector stays at its zero default; the same rule holds for the angle and target lists.
        if (tempList.Count == 3)
        {
            bornV3 = new Vector3(tempList[0], tempList[1], tempList[2]);
        }
        List<float> tempSkillAngleList = new List<float>();
        JsonUtility.CopyJsonToFloatList(_json.Get("skillAngleList"), ref tempSkillAngleList);
        if (tempSkillAngleList.Count == 3)
        {
            this.skillAngle = new Vector3(tempSkillAngleList[0], tempSkillAngleList[1], tempSkillAngleList[2]);  
        }
        List<float> tempTargetPoslist = new List<float>();
        JsonUtility.CopyJsonToFloatList(_json.Get("targetPosList"), ref tempTargetPoslist);
        if (tempTargetPoslist.Count == 3)
        {
            this.targetPos = new Vector3(tempTargetPoslist[0], tempTargetPoslist[1], tempTargetPoslist[2]);
        }
    }

    /// <summary>
    /// Writes the same keys the JSON constructor reads, so a round trip keeps every field except
    /// effectStay_Tran.
    /// </summary>
    public JsonValue ToJson()
    {
        JsonValue _json = new JsonValue();

        _json.Add("skillID", skillID);
        _json.Add("instanceID", instanceID);
        _json.Add("stayTime", stayTime);
        _json.Add("isReflect", isReflect);
        _json.Add("playerID", playerID);
        _json.Add("targetPlayerID", targetPlayerID);
        _json.Add("distance", distance);
        _json.Add("radius", radius);
        _json.Add("width", width);
        _json.Add("center", center);
        _json.Add("step", step);
        _json.Add("adjustScale", adjustScale);
        _json.Add("damageRate", damageRate);
        _json.Add("moveSpeedEveryFrame", moveSpeedEveryFrame);
        // Each vector is written as an x, y, z list of three numbers, the shape the constructor
        // needs to restore it.
        JsonValue bornV3Json = new JsonValue(new List<object>());
        bornV3Json.Add(bornV3.x);
        bornV3Json.Add(bornV3.y);
        bornV3Json.Add(bornV3.z);
        if (bornV3Json.GetLength() > 0)
        {
            _json.Add("bornV3List", bornV3Json);
        }
        else
        {
            _json.Add("bornV3List", string.Empty);
        }

        JsonValue skillAngleListJson = new JsonValue(new List<object>());
        skillAngleListJson.Add(skillAngle.x);
        skillAngleListJson.Add(skillAngle.y);
        skillAngleListJson.Add(skillAngle.z);
        if (skillAngleListJson.GetLength() > 0)
        {
            _json.Add("skillAngleList", skillAngleListJson);
        }
        else
        {
            _json.Add("skillAngleList", string.Empty);
        }

        JsonValue targetPosListJson = new JsonValue(new List<object>());
        targetPosListJson.Add(targetPos.x);
        targetPosListJson.Add(targetPos.y);
        targetPosListJson.Add(targetPos.z);
        if (targetPosListJson.GetLength() > 0)
        {
            _json.Add("targetPosList", targetPosListJson);
        }
        else
        {
            _json.Add("targetPosList", string.Empty);
        }
        return _json;
    }
}
