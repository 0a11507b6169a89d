using UnityEngine;

/// <summary>
/// 一个技能的升级数据包
/// </summary>
public class SkillLevelUpInfo
{

}
