/*
 * Keeps a lazily created GVoiceShareData holder whose roomType and role both default to 1, and on
 * Android sets up the shared voice engine in Awake. The setup registers app info with a timestamp,
 * initializes the engine, and switches it to real-time mode. Only after that path runs is roomType
 * changed to 2.
 */
using UnityEngine;
using gcloud_voice;

public class GVoiceShareData
{
    private static GVoiceShareData instance = null;
    public static GVoiceShareData GetInstance() { if (instance == null) { instance = new GVoiceShareData(); } return instance; }
    public int roomType = 1;
    public int role = 1;
}

public class GVoiceInit : MonoBehaviour
{
    public static GVoiceInit instance;

    [HideInInspector]
    public IGCloudVoice m_voiceengine = null;

    bool InitDown = false;

    void Awake()
    {
        instance = this;
        // The engine is fetched only on Android and only while this component has none, so other
        // platforms leave m_voiceengine null.
        if (Application.platform == RuntimePlatform.Android && m_voiceengine == null)
        {
            m_voiceengine = GCloudVoice.GetEngine();

            // time stamp
            System.TimeSpan ts = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Whole seconds since the Unix epoch in UTC, as a decimal string. Convert.ToInt64
            // rounds the fractional seconds rather than truncating them.
            string timestamp2 = System.Convert.ToInt64(ts.TotalSeconds).ToString();

            m_voiceengine.SetAppInfo("YOUR_APP_ID", "YOUR_APP_KEY", timestamp2);
            m_voiceengine.Init();
            InitDown = true;

            m_voiceengine.SetMode(GCloudVoiceMode.RealTime);
            // Other platforms leave roomType at its default of 1.
            GVoiceShareData.GetInstance().roomType = 2;
        }
    }
}
