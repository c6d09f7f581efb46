// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject/AndroidJNI) as the game's Android activity: calls are recorded and answer defaults; billing answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// <summary>Every call made on the activity: class, method and arguments.</summary>
		public static readonly List<string> Calls = new List<string>();
		/// <summary>Billing answers unpaid; only a test's own call may set this so that the next purchase answers paid.</summary>
		public static bool TestPurchasePaid;

		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string method, params object[] args)
		{
			Calls.Add(className + "." + method + "(" + string.Join(",", args) + ")");
			if (method == "Purchase" && args.Length >= 4)
			{
				// args: product id, answering object, success method, cancel method[, sender]; paid answers the store's "receipt;orderId" token
				bool paid = TestPurchasePaid;
				TestPurchasePaid = false;
				GameObject.Find((string)args[1]).SendMessage((string)args[paid ? 2 : 3], (object)(paid ? "receipt-" + args[0] + ";order-" + args[0] : (string)args[0]));
			}
		}

		public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
		public T CallStatic<T>(string method, params object[] args) { Calls.Add(className + "." + method); return default(T); }
		public void CallStatic(string method, params object[] args) { Calls.Add(className + "." + method); }
		public T GetStatic<T>(string field)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + field);
			return default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
