/*
 * Loads a JSON reference table from Resources under RefData and passes it to the subclass, which
 * also acts as a lazily created singleton. Init reads the text asset, then takes one of two
 * routes. The new format passes the "root" JSON string to Add. The old format walks rows, calling
 * AddKey for each "Id" and AddValue for every other field. isLoaded is set on every path that
 * returns normally, including empty text, so IsLoaded signals that loading finished, not that data
 * exists. LoadSuccess runs only after non-empty text has been processed.
 */
using UnityEngine;
using System;

/// <summary>
/// T 返回数据类型
/// </summary>
public abstract class BaseRefDataSingleton<T> : RefBase
{

    #region singleton

    private static T instance;
    public static T Instance
    {
        get
        {
            if (null == instance)
            {
                instance = Activator.CreateInstance<T>();
            }

            return instance;
        }
    }

    #endregion singleton

    public override void Init()
    {
        // The asset path is "RefData/" plus the subclass's AssetPath.
        TextAsset txt = (TextAsset)Resources.Load("RefData/" + AssetPath, typeof(TextAsset));
        if (txt.text.Equals(string.Empty))
        {
            DebugGame.Log("this json data is null!!!", DebugColor.Red);
            isLoaded = true;
            return;
        }
        string jsonStr = txt.text;
        if (jsonStr.Length > 0)
        {
            if (_isNew)
            {
                // In the new format, a missing "root" key sends the entire text to Add; otherwise
                // only the root value, turned back into a string, is sent.
                JsonValue jsonValue = JsonUtility.ToObjectFromJS(jsonStr).Get("root");
                if (jsonValue.IsNull())
                {
                    Add(jsonStr);
                }
                else
                {
                    string str = JsonUtility.ToString(jsonValue);
                    Add(str);
                }
            }
            else
            {
                JsonValue jsonValue = JsonUtility.ToObjectFromJS(jsonStr).Get("root");
                InitData(jsonValue);
            }
        }
        else
        {
            DebugGame.Log("this json length is 0!!!", DebugColor.Red);
            isLoaded = true;
            return;
        }
        isLoaded = true;
        LoadSuccess();
    }

    #region impl

    protected abstract string AssetPath
    {
        get;
    }

    protected abstract void Add(string dt);

    protected abstract void AddKey(int _id);

    protected abstract void AddValue(string _name, JsonValue _value);

   


   

    #region 重写部分

    /// <summary>
    /// Subclasses return true here to receive raw JSON strings in Add instead of per-field calls.
    /// </summary>
    protected virtual bool _isNew
    {
        get
        {
            return false;
        }
    }

    private bool isLoaded = false;

    public override bool IsLoaded
    {
        get
        {
            return isLoaded;
        }
    }

   

    #endregion 重写部分



    #endregion impl


    private void InitData(JsonValue _jsonValue)
    {

        // Rows that are null or have no keys are skipped. A row without "Id" logs a warning and
        // stops the remaining rows, while rows already handled stay added.
        for (int i = 0; i < _jsonValue.GetLength(); i++)
        {
            JsonValue jsonValue = _jsonValue.Get(i);
            if(jsonValue == null)
            {
                continue;
            }
            string[] keys = jsonValue.GetKeys();
            if (keys.Length == 0)
            {
                continue;
            }
            if (jsonValue.Get("Id").IsNull())
            {
                DebugGame.LogWarning(AssetPath + "数据表没有设置主键Id！！！", DebugColor.Null);
                return;
            }

            foreach (string key in keys)
            {
                if (key == "Id")
                {
                    // The Id is read as an int and goes to AddKey; every other field goes to
                    // AddValue by name.
                    AddKey(jsonValue.Get(key).GetInt());
                }
                else
                {
                    AddValue(key, jsonValue.Get(key));
                }
            }
        }
    }

    /// <summary>
    /// Hook called after a non-empty load; it does nothing by default.
    /// </summary>
    protected virtual void LoadSuccess()
    {

    }
}
