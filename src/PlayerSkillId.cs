/// <summary>
/// Level-up passive skill ids (the number is the id).
/// </summary>
public enum PlayerSkillId
{
	Player_5001_ID = 5001,
	Player_5002_ID = 5002,
	Player_5003_ID = 5003,
	Player_5004_ID = 5004,
	Player_5005_ID = 5005,
	Player_5006_ID = 5006,
	Player_5007_ID = 5007,
	Player_5008_ID = 5008,
	Player_5009_ID = 5009,
	Player_5010_ID = 5010,
	Player_5011_ID = 5011,
	Player_5012_ID = 5012,
	Player_5013_ID = 5013,
	Player_5014_ID = 5014,
	Player_5015_ID = 5015,
}
