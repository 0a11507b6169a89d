/// <summary>
/// One row of a player's fight history (MyFightRecords/GetList); keys as MgrFightRecord sends them,
/// FightTime being when the fight was played (seconds, as CommonFunction.GetDateTime takes).
/// </summary>
public class FightRecordInfo
{
	public BattleType FightType;
	public int KillCount;
	public int DeathCount;
	public int AssistCount;
	public int FightScore;
	public int FightRanking;
	public int FightTime;

	public FightRecordInfo(JsonValue _json)
	{
		FightType = (BattleType)_json.Get("FightType").GetInt();
		KillCount = _json.Get("KillCount").GetInt();
		DeathCount = _json.Get("DeathCount").GetInt();
		AssistCount = _json.Get("AssistCount").GetInt();
		FightScore = _json.Get("FightScore").GetInt();
		FightRanking = _json.Get("FightRanking").GetInt();
		FightTime = _json.Get("FightTime").GetInt();
	}
}
