/*
 * Loads AI behaviour rows from a JSON array into refList and finds a row by Id. Each AIData row
 * holds a priority, two condition slots with string parameters, a probability, an action with a
 * parameter, and an interrupt type, parameter and action, all as plain ints and strings that this
 * file only stores.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class AIDataList : BaseRefDataSingleton<AIDataList>
{
    public List<AIData> refList = new List<AIData>();

    public void InitLogout()
    {
        refList.Clear();
    }

    override protected string AssetPath
    {
        get
        {
            return "AIData";
        }
    }

    override protected bool _isNew
    {
        get
        {
            return true;
        }
    }

    override protected void Add(string dt)
    {
        AIData[] arr = JsonConvert.DeserializeObject<AIData[]>(dt);
        // Each Add appends, so data added twice gives duplicate Ids, and GetDataByID then returns
        // the earlier row.
        refList.AddRange(arr);
    }

    public AIData GetDataByID(int id)
    {
        // Linear scan that returns the first row with a matching Id, or null when none matches, so
        // callers must check.
        for (int i = 0, len = refList.Count; i < len; i++)
        {
            if (refList[i].Id == id)
            {
                return refList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Empty override: rows reach this list only through Add.
    /// </summary>
    override protected void AddKey(int _id)
    {
    }

    override protected void AddValue(string _name, JsonValue _value)
    {
    }
}

/// <summary>
/// JsonConvert fills instances through the public properties; it does not read the private backing
/// fields directly.
/// </summary>
[Serializable]
public class AIData
{
    /// <summary>
    /// Each private field backs the property of the same name below, and JSON keys bind to those
    /// properties.
    /// </summary>
    private int id;
    private string name;
    private int priority;
    /// <summary>
    /// Condition slots pair an int code with a string parameter; this class applies no meaning or
    /// check to either.
    /// </summary>
    private int conditional1;
    private string con1Param;
    private int conditional2;
    private string con2Param;
    /// <summary>
    /// Kept as a raw int; no range is enforced here.
    /// </summary>
    private int probability;
    private int actionType;
    private string actionParam1;
    private int interruptType;
    private string interruptParam;
    private int interruptActionType;
    private string notes;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public int Priority
    {
        get { return priority; }
        set { priority = value; }
    }

    public int Conditional1
    {
        get { return conditional1; }
        set { conditional1 = value; }
    }

    public string Con1Param
    {
        get { return con1Param; }
        set { con1Param = value; }
    }

    public int Conditional2
    {
        get { return conditional2; }
        set { conditional2 = value; }
    }

    public string Con2Param
    {
        get { return con2Param; }
        set { con2Param = value; }
    }

    public int Probability
    {
        get { return probability; }
        set { probability = value; }
    }

    public int ActionType
    {
        get { return actionType; }
        set { actionType = value; }
    }

    public string ActionParam1
    {
        get { return actionParam1; }
        set { actionParam1 = value; }
    }

    public int InterruptType
    {
        get { return interruptType; }
        set { interruptType = value; }
    }

    public string InterruptParam
    {
        get { return interruptParam; }
        set { interruptParam = value; }
    }

    public int InterruptActionType
    {
        get { return interruptActionType; }
        set { interruptActionType = value; }
    }

    public string Notes
    {
        get { return notes; }
        set { notes = value; }
    }
}
