// Stand-in for Unity's Android Java bridge: a plain device with no Java behind it, so calls give empty answers.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public T Call<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return Empty<T>();
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Empty<T>();
		}

		static T Empty<T>()
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
