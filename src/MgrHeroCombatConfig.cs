/*
 * Caches the player's combat loadout (hero, skin and three skill slots) and keeps it in step with
 * the server. The update methods send a JsonValue holding the whole loadout under the
 * MyHeroCombatConfig operation. GetCombatComfig asks for the current loadout, and GetConfig, given
 * the reply, turns each id into HeroInfo and SkillInfo objects, then runs the stored callback. The
 * update methods read curHero and the skill slots, so GetConfig or SetCombatConfig must have
 * filled them first.
 */
using IO.Operations;
using System;
using UnityEngine;


public class MgrHeroCombatConfig : BaseMgrSingleton<MgrHeroCombatConfig>
{
	public HeroInfo curHero;
	public SkillInfo curSkill1;
	public SkillInfo curSkill2;
	public SkillInfo curSkill3;
	System.Action callBack;
	public int curHeroSkinId;
	//断线重连
	public void InitLogout()
	{
		// Resets every field to its default, including any pending callback.
		curHero = null;
		curSkill1 = null;
		curSkill2 = null;
		curSkill3 = null;
		callBack = null;
		curHeroSkinId = 0;
	}

	

	/// <summary>
	/// Changes only the local cache; nothing is sent.
	/// </summary>
	public void SetCombatConfig(HeroInfo _curHero, int _heroSkinId, SkillInfo _curSkill1, SkillInfo _curSkill2, SkillInfo _curSkill3)
	{
		curHero = _curHero;
		curHeroSkinId = _heroSkinId;
		curSkill1 = _curSkill1;
		curSkill2 = _curSkill2;
		curSkill3 = _curSkill3;
	}

	/// <summary>
	/// Sends fixed ids instead of the cached loadout, and neither reads nor changes the cached
	/// fields.
	/// </summary>
	public void UpdateCombatConfig()
	{
		JsonValue _request = new JsonValue();
		_request.Add("HeroId", 1);
		_request.Add("HeroSkinId", 1);
		_request.Add("SkillOneId", 1101);
		_request.Add("SkillTwoId", 1102);
		_request.Add("SkillThreeId", 2101);
		BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeroCombatConfig, MySubOperationCode.UpdateItem, _request, true);
	}

	/// <summary>
	/// Changes hero and skin while resending the three cached skill ids, so every curSkill slot
	/// must be non-null.
	/// </summary>
	public void UpdateCombatHeroId(int _heroId, int _heroSkinId)
	{
		JsonValue _request = new JsonValue();
		_request.Add("HeroId", _heroId);
		_request.Add("HeroSkinId", _heroSkinId);
		_request.Add("SkillOneId", curSkill1.skillId);
		_request.Add("SkillTwoId", curSkill2.skillId);
		_request.Add("SkillThreeId", curSkill3.skillId);
		BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeroCombatConfig, MySubOperationCode.UpdateItem, _request, true);
	}

	public void UpdateCombatSkill1(int _skillId)
	{
		// A skill found neither among owned skills nor in the random pool is rejected. A hint is
		// shown, the skill list window is reset to this slot's current skill, and no request is
		// sent.
		if (BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_skillId) == null && BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(_skillId) == null)
		{
			CommonFunction.ShowHint("skillHadChange");
			BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetInfo(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill1, 1);
			return;
		}
		JsonValue _request = new JsonValue();
		_request.Add("HeroId", curHero.heroId);
		// The skin sent is curHero.heroSkinId, not the curHeroSkinId field.
		_request.Add("HeroSkinId", curHero.heroSkinId);
		_request.Add("SkillOneId", _skillId);
		// If the new skill already sits in another slot, that slot takes this slot's old skill, so
		// the new skill is not sent twice. Example: with slots A, B, C, UpdateCombatSkill1(B) sets
		// curSkill2 to A and sends B, A, C. curSkill1 itself stays A here.
		if (curSkill2.skillId == _skillId)
		{
			curSkill2 = curSkill1;
		}
		if (curSkill3.skillId == _skillId)
		{
			curSkill3 = curSkill1;
		}
		_request.Add("SkillTwoId", curSkill2.skillId);
		_request.Add("SkillThreeId", curSkill3.skillId);
		BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeroCombatConfig, MySubOperationCode.UpdateItem, _request, true);
	}

	public void UpdateCombatSkill2(int _skillId)
	{
		if (BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_skillId) == null && BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(_skillId) == null)
		{
			CommonFunction.ShowHint("skillHadChange");
			BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetInfo(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill2, 2);
			return;
		}
		JsonValue _request = new JsonValue();
		_request.Add("HeroId", curHero.heroId);
		_request.Add("HeroSkinId", curHero.heroSkinId);
		_request.Add("SkillTwoId", _skillId);
		// Same swap as in UpdateCombatSkill1, with slot 2 giving up its old skill.
		if (curSkill1.skillId == _skillId)
		{
			curSkill1 = curSkill2;
		}
		if (curSkill3.skillId == _skillId)
		{
			curSkill3 = curSkill2;
		}
		_request.Add("SkillOneId", curSkill1.skillId);
		_request.Add("SkillThreeId", curSkill3.skillId);
		BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeroCombatConfig, MySubOperationCode.UpdateItem, _request, true);
	}

	public void UpdateCombatSkill3(int _skillId)
	{
		if (BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_skillId) == null && BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(_skillId) == null)
		{
			CommonFunction.ShowHint("skillHadChange");
			BaseWndSingleton<WndSkillList, WndSkillListMono>.Instance.SetInfo(BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curSkill3, 3);
			return;
		}
		JsonValue _request = new JsonValue();
	
		_request.Add("HeroId", curHero.heroId);
		_request.Add("HeroSkinId", curHero.heroSkinId);
		_request.Add("SkillThreeId", _skillId);
		// Same swap, with slot 3 giving up its old skill.
		if(curSkill1.skillId == _skillId)
		{
			curSkill1 = curSkill3;
		}
		if(curSkill2.skillId == _skillId)
		{
			curSkill2 = curSkill3;
		}
		_request.Add("SkillOneId", curSkill1.skillId);
		_request.Add("SkillTwoId", curSkill2.skillId);
		BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeroCombatConfig, MySubOperationCode.UpdateItem, _request, true);
	}

	/// <summary>
	/// The callback is kept for GetConfig and stays set after it runs, until it is replaced or
	/// InitLogout clears it.
	/// </summary>
	public void GetCombatComfig(System.Action _callback = null)
	{
		callBack = _callback;
		JsonValue _request = new JsonValue();
		BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeroCombatConfig, MySubOperationCode.GetList, _request, true);
	}

	/// <summary>
	/// Reads the first element of the reply. Each id is looked up first among owned heroes or
	/// skills, then in the random pool, and if both fail a new object is built for the logged-in
	/// user. The hero and all three slots are therefore non-null before the callback runs.
	/// </summary>
	public void GetConfig(JsonValue _value)
	{
		JsonValue _json = _value.Get(0);
		curHero = BaseMgrSingleton<MgrHero>.Instance.GetHeroInfo(_json.Get("HeroId").GetInt());
		// Read before the fallback below, because the new HeroInfo needs it.
		curHeroSkinId = _json.Get("HeroSkinId").GetInt();
		if (curHero == null)
		{
			curHero = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetHeroInfo(_json.Get("HeroId").GetInt());
			if(curHero == null)
			{
				curHero = new HeroInfo(_json.Get("HeroId").GetInt(), BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, 0, curHeroSkinId);
			}
		}
		
		curSkill1 = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_json.Get("SkillOneId").GetInt());
		if (curSkill1 == null)
		{
			curSkill1 = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(_json.Get("SkillOneId").GetInt());
			if (curSkill1 == null)
			{
				curSkill1 = new SkillInfo(_json.Get("SkillOneId").GetInt(), _json.Get("SkillOneId").GetInt(), BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, 0);
			}
		}
		// A SkillInfo from any source may lack refSkill, so it is filled by skill id for
		// SkillHadWorking. The lookup itself can still return null.
		if(curSkill1.refSkill == null)
		{
			curSkill1.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(curSkill1.skillId);
		}
		curSkill2 = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_json.Get("SkillTwoId").GetInt());
		if (curSkill2 == null)
		{
			curSkill2 = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(_json.Get("SkillTwoId").GetInt());
			if (curSkill2 == null)
			{
				curSkill2 = new SkillInfo(_json.Get("SkillTwoId").GetInt(), _json.Get("SkillTwoId").GetInt(), BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, 0);
			}
		}
		if (curSkill2.refSkill == null)
		{
			curSkill2.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(curSkill2.skillId);
		}
		curSkill3 = BaseMgrSingleton<MgrSkill>.Instance.GetSkillInfo(_json.Get("SkillThreeId").GetInt());
		if (curSkill3 == null)
		{
			curSkill3 = BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetSkillInfo(_json.Get("SkillThreeId").GetInt());
			if (curSkill3 == null)
			{
				curSkill3 = new SkillInfo(_json.Get("SkillThreeId").GetInt(), _json.Get("SkillThreeId").GetInt(), BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, 0);
			}
		}
		if (curSkill3.refSkill == null)
		{
			curSkill3.refSkill = BaseRefDataSingleton<RefSkillList>.Instance.GetRefSkillBySkillId(curSkill3.skillId);
		}
		if (callBack != null)
		{
			callBack();
		}
	}

	/// <summary>
	/// True when any slot's refSkill id equals _skillId. All three slots and their refSkill must be
	/// non-null.
	/// </summary>
	public bool SkillHadWorking(int _skillId)
	{
		return curSkill1.refSkill.skillId == _skillId || curSkill2.refSkill.skillId == _skillId || curSkill3.refSkill.skillId == _skillId ? true : false;
	}
}
