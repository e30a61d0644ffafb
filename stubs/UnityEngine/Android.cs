// Stand-in for Unity's Android Java bridge: UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable.
// Nothing runs on Java: each call is printed as `android: Class.method(args)`; object results are new bridge objects
// named after the method or field they came from; other results are the type's default. ShowBuyBox buys nothing.
using System.Globalization;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        internal readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        static string Arg(object a)
        {
            if (a == null) return "null";
            if (a is AndroidJavaObject o) return o.className;
            return System.Convert.ToString(a, CultureInfo.InvariantCulture);
        }

        T Result<T>(string label, string member, object[] args)
        {
            string[] parts = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < parts.Length; i++) parts[i] = Arg(args[i]);
            Engine.Print("android: " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", parts) + ")"));
            if (member == "ShowBuyBox") Engine.Print("android: purchase box shown, not paid");
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(label);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Result<object>(methodName, methodName, args ?? new object[0]); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, methodName, args ?? new object[0]); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, methodName, args ?? new object[0]); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, fieldName, null); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
