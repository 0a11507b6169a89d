/*
 * Holds one room member's data, parsed once from a JsonValue in the constructor: user id, name,
 * team and robot flag, plus hero, hero skin and three skill ids. Robots skip the hero and skill
 * keys and get zero for each. The properties are plain read/write accessors over the fields.
 */
using UnityEngine;

public class GameRoomItemClass
{
    private int _userId;
    private string _roleName;
    private int _teamId;
    /// <summary>
    /// Integer flag where only the value 1 marks a robot.
    /// </summary>
    private int _isRobot;
    private int _heroId;
    //皮肤ID
    private int _heroSkinId;
    private int _skillId1;
    private int _skillId2;
    private int _skillId3;

    public GameRoomItemClass(JsonValue _value)
    {
        _userId = _value.Get("UserId").GetInt();
        _roleName = _value.Get("UserName").GetString();
        _isRobot = _value.Get("IsRobot").GetInt();
        _teamId = _value.Get("TeamId").GetInt();
        // Any value other than 1 takes the non-robot path, so the hero and Skill1Id to Skill3Id
        // keys must be present in that case.
        if (_isRobot == 1)
        {
            _heroId = 0;
            _heroSkinId = 0;
            _skillId1 = 0;
            _skillId2 = 0;
            _skillId3 = 0;
        }
        else
        {
            _heroId = _value.Get("HeroId").GetInt();
            // A null or empty HeroSkinId falls back to the hero id. For example, HeroId 12 with
            // HeroSkinId "" gives HeroSkinId 12.
            if (_value.Get("HeroSkinId").IsNull() || _value.Get("HeroSkinId").GetString() == string.Empty)
            {
                _heroSkinId = _heroId;  // 本地房间匹配模式，会员没有皮肤时候，会报错。
            }
            else
            {
                _heroSkinId = _value.Get("HeroSkinId").GetInt();
            }
            _skillId1 = _value.Get("Skill1Id").GetInt();
            _skillId2 = _value.Get("Skill2Id").GetInt();
            _skillId3 = _value.Get("Skill3Id").GetInt();
        }
    }

    /// <summary>
    /// 用户id
    /// </summary>
    public int UserId
    {
        get { return _userId; }
        set { _userId = value; }
    }
    /// <summary>
    /// 角色名字
    /// </summary>
    public string RoleName
    {
        get { return _roleName; }
        set { _roleName = value; }
    }
   /// <summary>
   ///队伍Id
   /// </summary>
    public int TeamId
    {
        get { return _teamId; }
        set { _teamId = value; }
    }

    public int IsRobot
    {
        get { return _isRobot; }
        set { _isRobot = value; }
    }

    public int HeroId
    {
        get { return _heroId; }
        set { _heroId = value; }
    }

    public int HeroSkinId
    {
        get { return _heroSkinId; }
        set { _heroSkinId = value; }
    }

    public int SkillId1
    {
        get { return _skillId1; }
        set { _skillId1 = value; }
    }

    public int SkillId2
    {
        get { return _skillId2; }
        set { _skillId2 = value; }
    }

    public int SkillId3
    {
        get { return _skillId3; }
        set { _skillId3 = value; }
    }
}
