using UnityEngine;


/// <summary>
/// 技能的一些参数设置
/// 主要用于设置技能速度（是否变速）, 处理技能行为
/// </summary>
public class SkillSystemPara
{
    public int skillID = 0;                     //技能ID
    public float stayTime = 0;               //技能存活时间
    public int sideID = -1;                     //所属方ID
    /// <summary>
    /// SkillEvent_Shot sets this to the table value plus ceil(rate × caster max AP). For example,
    /// 50 + ceil(0.3 × 105) = 50 + 32 = 82.
    /// </summary>
    public int damage = 0;                      //技能伤害
    public HitPoolType hitType;                 //技能类型
    public SkillDamageType skillDamageType;     //技能伤害类型
    public float intervalTime = 0;              //技能伤害间隔时间（and技能特效插入）
    public bool needFly = false;                //技能是否需要飞
    /// <summary>
    /// SkillEvent_Shot sets this to a z-only vector built from moveSpeedEveryFrame.
    /// </summary>
    public Vector3 speed = Vector3.zero;        //技能基础方向
    /// <summary>
    /// For bounce skills this is the count from SkillShotMax; otherwise it is 1.
    /// </summary>
    public int hitTimes = 1;                 //技能作用次数
    public PlayerCtrl shotPC = null;
    public bool isReflected = false;
    public Vector3 targetPos = Vector3.zero;    //目标位置
    public Vector3 targetDir = Vector3.zero;    //目标方向
    public int Step = 1;                         //技能步骤   2 持续技能会调用两步 ；3 多步技能调用3步，用于特效展示的判断
    public long instanceID = 0;                //实例ID
    public float damageRate = 1;                // 技能倍率
}
