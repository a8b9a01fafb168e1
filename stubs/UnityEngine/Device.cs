// A stand-in of the Unity engine's Application, Handheld, AndroidJavaObject and AndroidJavaClass, keeping state only: each call prints one line saying what the device or the Android side was asked to do.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld.Vibrate");
        }
    }

    /// <summary>A Java object on the Android side: each call is printed as "Android: class.method(args)".</summary>
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        protected static string Describe(string className, string methodName, object[] args)
        {
            string list = args == null ? "" : string.Join(", ", args.Select(a => a == null ? "null" : a is string s ? "\"" + s + "\"" : a.ToString()));
            return "Android: " + className + "." + methodName + "(" + list + ")";
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(Describe(m_ClassName, methodName, args));
        }

        /// <summary>A static call; an AndroidJavaObject answer is a new object of the same class, others are default.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Console.WriteLine(Describe(m_ClassName, methodName, args));
            return Answer<T>();
        }

        T Answer<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_ClassName);
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
