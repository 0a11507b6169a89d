/*
 * Holds three card prefabs and the grid they go in; no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndEventLevelRewardNewMono : BaseMono
{
	public WndEventLevelRewardItNewMono startPrefab;

	public WndEventLevelRewardItNewMono middlePrefab;

	public WndEventLevelRewardItNewMono endPrefab;

	public GridLayoutGroup Grid;
}
