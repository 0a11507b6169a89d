/*
 * Asks the server, through MyRobotOp, to add a robot with a random hero and three random active
 * skills to a team, or to remove one by id.
 */
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;
public class MgrRobot : BaseMgrSingleton<MgrRobot>
{
    public void Init()
    {
    }

    public void ReqAddRobotToTeam(int _teamId)
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("TeamId" , _teamId);

        // Expects at least three skills back. A shorter list makes the indexing below throw
        // ArgumentOutOfRangeException.
        List<RefSkill> list = BaseRefDataSingleton<RefSkillList>.Instance.GetRandomSkill(MySkillType.ACTIVE, 3);
        RefHero refHero = BaseRefDataSingleton<RefHeroList>.Instance.GetRandomHero();

        jsonValue.Add("HeroId", refHero.heroId);
        jsonValue.Add("SkillOneId", list[0].skillId);
        jsonValue.Add("SkillTwoId", list[1].skillId);
        jsonValue.Add("SkillThreeId", list[2].skillId);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRobotOp, MySubOperationCode.AddItem, jsonValue);

    }

    public void ReqDelRobotToTeam(int _id)
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("Id", _id);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRobotOp, MySubOperationCode.DeleteItem, jsonValue);
    }


}
