// Stand-in for Unity's Android Java bridge (stubs/: no Unity, no Android here): every call is printed on standard
// output with its class, method and arguments, and plain values are returned.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_Class;

        public AndroidJavaObject(string className, params object[] args) : this(className, "new AndroidJavaObject(" + className + Args(args, true) + ")") { }
        internal AndroidJavaObject(string className, string printed)
        {
            m_Class = className;
            if (printed != null) Console.Out.WriteLine(printed);
        }

        protected virtual string Kind => "AndroidJavaObject";
        public override string ToString() => Kind + "(" + m_Class + ")";

        static string Arg(object a) => a switch
        {
            null => "null",
            string s => "\"" + s + "\"",
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => a.ToString(),
        };
        static string Args(object[] args, bool leadingComma) =>
            args == null || args.Length == 0 ? "" : (leadingComma ? ", " : "") + string.Join(", ", args.Select(Arg));

        T Invoke<T>(string op, string member, object[] args)
        {
            Console.Out.WriteLine(this + "." + op + " " + member + (args == null ? "" : "(" + Args(args, false) + ")"));
            // String results are made up. GetStatic gives "class.field", and every other call
            // gives an empty string, where Unity returns the Java value.
            if (typeof(T) == typeof(string)) return (T)(object)(op == "GetStatic" || op == "Get" ? m_Class + "." + member : string.Empty);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_Class + "." + member, (string)null);
            return default;
        }

        public void Call(string methodName, params object[] args) => Invoke<object>("Call", methodName, args);
        public T Call<T>(string methodName, params object[] args) => Invoke<T>("Call", methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Invoke<T>("CallStatic", methodName, args);
        public T GetStatic<T>(string fieldName) => Invoke<T>("GetStatic", fieldName, null);

        /// <summary>
        /// Does nothing, while Unity's Dispose releases the underlying Java object reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, (string)null) { }
        protected override string Kind => "AndroidJavaClass";
    }
}
