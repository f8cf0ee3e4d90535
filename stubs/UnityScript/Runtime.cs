// Stand-in for the runtime of Unity's old script language (UnityScript.Lang and
// Boo.Lang.Runtime): the dynamic Array and the late-bound calls that converted scripts make, done
// by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityScript.Lang
{
    /// <summary>
    /// Imitates the UnityScript and Boo runtimes. Array wraps a list of objects, and
    /// RuntimeServices finds methods, properties, fields and indexers by reflection at run time,
    /// converting values with Coerce to the parameter, property or field type.
    /// </summary>
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();
        public Array() { }
        public Array(params object[] values) { items.AddRange(values); }
        public Array(IEnumerable values) { foreach (object v in values) items.Add(v); }
        public static implicit operator Array(System.Array a) => new Array((IEnumerable)a);

        public object this[int i] { get => items[i]; set => items[i] = value; }
        public int Count => items.Count;
        public void Add(object v) => items.Add(v);
        public int Push(object v) { items.Add(v); return items.Count; }
        public Array Concat(ICollection more)
        {
            var a = new Array(items);
            foreach (object v in more) a.Add(v);
            return a;
        }
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public static class UnityBuiltins
    {
        // Like JavaScript's: the leading number of the text, 0 when there is none.
        public static int parseInt(string s)
        {
            var m = System.Text.RegularExpressions.Regex.Match(s ?? "", @"^\s*[-+]?\d+");
            return m.Success && int.TryParse(m.Value, out int i) ? i : 0;
        }
        public static float parseFloat(string s)
        {
            var m = System.Text.RegularExpressions.Regex.Match(s ?? "", @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
            return m.Success ? float.Parse(m.Value, CultureInfo.InvariantCulture) : float.NaN;
        }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) => a.Length;
    }

    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name) => Boo.Lang.Runtime.RuntimeServices.GetProperty(target, name);
        public static object Invoke(object target, string name, object[] args, Type scriptBase) => Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Calls the method of that name that takes the arguments; missing optional parameters
        // take their defaults.
        public static object Invoke(object target, string name, object[] args)
        {
            MethodInfo m = target.GetType().GetMethods(Any).Where(x => x.Name == name)
                .FirstOrDefault(x => x.GetParameters().Length >= args.Length && x.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (m == null) throw new MissingMethodException(target.GetType().Name, name);
            var ps = m.GetParameters();
            object[] full = ps.Select((p, i) => i < args.Length ? Coerce(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            try { return m.Invoke(target, full); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static object GetProperty(object target, string name)
        {
            Type t = target.GetType();
            PropertyInfo p = t.GetProperty(name, Any);
            if (p != null) return p.GetValue(target);
            FieldInfo f = t.GetField(name, Any);
            if (f != null) return f.GetValue(target);
            throw new MissingMemberException(t.Name, name);
        }

        public static object SetProperty(object target, string name, object value)
        {
            Type t = target.GetType();
            PropertyInfo p = t.GetProperty(name, Any);
            if (p != null) p.SetValue(target, Coerce(value, p.PropertyType));
            else
            {
                FieldInfo f = t.GetField(name, Any) ?? throw new MissingMemberException(t.Name, name);
                f.SetValue(target, Coerce(value, f.FieldType));
            }
            return value;
        }

        // target[args] for arrays, lists and the script Array; name names a member to index
        // instead (empty for the target itself).
        public static object GetSlice(object target, string name, object[] args)
        {
            if (!string.IsNullOrEmpty(name)) target = GetProperty(target, name);
            int i = UnboxInt32(args[0]);
            return target switch
            {
                System.Array a => a.GetValue(i),
                IList l => l[i],
                UnityScript.Lang.Array u => u[i],
                _ => throw new InvalidCastException("Cannot index " + target.GetType().Name)
            };
        }

        public static object Coerce(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value)) return value;
            if (to == typeof(string)) return value.ToString();
            if (to == typeof(UnityScript.Lang.Array) && value is IEnumerable e) return new UnityScript.Lang.Array(e);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) return Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
            return value;
        }

        public static int UnboxInt32(object o) => o is int i ? i : Convert.ToInt32(o, CultureInfo.InvariantCulture);
        public static string op_Addition(string a, string b) => a + b;
    }
}
