// Stand-in for Unity's Android bridge: the activity (ads, Google+ sign-in, rating, score upload) is a host not rebuilt here; each call prints one line.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("Android " + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)Activator.CreateInstance(typeof(T), className + "." + fieldName);
		}
	}
}
