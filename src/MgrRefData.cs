/*
 * Loads every reference-data table at startup and resets the tables on logout. Init fills
 * loadingList with 28 table singletons and starts StartLoadTable on the main manager's coroutine
 * runner. That coroutine calls Init on each table in list order and moves on once the current
 * table reports IsLoaded. InitLogout resets the same tables through their singletons.
 */
using System.Collections;
using System.Collections.Generic;

public class MgrRefData : BaseMgrSingleton<MgrRefData>
{
	/// <summary>
	/// Tables in load order. The list exists only between Init and the end of StartLoadTable, which
	/// clears it and sets it to null.
	/// </summary>
	private List<RefBase> loadingList;

	public void Init()
	{
		loadingList = new List<RefBase>();
		loadingList.Add(BaseRefDataSingleton<RefItemList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefHeroList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefRankList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefSkillList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefLanguageList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefActivityList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefEventEightDayList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefHeadIconList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefMusicList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefPlayerLevelList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefSkillBuffList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefSkillInfoList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefMapList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefRandomRobotName>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefTasksList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefDayTaskList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefRandomTipsList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefTaskRewardList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefReChargeList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefRefreshCostList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefSkinTradeList>.Instance);
		loadingList.Add(BaseRefDataSingleton<AIDataList>.Instance);
		loadingList.Add(BaseRefDataSingleton<AIConfigList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefExpressionList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefBuffTradeList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefLevelList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefSeasonList>.Instance);
		loadingList.Add(BaseRefDataSingleton<RefSummonBookList>.Instance);
		// This call must come after the list is built, because StartLoadTable indexes loadingList
		// straight away.
		StartLoad();
	}

	public void StartLoad()
	{
		// Runs the coroutine through the main manager held by MgrInputController.
		BaseMgrSingleton<MgrInputController>.Instance.mgrMain.StartCoroutineGame(StartLoadTable());
	}

	public void InitLogout()
	{
		// Reaches each table through its singleton rather than loadingList, which is null once
		// loading has finished. The set of tables matches the one in Init.
		BaseRefDataSingleton<RefItemList>.Instance.InitLogout();
		BaseRefDataSingleton<RefHeroList>.Instance.InitLogout();
		BaseRefDataSingleton<RefRankList>.Instance.InitLogout();
		BaseRefDataSingleton<RefSkillList>.Instance.InitLogout();
		BaseRefDataSingleton<RefLanguageList>.Instance.InitLogout();
		BaseRefDataSingleton<RefActivityList>.Instance.InitLogout();
		BaseRefDataSingleton<RefEventEightDayList>.Instance.InitLogout();
		BaseRefDataSingleton<RefHeadIconList>.Instance.InitLogout();
		BaseRefDataSingleton<RefMusicList>.Instance.InitLogout();
		BaseRefDataSingleton<RefPlayerLevelList>.Instance.InitLogout();
		BaseRefDataSingleton<RefSkillBuffList>.Instance.InitLogout();
		BaseRefDataSingleton<RefSkillInfoList>.Instance.InitLogout();
		BaseRefDataSingleton<RefMapList>.Instance.InitLogout();
		BaseRefDataSingleton<RefRandomRobotName>.Instance.InitLogout();
		BaseRefDataSingleton<RefTasksList>.Instance.InitLogout();
		BaseRefDataSingleton<RefDayTaskList>.Instance.InitLogout();
		BaseRefDataSingleton<RefRandomTipsList>.Instance.InitLogout();
		BaseRefDataSingleton<RefTaskRewardList>.Instance.InitLogout();
		BaseRefDataSingleton<RefReChargeList>.Instance.InitLogout();
		BaseRefDataSingleton<RefRefreshCostList>.Instance.InitLogout();
		BaseRefDataSingleton<RefSkinTradeList>.Instance.InitLogout();
		BaseRefDataSingleton<AIDataList>.Instance.InitLogout();
		BaseRefDataSingleton<AIConfigList>.Instance.InitLogout();
		BaseRefDataSingleton<RefExpressionList>.Instance.InitLogout();
		BaseRefDataSingleton<RefBuffTradeList>.Instance.InitLogout();
		BaseRefDataSingleton<RefLevelList>.Instance.InitLogout();
		BaseRefDataSingleton<RefSeasonList>.Instance.InitLogout();
		BaseRefDataSingleton<RefSummonBookList>.Instance.InitLogout();
	}

	public IEnumerator StartLoadTable()
	{
		int curCount = 0;
		// Starts the first table before the loop. loadingList must hold at least one entry, or
		// this indexing throws.
		RefBase curRef = loadingList[0];
		LoadTable(curRef);
		// The loop never yields, so all waiting happens inside the coroutine's first step. With 28
		// tables it exits when curCount reaches 27, right after starting the last table, and that
		// table's IsLoaded is not checked.
		while (curCount < loadingList.Count - 1)
		{
			if (curRef.IsLoaded)
			{
				curCount++;
				curRef = loadingList[curCount];
				LoadTable(curRef);
			}
		}
		// Once the list is dropped, StartLoad cannot run again unless Init is called first.
		loadingList.Clear();
		loadingList = null;
		BaseMgrSingleton<MgrInputController>.Instance.mgrMain.StopCoroutineGame(StartLoadTable());
		yield return null;
	}

	public void LoadTable(RefBase _curRef)
	{
		// Loading is whatever RefBase.Init does, and completion is read back through IsLoaded.
		_curRef.Init();
	}
}
