/*
 * Keeps the player's currency amounts in a dictionary keyed by currency type. It is filled from
 * the server's list reply and adjusted locally afterwards. Lookups return 0 for unknown types.
 * OnGetCurrency replaces the whole map, then refreshes the daily quest window's activity score if
 * that window is open.
 */
using System.Collections.Generic;

public class MgrCurrency : BaseMgrSingleton<MgrCurrency>
{
    public Dictionary<int, int> currencyList = new Dictionary<int, int>();

    public void Init()
    {
        OnRequestList();
    }

    public void InitLogout()
    {
        currencyList.Clear();
    }

    /// <summary>
    /// Reads currency type 3. The setter only changes an existing entry and ignores the value when
    /// type 3 is absent, unlike SetCurrencyValueByCurrencyType, which adds the entry.
    /// </summary>
    public int ActivityScore
    {
        get
        {
            if (currencyList.ContainsKey(3))
            {
                return currencyList[3];
            }
            else
            {
                return 0;
            }
        }
        set
        {
            if (currencyList.ContainsKey(3))
            {
                currencyList[3] = value;
            }
        }
    }

    public int GetCurrencyValueByCurrencyType(int _currencyType)
    {
        if (currencyList.ContainsKey(_currencyType))
        {
            return currencyList[_currencyType];
        }
        return 0;
    }

    public void SetCurrencyValueByCurrencyType(int _currencyType, int _currencyValue)
    {
        if (currencyList.ContainsKey(_currencyType))
        {
            currencyList[_currencyType] = _currencyValue;
        }
        else
        {
            currencyList.Add(_currencyType, _currencyValue);
        }
    }

    public void OnRequestList()
    {
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyCurrency, IO.Operations.MySubOperationCode.GetList, new JsonValue(), true);
    }

    public void OnGetCurrency(JsonValue jsonData)
    {
        currencyList.Clear();

        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue json = jsonData.Get(i);
            // Dictionary.Add throws an ArgumentException if the reply repeats a currency type.
            currencyList.Add(json.Get("CurrencyType").GetInt(), json.Get("CurrencyCount").GetInt());

        }

        // The refresh happens only when the daily quest window is open.
        if (BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.isOpen)
        {
            BaseWndSingleton<WndDailyQuest, WndDailyQuestMono>.Instance.RefreshActivityScore();
        }
    }

    public bool ThisCurrencyHas(int _currencyType)
    {
        if (currencyList.ContainsKey(_currencyType))
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Adds to an existing amount, so 50 plus 20 gives 70. A missing type starts at the given
    /// count, and a negative count subtracts.
    /// </summary>
    public void AddCurrencyInfo(int _currencyType, int _currencyCount)
    {
        if (currencyList.ContainsKey(_currencyType))
        {
            int currentCount = currencyList[_currencyType];
            currentCount = currentCount + _currencyCount;
            currencyList[_currencyType] = currentCount;
        }
        else
        {
            currencyList.Add(_currencyType, _currencyCount);
        }
    }
}
