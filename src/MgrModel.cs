/*
 * Caches UI model prefabs by name. GetModelObj answers from the cache at once, or starts an
 * asynchronous load from Resources/ModelUi on MgrMain's coroutine runner. The loader stores a
 * UiModelItem that pairs the prefab with its ModelMono, then invokes the callback. InitLogout
 * empties the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

/// <summary>
/// 管理模型加载 这里暂时缓存模型
/// </summary>
public class MgrModel : BaseMgrSingleton<MgrModel>
{
    /// <summary>
    /// 缓存列表
    /// </summary>
    private Dictionary<string, UiModelItem> list = new Dictionary<string, UiModelItem>();

    public void InitLogout()
    {
        list.Clear();
    }

    public void GetModelObj(string Name, System.Action<UiModelItem> _callback)
    {
        if (list.ContainsKey(Name))
        {
            _callback(list[Name]);
        }
        else
        {
            // On a cache miss the callback runs later, from the coroutine, and it is not called at
            // all when the prefab is missing.
            BaseMgrSingleton<MgrInputController>.Instance.mgrMain.StartCoroutineGame(StartLoadObj(Name, _callback));
        }
    }

    public IEnumerator StartLoadObj(string Name, System.Action<UiModelItem> _callback)
    {
        ResourceRequest resouceRequest = Resources.LoadAsync<GameObject>("ModelUi/" + Name);
        yield return resouceRequest;
        if (resouceRequest.asset != null)
        {
            GameObject obj = resouceRequest.asset as GameObject;
            UiModelItem info = new UiModelItem();
            info.obj = obj;
            info.mono = info.obj.GetComponent<ModelMono>();
            if (info.mono == null)
                info.mono = info.obj.AddComponent<ModelMono>();
            // If two loads of the same name start before either ends, both succeed: the first
            // stores its item, and the second only passes its own item to its callback.
            if (!list.ContainsKey(Name))
                list.Add(Name, info);
            _callback(info);
        }
        else
        {
            DebugGame.LogWarning("ModelUi/" + Name + " 没有obj预制  ");
        }
        yield return null;
    }
}

/// <summary>
/// obj holds the loaded prefab asset, not a scene instance.
/// </summary>
public class UiModelItem
{
    public GameObject obj;
    public ModelMono mono;
}
