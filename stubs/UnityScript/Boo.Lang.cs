// Stand-in for the Boo.Lang and Boo.Lang.Runtime runtime libraries, holding only the members the game calls.
using System;
using System.Reflection;

namespace Boo.Lang
{
    // The game only writes `using Boo.Lang;` and uses no type from it; C# needs at least one type
    // in a namespace for that using directive to compile, so this empty class keeps it alive.
    internal static class NamespaceAnchor
    {
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // UnityScript truthiness: null is false, bools are themselves, numbers are true when
        // nonzero, strings when non-empty; other objects go through their implicit bool operator
        // (UnityEngine.Object's "destroyed counts as false") if their type has one, else true.
        public static bool ToBool(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is bool b)
            {
                return b;
            }
            if (value is string s)
            {
                return s.Length != 0;
            }
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Char:
                    return (char)value != '\0';
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    if (value is Enum)
                    {
                        break;
                    }
                    return Convert.ToDouble(value) != 0.0;
            }
            if (value is Enum)
            {
                return Convert.ToInt64(value) != 0;
            }
            MethodInfo toBool = FindConversion(value.GetType(), value.GetType(), typeof(bool), false);
            if (toBool != null)
            {
                return (bool)toBool.Invoke(null, new object[] { value });
            }
            return true;
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value);
        }

        // Converts value to toType: unchanged when it already fits, else through a user-defined
        // implicit or explicit operator on either type, else through IConvertible.
        public static object Coerce(object value, Type toType)
        {
            if (value == null)
            {
                return null;
            }
            Type fromType = value.GetType();
            if (toType.IsAssignableFrom(fromType))
            {
                return value;
            }
            MethodInfo op = FindConversion(fromType, fromType, toType, true);
            if (op == null)
            {
                op = FindConversion(toType, fromType, toType, true);
            }
            if (op != null)
            {
                return op.Invoke(null, new object[] { value });
            }
            if (value is IConvertible)
            {
                Type target = Nullable.GetUnderlyingType(toType) ?? toType;
                if (target.IsEnum)
                {
                    return Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target)));
                }
                return Convert.ChangeType(value, target);
            }
            throw new InvalidCastException("Cannot coerce " + fromType.FullName + " to " + toType.FullName + ".");
        }

        public static string op_Addition(string lhs, object rhs)
        {
            // Like C#'s string +: null appends nothing; an enum appends its name ("_" + MLType.EN
            // gives "_EN").
            return lhs + (rhs == null ? string.Empty : rhs.ToString());
        }

        public static string op_Addition(string lhs, string rhs)
        {
            return lhs + rhs;
        }

        // Looks through declaringType and its base types for a static op_Implicit (and op_Explicit
        // when allowExplicit) that accepts a fromType value and returns toType.
        private static MethodInfo FindConversion(Type declaringType, Type fromType, Type toType, bool allowExplicit)
        {
            for (Type t = declaringType; t != null; t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                foreach (MethodInfo m in methods)
                {
                    if (m.Name != "op_Implicit" && !(allowExplicit && m.Name == "op_Explicit"))
                    {
                        continue;
                    }
                    if (m.ReturnType != toType)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(fromType))
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
