using UnityEngine;

/// <summary>
/// The tutorial's movement stage, on the local player: once the player has moved, the tutorial asks
/// for its next level. AIComponent keeps robots still up to this tutorial level.
/// </summary>
public class PlayerMoveGuidComponent : MonoBehaviour
{
	/// <summary>UserInfo.InGuidLargeLevel stages (MgrGuid starts the tutorial at 1).</summary>
	public enum GuidLargeLevelType
	{
		MoveGuidType = 1,
	}

	private Vector3 _startPos;

	void Start()
	{
		_startPos = transform.position;
	}

	void Update()
	{
		if (transform.position.x != _startPos.x || transform.position.z != _startPos.z)
		{
			MgrGuid.Instance.ReqGuidForNext();
			Destroy(this);
		}
	}
}
