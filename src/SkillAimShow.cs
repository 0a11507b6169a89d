using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Aim indicator under a player's aim root. Images by index: 0 aim line, 1 big circle (target
/// area), 2 small circle, 3 range ring. It tints them red while the cast would be cancelled, and
/// after BeginSearch pulls the big circle out of walls through onTriggerCollis.
/// </summary>
public class SkillAimShow : MonoBehaviour
{
	public List<Image> needChangeColorImageList = new List<Image>();
	public Color normalColor = Color.white;
	public Color cancelColor = Color.red;
	[HideInInspector]
	public Action<Vector3> onTriggerCollis;
	private PlayerCtrl _pc;
	private float _range;

	void Awake()
	{
		while (needChangeColorImageList.Count < 4)
		{
			GameObject go = new GameObject("AimImage_" + needChangeColorImageList.Count);
			go.transform.SetParent(transform);
			needChangeColorImageList.Add(go.AddComponent<Image>());
		}
	}

	public void SetShowColor(bool cancel)
	{
		for (int i = 0; i < needChangeColorImageList.Count; i++)
		{
			needChangeColorImageList[i].color = cancel ? cancelColor : normalColor;
		}
	}

	public void BeginSearch(PlayerCtrl pc, float range)
	{
		_pc = pc;
		_range = range;
	}

	void Update()
	{
		if (_pc == null || onTriggerCollis == null)
		{
			return;
		}
		int mask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("BoundWall");
		Vector3 pos = needChangeColorImageList[1].transform.position;
		Vector3 back = _pc.transform.position - pos;
		back.y = 0;
		RaycastHit hit;
		// Steps back toward the caster, half a unit at a time within the range, until no wall is
		// under the circle.
		for (float d = 0f; d <= _range && d <= back.magnitude; d += 0.5f)
		{
			Vector3 p = pos + back.normalized * d;
			if (!Physics.Raycast(p + Vector3.up * 20f, Vector3.down, out hit, 20f, mask))
			{
				if (d > 0f)
				{
					onTriggerCollis(p);
				}
				return;
			}
		}
	}

	void OnDisable()
	{
		_pc = null;
		onTriggerCollis = null;
	}
}
