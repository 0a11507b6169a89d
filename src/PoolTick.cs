using UnityEngine;

/// <summary>
/// Tick on pooled weapon objects (bullets, skill areas).
/// </summary>
public class PoolTick : PoolTickBase
{
	/// <summary>
	/// Extra time the effect stays, no longer hitting, after it is destroyed; used once.
	/// </summary>
	[HideInInspector]
	public float delayDestroyTime;
	private SkillSystem _selfBS;

	public void SetSelfBS(SkillSystem bs)
	{
		_selfBS = bs;
	}

	public override void ResetTick()
	{
		base.ResetTick();
		delayDestroyTime = 0f;
		_selfBS = null;
	}

	protected override void Release()
	{
		if (!inPool && delayDestroyTime > 0f)
		{
			FireDelegate();
			if (_selfBS != null)
			{
				_selfBS.SetEnable(false);
			}
			destroyAt = Time.time + delayDestroyTime;
			delayDestroyTime = 0f;
			return;
		}
		base.Release();
	}
}
