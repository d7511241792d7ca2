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
        // UnityScript truthiness for what the game tests, a loaded asset or null: null is false; an
        // object goes through its type's implicit bool operator (UnityEngine.Object's "destroyed
        // counts as false") if it has one, else it is true.
        public static bool ToBool(object value)
        {
            if (value == null)
            {
                return false;
            }
            for (Type t = value.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == "op_Implicit" && m.ReturnType == typeof(bool))
                    {
                        return (bool)m.Invoke(null, new object[] { value });
                    }
                }
            }
            return true;
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value);
        }

        // Converts a loaded asset or null to toType: null and an asset that already fits stay as
        // they are; any other asset can't be converted.
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsAssignableFrom(value.GetType()))
            {
                return value;
            }
            throw new InvalidCastException("Cannot coerce " + value.GetType().FullName + " to " + toType.FullName + ".");
        }
    }
}
