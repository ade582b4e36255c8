// Stand-in for the Unity engine's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJNIHelper, jvalue): the device's Java side.
// Rule: a Java class name stands for the loaded .NET type whose FullName is that name (a plug-in's stand-in, or java.util.* in JavaRuntime.cs); its
// members are called by name through reflection, arguments passed unwrapped (the .NET object inside an AndroidJavaObject), a java.lang.String is a
// System.String, and a returned object is wrapped when an AndroidJavaObject is asked for. A class nobody provides is a device without that plug-in:
// every call on it does nothing and answers default(T).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal Type m_type;
        internal object m_object;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className == "java.lang.String")
            {
                m_type = typeof(string);
                m_object = args != null && args.Length > 0 ? Convert.ToString(Unwrap(args[0])) : "";
                return;
            }
            m_type = JavaBridge.FindClass(className);
            if (m_type != null && !m_type.IsAbstract)
            {
                m_object = Activator.CreateInstance(m_type, JavaBridge.UnwrapAll(args));
            }
        }

        internal AndroidJavaObject(object instance)
        {
            m_object = instance;
            m_type = instance == null ? null : instance.GetType();
        }

        internal AndroidJavaObject(Type type)
        {
            m_type = type;
        }

        internal static object Unwrap(object arg)
        {
            AndroidJavaObject j = arg as AndroidJavaObject;
            return j == null ? arg : j.m_object;
        }

        public void Call(string methodName, params object[] args)
        {
            JavaBridge.Invoke(m_type, m_object, methodName, args, false);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return JavaBridge.Convert<ReturnType>(JavaBridge.Invoke(m_type, m_object, methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaBridge.Invoke(m_type, null, methodName, args, true);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return JavaBridge.Convert<ReturnType>(JavaBridge.Invoke(m_type, null, methodName, args, true));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return JavaBridge.Convert<FieldType>(JavaBridge.GetMember(m_type, m_object, fieldName, false));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            JavaBridge.SetMember(m_type, m_object, fieldName, val, false);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return JavaBridge.Convert<FieldType>(JavaBridge.GetMember(m_type, null, fieldName, true));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            JavaBridge.SetMember(m_type, null, fieldName, val, true);
        }

        public IntPtr GetRawObject()
        {
            return JavaBridge.Handle(m_object);
        }

        public IntPtr GetRawClass()
        {
            return JavaBridge.Handle(m_type);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaBridge.FindClass(className))
        {
        }
    }

    public struct jvalue
    {
        public bool z;
        public sbyte b;
        public char c;
        public short s;
        public int i;
        public long j;
        public float f;
        public double d;
        public IntPtr l;
        internal object m_value;
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
        {
            return JavaBridge.Handle(methodName);
        }

        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            jvalue[] result = new jvalue[args == null ? 0 : args.Length];
            for (int n = 0; n < result.Length; n++)
            {
                object v = AndroidJavaObject.Unwrap(args[n]);
                result[n].m_value = v;
                if (v is bool) { result[n].z = (bool)v; }
                else if (v is int) { result[n].i = (int)v; }
                else if (v is long) { result[n].j = (long)v; }
                else if (v is float) { result[n].f = (float)v; }
                else if (v is double) { result[n].d = (double)v; }
                else if (v != null) { result[n].l = JavaBridge.Handle(v); }
            }
            return result;
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return 0;
        }

        public static int DetachCurrentThread()
        {
            return 0;
        }

        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            object target = JavaBridge.FromHandle(obj);
            string method = JavaBridge.FromHandle(methodID) as string;
            if (target == null || method == null)
            {
                return IntPtr.Zero;
            }
            object[] values = new object[args == null ? 0 : args.Length];
            for (int n = 0; n < values.Length; n++)
            {
                values[n] = args[n].m_value;
            }
            return JavaBridge.Handle(JavaBridge.Invoke(target.GetType(), target, method, values, false));
        }
    }

    internal static class JavaBridge
    {
        static readonly Dictionary<object, IntPtr> s_handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<IntPtr, object> s_objects = new Dictionary<IntPtr, object>();
        static long s_next = 1;

        internal static IntPtr Handle(object o)
        {
            if (o == null)
            {
                return IntPtr.Zero;
            }
            lock (s_handles)
            {
                IntPtr h;
                if (!s_handles.TryGetValue(o, out h))
                {
                    h = new IntPtr(s_next++);
                    s_handles[o] = h;
                    s_objects[h] = o;
                }
                return h;
            }
        }

        internal static object FromHandle(IntPtr h)
        {
            lock (s_handles)
            {
                object o;
                return s_objects.TryGetValue(h, out o) ? o : null;
            }
        }

        internal static Type FindClass(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        internal static object[] UnwrapAll(object[] args)
        {
            object[] result = new object[args == null ? 0 : args.Length];
            for (int n = 0; n < result.Length; n++)
            {
                result[n] = AndroidJavaObject.Unwrap(args[n]);
            }
            return result;
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length)
            {
                return false;
            }
            for (int n = 0; n < ps.Length; n++)
            {
                Type pt = ps[n].ParameterType;
                if (args[n] == null ? pt.IsValueType : !pt.IsInstanceOfType(args[n]) && !(pt.IsPrimitive && args[n] is IConvertible))
                {
                    return false;
                }
            }
            return true;
        }

        internal static object Invoke(Type type, object target, string name, object[] args, bool isStatic)
        {
            if (type == null || (!isStatic && target == null))
            {
                return null;
            }
            object[] values = UnwrapAll(args);
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != name || !Fits(ps, values))
                {
                    continue;
                }
                for (int n = 0; n < ps.Length; n++)
                {
                    if (values[n] != null && !ps[n].ParameterType.IsInstanceOfType(values[n]))
                    {
                        values[n] = System.Convert.ChangeType(values[n], ps[n].ParameterType);
                    }
                }
                try
                {
                    return m.Invoke(target, values);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return null;
        }

        internal static object GetMember(Type type, object target, string name, bool isStatic)
        {
            if (type == null || (!isStatic && target == null))
            {
                return null;
            }
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            FieldInfo f = type.GetField(name, flags);
            if (f != null)
            {
                return f.GetValue(target);
            }
            PropertyInfo p = type.GetProperty(name, flags);
            return p == null ? null : p.GetValue(target);
        }

        internal static void SetMember(Type type, object target, string name, object value, bool isStatic)
        {
            if (type == null || (!isStatic && target == null))
            {
                return;
            }
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            value = AndroidJavaObject.Unwrap(value);
            FieldInfo f = type.GetField(name, flags);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
            PropertyInfo p = type.GetProperty(name, flags);
            if (p != null)
            {
                p.SetValue(target, value);
            }
        }

        internal static T Convert<T>(object result)
        {
            if (result == null)
            {
                return default(T);
            }
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) && !(result is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result);
            }
            if (result is T)
            {
                return (T)result;
            }
            if (result is IConvertible && (typeof(T).IsPrimitive || typeof(T) == typeof(string)))
            {
                return (T)System.Convert.ChangeType(result, typeof(T));
            }
            return default(T);
        }
    }
}
