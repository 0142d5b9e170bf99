// Stand-in for the Android device (not Unity's code): each Java call prints one line,
// "java: <class>.<member>(<args>)". An object result is a new AndroidJavaObject, a string result
// is the member's own name, a number is 0; java.io.File's exists answers from the file system.
// The cross-promotion ad dictionary holds CrossPromotionAds ads, none unless a test's own call sets
// it: each a blank PNG from the engine stand-in's encoder and the id index + 1.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const string CrossPromotionDictionary = "com.CrossPromotionUnity.ads.button_dictionary.ButtonImageDictionary";

        /// <summary>How many ads the cross-promotion dictionary holds; Engine.Reset empties it.</summary>
        public static int CrossPromotionAds;

        readonly string className;
        readonly object[] args;

        public AndroidJavaObject(string className, params object[] args) : this(className, args, true) { }

        internal AndroidJavaObject(string className, object[] args, bool print)
        {
            this.className = className;
            this.args = args ?? new object[0];
            if (print) Print("<init>", this.args);
        }

        public override string ToString() => className;

        void Print(string member, object[] values) =>
            Console.WriteLine("java: " + className + "." + member + "(" + string.Join(", ", (values ?? new object[] { null }).Select(Format)) + ")");

        static string Format(object value) =>
            value == null ? "null" : value is Array a ? "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]" : value.ToString();

        T Result<T>(string member, object[] values)
        {
            Print(member, values);
            if (typeof(T) == typeof(bool) && className == "java.io.File" && member == "exists")
                return (T)(object)File.Exists(args[0] as string ?? "");
            if (className == CrossPromotionDictionary)
            {
                if (member == "getSize") return (T)(object)CrossPromotionAds;
                if (member == "getAdsButtonImage") return (T)(object)new Texture2D(128, 128, TextureFormat.BGRA32, false).EncodeToPNG();
                if (member == "getAdsID") return (T)(object)((int)values[0] + 1L);
            }
            return Make<T>(member);
        }

        static T Make<T>(string member) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member, null, false)
            : typeof(T) == typeof(string) ? (T)(object)member : default;

        public void Call(string methodName, params object[] args) => Print(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("java: " + className + "." + fieldName);
            return Make<T>(fieldName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null, false) { }
    }

    public static class AndroidJNI
    {
        const int ApiLevel = 29;

        public static IntPtr FindClass(string name) => new IntPtr(1);
        public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) => new IntPtr(1);
        public static int GetStaticIntField(IntPtr clazz, IntPtr fieldID) => ApiLevel;
    }
}
