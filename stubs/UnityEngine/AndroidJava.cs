// Stand-in for Unity's Android bridge: reaches the C# stand-in (namespace Android) of a Java class by its simple name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private const BindingFlags Reach = BindingFlags.Public | BindingFlags.DoNotWrapExceptions;
        private readonly Type _type;
        private readonly object _target;

        public AndroidJavaObject(string className, params object[] args) : this(Find(className), null)
        {
            _target = Activator.CreateInstance(_type, Unwrap(args));
        }

        protected AndroidJavaObject(Type type, object target)
        {
            _type = type;
            _target = target;
        }

        protected static Type Find(string className)
        {
            // Takes only the text after the last dot and maps it into the C# namespace Android, so
            // the package is ignored. Unity resolves the full Java class name through JNI.
            var name = "Android." + className.Substring(className.LastIndexOf('.') + 1).Replace('$', '+');
            return typeof(AndroidJavaObject).Assembly.GetType(name)
                   ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        private static object[] Unwrap(object[] args)
        {
            return args?.Select(a => a is AndroidJavaObject o ? o._target : a).ToArray();
        }

        protected T Invoke<T>(string name, BindingFlags flags, object[] args)
        {
            object result;
            try
            {
                result = _type.InvokeMember(name, flags | Reach, null, _target, Unwrap(args));
            }
            catch (MissingMemberException e)
            {
                throw new AndroidJavaException(e.Message);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T) (object) (result == null ? null : new AndroidJavaObject(result.GetType(), result));
            }
            return (T) result;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke<object>(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance, args);
        }

        /// <summary>
        /// Empty in this stub. Unity's Dispose releases the Java reference the object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Find(className), null)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke<object>(methodName, BindingFlags.InvokeMethod | BindingFlags.Static, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Invoke<T>(methodName, BindingFlags.InvokeMethod | BindingFlags.Static, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Invoke<T>(fieldName, BindingFlags.GetField | BindingFlags.GetProperty | BindingFlags.Static, null);
        }
    }

    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is ignored here. Unity builds a Java proxy that implements that
        /// interface.
        /// </summary>
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public object Invoke(string methodName, params object[] args)
        {
            return GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions, null, this, args);
        }
    }
}
