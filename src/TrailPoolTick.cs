using UnityEngine;

/// <summary>
/// Tick on pooled trails: the trail follows its bullet until it is returned to the pool.
/// </summary>
public class TrailPoolTick : PoolTickBase
{
	private Transform _follow;
	private float _trailRenderTime;

	public void DestorySelf(float delay, Transform follow)
	{
		_follow = follow;
		DestorySelf(delay);
	}

	public void SetTrailRenderTime(float time)
	{
		_trailRenderTime = time;
	}

	/// <summary>
	/// Ends the trail after the given time, keeping what it follows.
	/// </summary>
	public void SetTrailTimeEnd(float time)
	{
		DestorySelf(time);
	}

	public override void ResetTick()
	{
		base.ResetTick();
		_follow = null;
	}

	protected override void Update()
	{
		// A bullet back in the pool is inactive; the trail stays where the bullet ended.
		if (_follow != null && _follow.gameObject.activeSelf)
		{
			transform.position = _follow.position;
		}
		base.Update();
	}
}
