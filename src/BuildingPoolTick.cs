/*
 * Records which pool type an object was taken as, so that DestorySelf can hand it back to
 * BuildingPool's matching queue.
 */
using UnityEngine;

public class BuildingPoolTick : MonoBehaviour
{
    public BuildingPoolType selfType;
    
    public void DestorySelf()
    {
        BuildingPool.instance.RecycleBuildingGO(selfType, transform);
    }
}
