using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skill effect pools (weapons, hits, attacks, trails), one queue per Resources prefab path; the
/// login screen shows the preload progress. Same pattern as BuildingPool.
/// </summary>
public class WeaponPool : MonoBehaviour
{
	public static WeaponPool instance;
	public static bool _isLoad;
	public int initWeaponPoolCount = 1;
	public int loadPerFrame = 10;
	public Transform poolObjStay_T;
	[HideInInspector]
	public float loadPercent;

	private Dictionary<string, Queue<PoolTickBase>> poolDic = new Dictionary<string, Queue<PoolTickBase>>();

	void Awake()
	{
		// Scene_Login is loaded again on logout; the first pool lives on and the copy goes.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (instance == this && !_isLoad)
		{
			StartCoroutine(InitWeaponOnStart());
		}
	}

	IEnumerator InitWeaponOnStart()
	{
		List<string> keys = new List<string>();
		for (int i = 0; i < (int)WeaponPoolType.LENGTH; i++) keys.Add("Weapon/" + (WeaponPoolType)i);
		for (int i = 0; i < (int)HitPoolType.LENGTH; i++) keys.Add("Hit/" + (HitPoolType)i);
		for (int i = 0; i < (int)AttackPoolType.LENGTH; i++) keys.Add("Attack/" + (AttackPoolType)i);
		for (int i = 0; i < (int)TrailPoolType.LENGTH; i++) keys.Add("Trail/" + (TrailPoolType)i);
		// A few prefabs per frame, so the loading bar moves while the game starts.
		for (int i = 0; i < keys.Count; i++)
		{
			for (int j = 0; j < initWeaponPoolCount; j++)
			{
				Recycle(Create(keys[i]));
			}
			loadPercent = (i + 1f) / keys.Count;
			if ((i + 1) % loadPerFrame == 0)
			{
				yield return null;
			}
		}
		_isLoad = true;
	}

	public GameObject GetGO(WeaponPoolType pType, SkillParameterData data = null)
	{
		return Get("Weapon/" + pType);
	}

	public GameObject GetHitGO(HitPoolType pType)
	{
		return Get("Hit/" + pType);
	}

	public GameObject GetAttackGO(AttackPoolType pType)
	{
		return Get("Attack/" + pType);
	}

	public GameObject GetTrailGO(TrailPoolType pType, Vector3 pos)
	{
		GameObject go = Get("Trail/" + pType);
		go.transform.position = pos;
		return go;
	}

	private GameObject Get(string key)
	{
		PoolTickBase tick = null;
		Queue<PoolTickBase> queue;
		// Objects destroyed with a scene while out of the pool never come back; destroyed ones
		// left in the queue are skipped.
		if (poolDic.TryGetValue(key, out queue))
		{
			while (tick == null && queue.Count > 0)
			{
				tick = queue.Dequeue();
			}
		}
		if (tick == null)
		{
			tick = Create(key);
		}
		tick.ResetTick();
		tick.gameObject.SetActive(true);
		return tick.gameObject;
	}

	/// <summary>
	/// The key's folder picks the tick: Weapon/ PoolTick, Hit/ HitPoolTick, Attack/ AttackPoolTick,
	/// Trail/ TrailPoolTick.
	/// </summary>
	private PoolTickBase Create(string key)
	{
		Object prefab = Resources.Load(key);
		GameObject go = prefab != null ? Instantiate(prefab, Vector3.zero, Quaternion.identity, poolObjStay_T) as GameObject : new GameObject(key);
		go.transform.SetParent(poolObjStay_T);
		PoolTickBase tick;
		switch (key[0])
		{
			case 'W': tick = Tick<PoolTick>(go); break;
			case 'H': tick = Tick<HitPoolTick>(go); break;
			case 'A': tick = Tick<AttackPoolTick>(go); break;
			default: tick = Tick<TrailPoolTick>(go); break;
		}
		tick.poolKey = key;
		return tick;
	}

	private static T Tick<T>(GameObject go) where T : PoolTickBase
	{
		T t = go.GetComponent<T>();
		return t != null ? t : go.AddComponent<T>();
	}

	/// <summary>
	/// 将失效的对象存回资源池
	/// </summary>
	public void Recycle(PoolTickBase tick)
	{
		tick.inPool = true;
		tick.transform.SetParent(poolObjStay_T);
		tick.transform.position = Vector3.zero;
		tick.gameObject.SetActive(false);
		if (!poolDic.ContainsKey(tick.poolKey))
		{
			poolDic.Add(tick.poolKey, new Queue<PoolTickBase>());
		}
		poolDic[tick.poolKey].Enqueue(tick);
	}
}
