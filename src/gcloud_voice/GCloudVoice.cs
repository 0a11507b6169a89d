/*
 * Hands out one shared voice engine instance, creating it on first request. On Android that first
 * request also initializes the native Java engine through JNI. The Java side receives the
 * application context and the current Unity activity, both taken from UnityPlayer.
 */
using System.Timers;
using UnityEngine;

namespace gcloud_voice
{
    class GCloudVoice
    {
        private static IGCloudVoice instance = null;
        public static IGCloudVoice GetEngine()
        {
            if (instance == null)
            {
                // The C# engine object is created on every platform; only the Java-side setup
                // below is limited to Android.
                instance = new GCloudVoiceEngine();
                if (Application.platform == RuntimePlatform.Android)
                {
                    Debug.Log("GCloudVoice_C# API: Call java from c sharp before");

                    // init
                    AndroidJavaClass oPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    // The current activity and its application context are both passed to the Java
                    // init call.
                    AndroidJavaObject oActivity = oPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject oContext = oActivity.Call<AndroidJavaObject>("getApplicationContext");

                    AndroidJavaClass oEngine = new AndroidJavaClass("com.tencent.gcloud.voice.GCloudVoiceEngine");
                    AndroidJavaObject oInstance = oEngine.CallStatic<AndroidJavaObject>("getInstance");
                    // The init result is only held locally, and the method returns the same
                    // instance whatever it is.
                    int iRet = oInstance.Call<int>("init", oContext, oActivity);
                    Debug.Log("GCloudVoice_C# API: Call java from c sharp after");
                }
            }
            return instance;
        }
    }
}
