// Stand-in for Unity's Android bridge (AndroidJavaClass/Object/Proxy): calls the C# stand-ins of Java classes by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object instance;

        internal AndroidJavaObject(object instance)
        {
            this.instance = instance;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Run(instance.GetType(), instance, methodName, args));
        }

        public void Call(string methodName, params object[] args)
        {
            Run(instance.GetType(), instance, methodName, args);
        }

        // Finds the public method of that name and argument count; wrapped objects go in unwrapped.
        internal static object Run(Type type, object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // First throws InvalidOperationException when no method matches, where Unity raises an
            // AndroidJavaException.
            MethodInfo method = type.GetMethods(flags).First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            object[] plain = args.Select(a => a is AndroidJavaObject o ? o.instance : a).ToArray();
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, plain, null);
        }

        internal static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return value == null ? default(T) : (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }
    }

    public class AndroidJavaClass
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className, true);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidJavaObject.Run(type, null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return AndroidJavaObject.Result<T>(AndroidJavaObject.Run(type, null, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return AndroidJavaObject.Result<T>(type.GetField(fieldName).GetValue(null));
        }
    }

    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is ignored, whereas Unity uses it to build the Java proxy object.
        /// </summary>
        public AndroidJavaProxy(string javaInterface)
        {
        }

        // The Java side calls back through here; the proxy's own methods are found by name and argument count.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as AndroidJavaObject;
        }
    }
}
