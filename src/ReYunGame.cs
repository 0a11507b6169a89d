/*
 * A lazily created persistent singleton that wraps the static methods of the SDK's Java class.
 * Each call opens the class in a using block, converts enum parameters to their member names and
 * forwards the arguments. The argument order is sometimes not the C# parameter order.
 * Game_SetEvent copies a dictionary into a java.util.HashMap through raw JNI put calls. Everything
 * here needs the Android player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReYunGame : MonoBehaviour
{
    private static ReYunGame _instance = null;

    /// <summary>
    /// Returns the existing component in the scene, or creates a GameObject named "ReYunGame" with
    /// one; Unity's bool conversion treats a destroyed component as missing.
    /// </summary>
    public static ReYunGame Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(ReYunGame)) as ReYunGame;
                if (!_instance)
                {
                    GameObject container = new GameObject("ReYunGame");
                    _instance = container.AddComponent(typeof(ReYunGame)) as ReYunGame;
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        // Keeps the component's GameObject alive across scene loads.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 获取android中的上下文
    /// </summary>
    /// <returns></returns>
    public static AndroidJavaObject getApplicationContext()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))//获取unity中的android上下文
        {
            using (AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return context.Call<AndroidJavaObject>("getApplicationContext");
            }
        }
    }

    //初始化
    public void Game_Init(string appId, string channelId)
    {
        //appId 应用标识ID，渠道标识ID
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            // Passes the application context, then appId and channelId.
            jc.CallStatic("initWithKeyAndChannelId", getApplicationContext(), appId, channelId);
        }
        DebugGame.Log("热云初始化！", DebugColor.Custom_SkyBlue);
    }

    //注册
    public void Game_Register(string account, Gender gender, string age, string serverId, string accountType, string rolename)
    {
        //account 账号ID，gender 用户性别，age 用户年龄，serverId 服务器ID
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            // Enum.GetName sends the member name, so Gender.reyun_f arrives as "reyun_f".
            string sex = Enum.GetName(typeof(Gender), gender);
            // The Java order is account, accountType, sex, age, serverId, rolename.
            jc.CallStatic("setNRegisterWithAccountID", account, accountType, sex, age, serverId, rolename);
        }
        DebugGame.Log("热云注册调用！", DebugColor.Custom_SkyBlue);
    }

    //登录
    public void Game_Login(string account, Gender genders, string age, string serverId, int level, string rolename)
    {
        //account 账号ID，gender 用户性别，age 用户年龄，serverId 服务器ID
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            string sex = Enum.GetName(typeof(Gender), genders);
            // The Java order is account, level, serverId, rolename, sex, age.
            jc.CallStatic("setNLoginWithAccountID", account, level, serverId, rolename, sex, age);
        }
        DebugGame.Log("热云登录记录！", DebugColor.Custom_SkyBlue);
    }

    //充值请求
    public void Game_SetPaymentStart(string transactionId, string paymentType, string currencyType, float currencyAmount, float virtualCoinAmount, string iapName, int iapAmount)
    {
        //transactionId 交易ID，paymentType 支付类型，currencyType 货币类型，currencyAmount 货币数量，virtualCoinAmount 虚拟币数量，iapName 商品名称，iapAmount 道具数量
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            // Same order as the parameters; setPayment below adds level at the end.
            jc.CallStatic("setPaymentStart", transactionId, paymentType, currencyType, currencyAmount, virtualCoinAmount, iapName, iapAmount);
        }
    }

    //充值成功
    public void Game_SetPayment(string transactionId, string paymentType, string currencyType, float currencyAmount, float virtualCoinAmount, string iapName, int iapAmount, int level)
    {
        //transactionId 交易ID，paymentType 支付类型，currencyType 货币类型，currencyAmount 货币数量，virtualCoinAmount 虚拟币数量，iapName 商品名称，iapAmount 道具数量
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            jc.CallStatic("setPayment", transactionId, paymentType, currencyType, currencyAmount, virtualCoinAmount, iapName, iapAmount, level);
        }
    }

    //记录用户的虚拟币经济行为
    public void Game_SetEconomy(string itemName, int itemAmount, float itemTotalPrice)
    {
        //itemName 道具名称，itemAmount 道具数量，itemTotalPrice 道具总价格
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            jc.CallStatic("setEconomy", itemName, itemAmount, itemTotalPrice);
        }
    }

    /// <summary>
    ///  记录用户的任务事件
    /// </summary>
    /// <param name="questId">任务ID</param>
    /// <param name="questStatu">任务状态</param>
    /// <param name="questType">任务类型</param>
    public void Game_Quest(string questId, QuestStatus questStatu, string questType)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            // Sends the status name, such as "reyun_done", not its number.
            string statu = Enum.GetName(typeof(QuestStatus), questStatu);
            jc.CallStatic("setNQuest", questId, statu, questType);
        }
    }

    /// <summary>
    /// 记录用户的自定义事件
    /// </summary>
    /// <param name="eventName">事件名称,不支持特殊字符null</param>
    /// <param name="dict">事件参数,不支持特殊字符null</param>
    public void Game_SetEvent(string eventName, Dictionary<string, string> dict)
    {
        // With no dictionary, a null map is passed to setEvent.
        if (dict == null)
        {
            using (AndroidJavaClass gameEvent = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
            {
                gameEvent.CallStatic("setEvent", eventName, null);
            }
        }
        else
        {
            using (AndroidJavaClass gameEvent = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
            {
                using (AndroidJavaObject gmap = new AndroidJavaObject("java.util.HashMap"))
                {
                    // The put method id is resolved once, and the two-element args array is reused
                    // for every pair.
                    var methodPut = AndroidJNIHelper.GetMethodID(gmap.GetRawClass(), "put",
                        "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

                    object[] args = new object[2];
                    foreach (KeyValuePair<string, string> kv in dict)
                    {
                        // Each key and value is wrapped as a java.lang.String and disposed right
                        // after put; put's return value is ignored.
                        using (AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kv.Key))
                        {
                            using (AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kv.Value))
                            {
                                args[0] = k;
                                args[1] = v;
                                AndroidJNI.CallObjectMethod(gmap.GetRawObject(), methodPut, AndroidJNIHelper.CreateJNIArgArray(args));
                            }
                        }
                    }

                    // The filled map is passed, then disposed when the outer using ends.
                    gameEvent.CallStatic("setEvent", eventName, gmap);
                }
            }
        }
    }

    /// <summary>
    /// 获取设备ID  只有集成了sdk才能够取到设备ID，推荐产品在集成sdk初始化成功之后调用
    /// </summary>
    /// <returns>设备ID</returns>
    public string Game_getDeviceId()
    {
        string gameResult = "unkonow";
        using (AndroidJavaClass gameEvent = new AndroidJavaClass("com.reyun.sdk.ReYunGame"))
        {
            // The string comes straight from the Java getDeviceId call.
            gameResult = gameEvent.CallStatic<string>("getDeviceId");
            return gameResult;
        }
    }

    public void Game_setPrintLog(bool print)
    {
    }

    //性别
    public enum Gender
    {
        /// <summary>
        /// Only the names reach Java; these numbers are never sent.
        /// </summary>
        reyun_m = 0,
        reyun_f = 1,
        reyun_o = 2,
    }

    //状态
    public enum QuestStatus
    {
        reyun_start = 0,
        reyun_done = 1,
        reyun_fail = 2,
    }

    //结构
    public struct strutDict
    {
        public string key;

        public string value;
    }
}
