using UnityEngine;

/// <summary>
/// Battle camera: keeps a fixed offset from the local player and shakes when the player is hit.
/// MyCameraFollow (src) takes its offset from the scene placement at Start, so it cannot follow a
/// target set later; this class is the one callers use.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public static FollowTarget instance;
	[HideInInspector]
	public Transform target;
	public Vector3 offset = new Vector3(0f, 14f, -9f);
	public float shakeTime = 0.2f;
	public float shakeRange = 0.15f;
	private float _shakeEnd;

	void Awake()
	{
		instance = this;
	}

	public void ShakeCamera()
	{
		_shakeEnd = Time.time + shakeTime;
	}

	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		Vector3 pos = target.position + offset;
		if (Time.time < _shakeEnd)
		{
			pos += Random.insideUnitSphere * shakeRange;
		}
		transform.position = pos;
	}
}
