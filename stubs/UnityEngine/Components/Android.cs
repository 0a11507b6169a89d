// Stand-in for UnityEngine's Android Java bridge (AndroidJavaObject/Class, AndroidJNI, AndroidJNIHelper).
// When the platform is Android it answers as a plain Java side (the activity's WeChat and toast calls, the voice
// engine, the ReYun analytics); the WeChat results come back next frame through UnitySendMessage to the
// object "Android2Unity" (PhysicsWorld.FixedStep delivers them). On other platforms it throws: there is no JVM.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public struct jvalue
	{
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature = "") { return IntPtr.Zero; }
		public static jvalue[] CreateJNIArgArray(object[] args) { return new jvalue[args.Length]; }
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return IntPtr.Zero; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		private const string Receiver = "Android2Unity";
		private static readonly Queue<(string, string)> s_Messages = new Queue<(string, string)>();
		private readonly string m_Class;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (Application.platform != RuntimePlatform.Android)
			{
				throw new InvalidOperationException("AndroidJavaObject: no Java VM (the platform is not Android)");
			}
			m_Class = className;
		}

		public void Dispose() { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public void Call(string methodName, params object[] args) { Java(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return As<ReturnType>(Java(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Java(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return As<ReturnType>(Java(methodName, args)); }
		public FieldType GetStatic<FieldType>(string fieldName) { return As<FieldType>(Java(fieldName, null)); }

		private static T As<T>(object v) { return v is T t ? t : default(T); }

		// The Java side: class and member name to an answer.
		private object Java(string member, object[] args)
		{
			switch (m_Class + "." + member)
			{
				case "com.unity3d.player.UnityPlayer.currentActivity":
					return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
				case "com.unity3d.player.UnityPlayerActivity.getApplicationContext":
					return new AndroidJavaObject("android.app.Application");
				case "com.unity3d.player.UnityPlayerActivity.isWechatAvilible":
					return true;
				case "com.unity3d.player.UnityPlayerActivity.weiLogin":
					s_Messages.Enqueue(("WeChatLoginCallback", "0|" + OpenId()));
					return null;
				case "com.unity3d.player.UnityPlayerActivity.ShareLink":
					s_Messages.Enqueue(("WeChatShareCallback", "0|shared"));
					return null;
				case "com.unity3d.player.UnityPlayerActivity.ShowToast":
					Debug.Log("[Android toast] " + args[0]);
					return null;
				case "com.tencent.gcloud.voice.GCloudVoiceEngine.getInstance":
					return new AndroidJavaObject(m_Class);
				case "com.tencent.gcloud.voice.GCloudVoiceEngine.init":
					return 0;
				case "com.reyun.sdk.ReYunGame.getDeviceId":
					return SystemInfo.deviceUniqueIdentifier;
				default:
					return null;
			}
		}

		// A WeChat openid fixed for this device.
		private static string OpenId()
		{
			byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes("wechat|" + SystemInfo.deviceUniqueIdentifier));
			return "o" + Convert.ToBase64String(h).Replace('+', '-').Replace('/', '_').TrimEnd('=');
		}

		// UnitySendMessage: hands the queued Java callbacks to the receiver object.
		internal static void Deliver()
		{
			while (s_Messages.Count > 0)
			{
				(string method, string msg) = s_Messages.Dequeue();
				GameObject go = GameObject.Find(Receiver)
					?? Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(m => m.GetType().Name == Receiver)?.gameObject;
				if (go == null)
				{
					Debug.LogError("UnitySendMessage: no object " + Receiver + " for " + method);
					continue;
				}
				go.SendMessage(method, msg);
			}
		}

		internal static void Reset() { s_Messages.Clear(); }
	}
}
