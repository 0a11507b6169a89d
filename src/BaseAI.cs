/*
 * Attaches a stopped NavMeshAgent to the given player's GameObject and keeps references to both.
 */
using UnityEngine;
using UnityEngine.AI;

public class BaseAI : MonoBehaviour
{
	public PlayerCtrl playerCtrl;

	public NavMeshAgent nMA;

	public void Init(PlayerCtrl _playerCtrl)
	{
		playerCtrl = _playerCtrl;

		nMA = playerCtrl.gameObject.AddComponent<NavMeshAgent>();
		nMA.isStopped = true;
	}

	void Update()
	{

	}

}
