using System.Collections.Generic;

/// <summary>
/// One player's battle record, kept as JSON in the room under the player id (ToJson and the
/// JsonValue constructor use the same keys). The stats below the JSON part are worked out again
/// from the level table by PlayerCtrl, so they are not stored.
/// </summary>
public class PlayerPrivateData
{
	public int PlayerID;
	public string NickName = string.Empty;
	public bool isRobot;
	public int HeroID;
	public int HeroSkinId;
	public int TeamID;
	public int Ping;
	public int Level = 1;
	public int PlayerExp;
	public int PlayerScore;
	public int Rank;
	/// <summary>Kills, deaths, assists.</summary>
	public List<int> ScoreArray = new List<int> { 0, 0, 0 };
	/// <summary>The three chosen skills, then the hero skill.</summary>
	public List<int> SkillIDList = new List<int>();
	public List<int> passiveSkillIdList = new List<int>();

	public PlayerCtrl playerCtrl;
	public bool isConnected;
	public int heroPassiveSkillID;
	public int wasKilledby_ID;
	public int wasKilledTime;
	public int lastHitPlayerID;
	/// <summary>Damage taken this life, by the id of the player who dealt it.</summary>
	public Dictionary<int, int> DamageList = new Dictionary<int, int>();
	public int playerMaxHealth;
	public int playerMaxAp;
	public long playerMaxExp;
	public float playerScaleRate = 1;
	public float playerSpeedRate = 1;
	public float playerReduceRate;
	public float playerBuffReduceRate;
	public float playerBuffInCrease;
	public float playerCoolCDRate;
	public float playerDoubleRate;
	public float playerVampireRate;
	public float playerBloodRate;
	public float playerExpRate;
	public int playerRegionValue;
	public float player_5011_Rate;
	public float player_5012_Rate;
	public float player_5013_Rate;
	public int player_5014_Value;
	public int player_5015_Value;
	private int continuousKill;

	public PlayerPrivateData()
	{
	}

	public PlayerPrivateData(JsonValue _json)
	{
		PlayerID = _json.Get("PlayerID").GetInt();
		NickName = _json.Get("NickName").GetString();
		isRobot = _json.Get("isRobot").GetBoolean();
		HeroID = _json.Get("HeroID").GetInt();
		HeroSkinId = _json.Get("HeroSkinId").GetInt();
		TeamID = _json.Get("TeamID").GetInt();
		Ping = _json.Get("Ping").GetInt();
		Level = _json.Get("Level").GetInt();
		PlayerExp = _json.Get("PlayerExp").GetInt();
		PlayerScore = _json.Get("PlayerScore").GetInt();
		Rank = _json.Get("Rank").GetInt();
		ReadList(_json.Get("ScoreArray"), ScoreArray);
		ReadList(_json.Get("SkillIDList"), SkillIDList);
		ReadList(_json.Get("passiveSkillIdList"), passiveSkillIdList);
	}

	private static void ReadList(JsonValue _json, List<int> _list)
	{
		for (int i = 0; i < _json.GetLength(); i++)
		{
			if (i < _list.Count)
			{
				_list[i] = _json.Get(i).GetInt();
			}
			else
			{
				_list.Add(_json.Get(i).GetInt());
			}
		}
	}

	public JsonValue ToJson()
	{
		JsonValue _json = new JsonValue();
		_json.Add("PlayerID", PlayerID);
		_json.Add("NickName", NickName);
		_json.Add("isRobot", isRobot);
		_json.Add("HeroID", HeroID);
		_json.Add("HeroSkinId", HeroSkinId);
		_json.Add("TeamID", TeamID);
		_json.Add("Ping", Ping);
		_json.Add("Level", Level);
		_json.Add("PlayerExp", PlayerExp);
		_json.Add("PlayerScore", PlayerScore);
		_json.Add("Rank", Rank);
		_json.Add("ScoreArray", ScoreArray);
		_json.Add("SkillIDList", SkillIDList);
		_json.Add("passiveSkillIdList", passiveSkillIdList);
		return _json;
	}

	/// <summary>
	/// A new life: the kill streak, the damage taken and the last attackers start again.
	/// </summary>
	public void OnReborn()
	{
		continuousKill = 0;
		DamageList.Clear();
		wasKilledby_ID = 0;
		lastHitPlayerID = 0;
	}

	/// <summary>
	/// Counts one more kill of this life and returns the streak (1 for the first kill).
	/// </summary>
	public int AddContinuousKill()
	{
		return ++continuousKill;
	}
}
