using System;
using UnityEngine;

/// <summary>
/// Shared part of the WeaponPool ticks: returns its object to the pool now or after a delay,
/// calling the destroy delegate first. Sibling of BuildingPoolTick.
/// </summary>
public abstract class PoolTickBase : MonoBehaviour
{
	[HideInInspector]
	public string poolKey;
	[NonSerialized]
	public bool inPool;
	protected float destroyAt = -1f;
	private Action _onDestroy;

	/// <summary>
	/// A later call replaces the pending time; 0 or less returns the object at once.
	/// </summary>
	public void DestorySelf(float delay = 0f)
	{
		if (delay > 0f)
		{
			destroyAt = Time.time + delay;
			return;
		}
		Release();
	}

	public void SetDelegate(Action onDestroy)
	{
		_onDestroy = onDestroy;
	}

	public virtual void ResetTick()
	{
		inPool = false;
		destroyAt = -1f;
		_onDestroy = null;
	}

	protected virtual void Update()
	{
		if (destroyAt >= 0f && Time.time >= destroyAt)
		{
			Release();
		}
	}

	protected void FireDelegate()
	{
		Action a = _onDestroy;
		_onDestroy = null;
		if (a != null)
		{
			a();
		}
	}

	protected virtual void Release()
	{
		// Repeated destroys of an object already in the pool must not queue it twice.
		if (inPool)
		{
			return;
		}
		destroyAt = -1f;
		FireDelegate();
		WeaponPool.instance.Recycle(this);
	}
}
