using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the players' HP bars: one HpItem per player id, kept over its player every frame; a
/// crown marks the top scorer.
/// </summary>
public class HpUIRoot : MonoBehaviour
{
	public static HpUIRoot Instance;
	public HpItem hpItemPrefab;
	public GameObject firstMark;
	private Dictionary<int, HpItem> _items = new Dictionary<int, HpItem>();
	private List<PlayerCtrl> _teammates = new List<PlayerCtrl>();
	private PlayerCtrl _first;

	void Awake()
	{
		Instance = this;
		hpItemPrefab.gameObject.SetActive(false);
		firstMark.SetActive(false);
	}

	public HpItem Get(int playerId)
	{
		HpItem item;
		if (!_items.TryGetValue(playerId, out item) || item == null)
		{
			item = Instantiate(hpItemPrefab, transform);
			item.name = "Hp_" + playerId;
			item.ID = playerId;
			_items[playerId] = item;
		}
		return item;
	}

	/// <summary>
	/// Teammates of the local player; their bars stay shown while they live.
	/// </summary>
	public void AddPlayer(PlayerCtrl pc)
	{
		if (!_teammates.Contains(pc))
		{
			_teammates.Add(pc);
		}
	}

	public void SetFirstPlayer(PlayerCtrl pc)
	{
		_first = pc;
	}

	void LateUpdate()
	{
		if (Camera.main == null || RoomDataManager.instance == null)
		{
			return;
		}
		foreach (KeyValuePair<int, HpItem> kv in _items)
		{
			Transform t = RoomDataManager.instance.GetPlayerTransform(kv.Key);
			if (kv.Value == null || t == null)
			{
				continue;
			}
			PlayerCtrl pc = t.GetComponent<PlayerCtrl>();
			if (_teammates.Contains(pc) && !pc.HasDead)
			{
				kv.Value.Active(true);
			}
			if (kv.Value.gameObject.activeSelf)
			{
				kv.Value.RefreshPos(t.position);
			}
		}
		bool showFirst = _first != null && !_first.HasDead && _items.ContainsKey(_first.PlayerID) && _items[_first.PlayerID].gameObject.activeSelf;
		firstMark.SetActive(showFirst);
		if (showFirst)
		{
			firstMark.transform.position = _items[_first.PlayerID].transform.position + Vector3.up * 30f;
		}
	}
}
