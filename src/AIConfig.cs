/*
 * Loads AI config rows from a JSON array into a master list and keeps a second, working pool
 * copied from it. GetConfig draws random configs from that pool without repeats until
 * ResetAIConfig refills it. Lookup by ID searches the master list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AIConfigList : BaseRefDataSingleton<AIConfigList>
{
    public List<AIConfig> refList = new List<AIConfig>();
    /// <summary>
    /// Working pool for GetConfig. It starts empty and shrinks by one with each draw.
    /// </summary>
    private List<AIConfig> AIList = new List<AIConfig>();

    public void InitLogout()
    {
        refList.Clear();
        AIList.Clear();
    }

    override protected string AssetPath
    {
        get
        {
            return "AIConfig";
        }
    }

    override protected bool _isNew
    {
        get
        {
            return true;
        }
    }

    public void ResetAIConfig()
    {
        AIList.Clear();
        // Refills the pool with the same objects held in refList. Call this before GetConfig,
        // because the pool starts empty.
        AIList.AddRange(refList);
    }

    // 从剩余配置中随机取出一个
    public AIConfig GetConfig()
    {
        // The int overload of Random.Range excludes the max, so with 3 entries the index is 0, 1
        // or 2. On an empty pool it yields 0 and the indexer throws.
        int index = UnityEngine.Random.Range(0, AIList.Count);
        AIConfig config = AIList[index];
        // Removing the drawn entry means each config comes out at most once per reset.
        AIList.RemoveAt(index);
        return config;
    }

    override protected void Add(string dt)
    {
        AIConfig[] arr = JsonConvert.DeserializeObject<AIConfig[]>(dt);
        // Appends rather than replaces; InitLogout clears both lists.
        refList.AddRange(arr);
    }

    public AIConfig GetDataByID(int id)
    {
        for (int i = 0, len = refList.Count; i < len; i++)
        {
            if (refList[i].ID == id)
            {
                return refList[i];
            }
        }
        return null;
    }

    override protected void AddKey(int _id)
    {
    }

    override protected void AddValue(string _name, JsonValue _value)
    {
    }
}

public class AIConfig
{
    public int ID;
    public int Level;
    public string AIIds;
    public string Remark;
}
