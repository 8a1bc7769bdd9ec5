// Stands in for Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): a Java class name is
// resolved to the C# stand-in of the same full name (stubs/Android) and its members are called by name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        internal Type type;
        internal object instance;

        internal AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            type = findClass(className);
            instance = Activator.CreateInstance(type, unwrap(args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            // A public static property of that name is read when no such field exists, which
            // Unity, reading only Java static fields, has no counterpart for.
            return toResult<T>(field != null ? field.GetValue(null) : type.GetProperty(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            invoke(null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return toResult<T>(invoke(null, methodName, args));
        }

        public void Call(string methodName, params object[] args)
        {
            invoke(instance, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return toResult<T>(invoke(instance, methodName, args));
        }

        // nothing to release: there is no Java reference behind the stand-in
        public void Dispose()
        {
        }

        internal static Type findClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(className);
                if (t != null)
                    return t;
            }
            // Here a missing class throws TypeLoadException, while Unity throws
            // AndroidJavaException with a java.lang.ClassNotFoundException message.
            throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }

        // the method is chosen by name and argument count, as the arguments' Java signature would pick it
        object invoke(object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    return m.Invoke(target, unwrap(args));
            }
            throw new MissingMethodException(type.FullName, methodName);
        }

        static object[] unwrap(object[] args)
        {
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject o = args[i] as AndroidJavaObject;
                result[i] = o != null ? o.instance : args[i];
            }
            return result;
        }

        static T toResult<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                if (value == null)
                    return default(T);
                AndroidJavaObject o = new AndroidJavaObject();
                o.type = value.GetType();
                o.instance = value;
                return (T)(object)o;
            }
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = findClass(className);
        }
    }
}
