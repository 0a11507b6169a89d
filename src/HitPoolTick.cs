using UnityEngine;

/// <summary>
/// Tick on pooled hit effects.
/// </summary>
public class HitPoolTick : PoolTickBase
{
	private float _outAt = -1f;
	private Transform _outRoot;

	/// <summary>
	/// After the delay the effect leaves the player it is attached to and stays under root.
	/// </summary>
	public void OutParentRootDelay(float delay, Transform root)
	{
		_outAt = Time.time + delay;
		_outRoot = root;
	}

	public override void ResetTick()
	{
		base.ResetTick();
		_outAt = -1f;
	}

	protected override void Update()
	{
		if (_outAt >= 0f && Time.time >= _outAt)
		{
			_outAt = -1f;
			transform.SetParent(_outRoot);
		}
		base.Update();
	}
}
