// Stand-in for the Unity engine (UnityEngine): finds message and callback methods by name, most derived class first.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messenger
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        static MethodInfo Find(Type type, string name, object value)
        {
            var key = (type, name, value?.GetType());
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) none = m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) found = m;
                }
                found = found ?? none;
            }
            cache[key] = found;
            return found;
        }

        public static bool Has(Type type, string name) { return Find(type, name, null) != null; }

        public static bool Invoke(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name, value);
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + target.GetType().Name + "." + name + ": " + e.InnerException);
            }
            return true;
        }

        public static void Check(bool received, string name, SendMessageOptions options, GameObject go)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
            }
        }
    }
}
