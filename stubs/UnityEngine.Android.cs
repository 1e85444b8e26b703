// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject). There is no Java
// side here and the ad service it reaches is not rebuilt: each static call is printed.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public string className;

		public AndroidJavaObject(string className) { this.className = className; }
		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(className + "." + fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
		}
	}
}
