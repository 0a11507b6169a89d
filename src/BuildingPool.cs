/*
 * Keeps one queue of inactive objects per BuildingPoolType. The enum values 0 to 3 index the
 * prefab names in buildingGoList, so the enum and list order must match. Start registers the
 * singleton and preloads 50 of each prefab, one object every 0.1 s, which makes 200 objects over
 * about 20 s. GetBuildingGO dequeues an object, or instantiates one when the queue is empty, tags
 * it with a BuildingPoolTick and activates it. RecycleBuildingGO puts it back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 豆子，经验球资源池,保存的经验和豆子预制体，
/// </summary>
public class BuildingPool : MonoBehaviour
{
    public static BuildingPool instance;
    public int initWeaponPoolCount = 2;
    public Transform poolObjStay_T;
    public Transform effectShow_T;

    private List<string> buildingGoList;
    private Dictionary<BuildingPoolType, Queue<Transform>> BuildingPoolDic;

    void Start()
    {
        instance = this;
        BuildingPoolDic = new Dictionary<BuildingPoolType, Queue<Transform>>();
        buildingGoList = new List<string>();

        for (int i = 0; i < 4; i++)
        {
            BuildingPoolDic.Add((BuildingPoolType)i, new Queue<Transform>());
        }
        buildingGoList.Add("Bean_Prefab_1");
        buildingGoList.Add("Bean_Prefab_2");
        buildingGoList.Add("Bean_Prefab_3");
        buildingGoList.Add("Exp_Prefab");
        //场景一开始就先生成对应数量的对象。避免在游戏过程中造成卡顿的情况
        StartCoroutine(InitWeaponOnStart());
    }

    IEnumerator InitWeaponOnStart()
    {
        for (int j = 0; j < 50; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                Transform t = (Instantiate(Resources.Load(buildingGoList[i]), Vector3.zero, Quaternion.identity, poolObjStay_T) as GameObject).transform;
                t.gameObject.SetActive(false);
                BuildingPoolDic[(BuildingPoolType)i].Enqueue(t);
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// 在资源池中拿出对应类型的资源
    /// </summary>
    /// <param name="pType"></param>
    /// <returns></returns>
    public GameObject GetBuildingGO(BuildingPoolType pType)
    {
        GameObject go = null;
        // An empty queue, including one still being preloaded, falls back to loading and
        // instantiating a new copy.
        if (BuildingPoolDic[pType].Count > 0)
        {
            go = BuildingPoolDic[pType].Dequeue().gameObject;
        }
        else
        {
            go = Instantiate(Resources.Load(buildingGoList[(int)pType]) as GameObject, Vector3.zero, Quaternion.identity, poolObjStay_T);
        }
        // selfType is rewritten on every take, so DestorySelf returns the object to the queue of
        // the type last requested.
        if (go.GetComponent<BuildingPoolTick>() != null)
        {
            go.GetComponent<BuildingPoolTick>().selfType = pType;
        }
        else
        {
            go.AddComponent<BuildingPoolTick>().selfType = pType;
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 将失效的对象存回资源池
    /// </summary>
    /// <param name="pType"></param>
    /// <param name="t"></param>
    public void RecycleBuildingGO(BuildingPoolType pType, Transform t)
    {
        // Scale is set to zero, and GetBuildingGO does not restore it, so whoever takes the object
        // must set its scale.
        t.localScale = Vector3.zero;
        t.position = Vector3.zero;
        t.SetParent(poolObjStay_T);
        t.gameObject.SetActive(false);
        BuildingPoolDic[pType].Enqueue(t);
    }
}
