/*
 * Builds one row of a post-battle result from a player's PlayerPrivateData and final rank. It
 * copies identity and battle counts, looks up hero and skill icons in the reference tables, and
 * computes sortNum so rows order by rank first and performance second.
 */
using UnityEngine;


public class BattleResultInfo
{
	public int userId;
	public string roleName;
	public int heroId;
	public string heroIcon;
	public int skill1Id;
	public string skill1Icon;
	public int skill2Id;
	public string skill2Icon;
	public int skill3Id;
	public string skill3Icon;
	public int skillTfId;
	public string skillTfIcon;
	public int battleRank;
	public int battleScore;
	public int battleKillNum;
	public int battleBeKillNum;
	public int battleAssistNum;
	public int battleAchieve;
	public string battleAchieveIcon;
	public PlayerPrivateData _ppData;
	public int sortNum;

	/// <summary>
	/// Requires _data to be non-null, with ScoreArray holding kills, deaths and assists at indices
	/// 0 to 2.
	/// </summary>
	public BattleResultInfo(int _battleRank, PlayerPrivateData _data)
	{
		_ppData = _data;
		roleName = _data.NickName;
		userId = _data.PlayerID;
		heroId = _data.HeroID;

		if (BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(heroId) != null)
		{
			heroIcon = BaseRefDataSingleton<RefHeroList>.Instance.GetRefHeroByHeroId(heroId).heroIcon;
		}
		// Skill fields are filled only when the list has three or more ids. With fewer, every
		// skill id stays 0 and every icon stays null. The skillTf slot is filled only when the
		// list has exactly four ids.
		if (_data.SkillIDList.Count >= 3)
		{
			skill1Id = _data.SkillIDList[0];
			if (BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skill1Id) != null)
			{
				skill1Icon = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skill1Id).skillIcon;
			}
			skill2Id = _data.SkillIDList[1];
			if (BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skill2Id) != null)
			{
				skill2Icon = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skill2Id).skillIcon;
			}
			skill3Id = _data.SkillIDList[2];
			if (BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skill3Id) != null)
			{
				skill3Icon = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skill3Id).skillIcon;
			}
			if (_data.SkillIDList.Count == 4)
			{
				skillTfId = _data.SkillIDList[3];
				if (BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillTfId) != null)
				{
					skillTfIcon = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(skillTfId).skillIcon;
				}
			}
		}

		
		battleRank = _battleRank;
		battleScore = _data.PlayerScore;

		battleKillNum = _data.ScoreArray[0];
		battleBeKillNum = _data.ScoreArray[1];
		battleAssistNum = _data.ScoreArray[2];

		// Any rank outside 1 to 3 adds no base, so sortNum starts from its default of 0.
		switch (_battleRank)
		{
			case 1:
				sortNum = 3000000;
				break;
			case 2:
				sortNum = 2000000;
				break;
			case 3:
				sortNum = 1000000;
				break;
			default:
				break;
		}

		// Example: rank 2 with score 150, 5 kills, 3 assists and 2 deaths gives 2000000 + 150 + 5
		// + 3 - 2 = 2000156. A higher rank stays ahead as long as this sum stays below one
		// million.
		sortNum += battleScore + battleKillNum + battleAssistNum - battleBeKillNum;

		
	}

}
