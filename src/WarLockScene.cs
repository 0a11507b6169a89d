/*
 * Describes the collapse map. It lists the droppable areas with their bubble points and collects
 * active bubble points, from which ShowBubbleNear randomly shows a few near a target.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 地图信息
/// </summary>
public class WarLockScene : MonoBehaviour
{
    [Serializable]
    public class DropArea
    {
        //地块案列编号
        public int AreaId;
        //地块掉落标记
        [HideInInspector]
        public bool HasDrop;
        //地块预警点
        public Transform Vec;
        //地块物体
        public GameObject AreaObj;
        //地块火像粒子
        public GameObject Fx;
        /// <summary>
        /// Bubble points that AddBubble moves into the shared Bubbles list once this area has
        /// dropped.
        /// </summary>
        public Transform[] bubbles;
    }
    /// <summary>
    /// 地块预制件
    /// </summary>
    [Tooltip("地块预制件")]
    public List<DropArea> DropAreaList;
    public List<Transform> Bubbles;
    /// <summary>
    /// 岩浆
    /// </summary>
    [Tooltip("岩浆")]
    public LavaSystem Lava;

    /// <summary>
    /// Null entries and points already in Bubbles are skipped, so repeated calls add nothing new.
    /// </summary>
    public void AddBubble(int areaIndex)
    {
        if (DropAreaList[areaIndex].bubbles.Length > 0)
        {
            foreach (var item in DropAreaList[areaIndex].bubbles)
            {
                if (item != null)
                    if (!Bubbles.Contains(item))
                        Bubbles.Add(item);
            }
        }
    }
    float _time;
    List<GameObject> ShowList = new List<GameObject>();
    /// <summary>
    /// 显示周围一定范围的冒泡
    /// </summary>
    /// <param name="target">目标</param>
    /// <param name="count"></param>
    public void ShowBubbleNear(Transform target, int count)
    {
        // Bubbles shown by the previous call are hidden first, so only the new picks stay visible.
        for (int i = 0; i < ShowList.Count; i++)
        {
            ShowList[i].SetActive(false);
        }
        ShowList.Clear();
        List<int> _needShow = new List<int>();
        for (int i = 0; i < Bubbles.Count; i++)
        {
            // Only points within 10 units of the target are candidates.
            if (Vector3.SqrMagnitude(Bubbles[i].position- target.position) < 100)//10的平方=100
            {
                _needShow.Add(i);
            }
        }
        int index = 0;
        if (_needShow.Count > 0)
        {
            // Up to count distinct points are picked at random, and each pick is removed from the
            // candidates. For example, count 3 with 2 candidates shows both and stops.
            for (int i = 0; i < count; i++)
            {
                index = UnityEngine.Random.Range(0, _needShow.Count);
                GameObject go = Bubbles[_needShow[index]].gameObject;
                ShowList.Add(go);
                go.SetActive(true);
                _needShow.RemoveAt(index);
                if (_needShow.Count == 0)
                    break;
            }
        }
    }
}
