// Stand-in for Unity's bridge to Java (AndroidJavaClass, AndroidJavaObject): only the members the game
// calls. It calls by name into the C# classes of JavaSide.cs, which stand in for the Android side.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly object target;
        internal readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        static object Wrap(object value)
        {
            return value == null || value.GetType().IsPrimitive || value is string ? value : new AndroidJavaObject(value, value.GetType());
        }

        static object Unwrap(object value)
        {
            return value is AndroidJavaObject ? ((AndroidJavaObject)value).target : value;
        }

        object Invoke(string methodName, object[] args)
        {
            object[] values = System.Array.ConvertAll(args ?? new object[0], Unwrap);
            MethodInfo method = type.GetMethod(methodName, System.Array.ConvertAll(values, v => v.GetType()));
            if (method == null)
                throw new MissingMethodException(type.FullName, methodName);
            return Wrap(method.Invoke(target, values));
        }

        object Field(string fieldName)
        {
            FieldInfo field = type.GetField(fieldName);
            if (field == null)
                throw new MissingFieldException(type.FullName, fieldName);
            return Wrap(field.GetValue(target));
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName, args);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return (FieldType)Field(fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)Field(fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The name is looked up as a C# type in this assembly rather than as a Java class, and a
        /// name with no such type throws TypeLoadException carrying Java's message, where Unity
        /// throws AndroidJavaException.
        /// </summary>
        public AndroidJavaClass(string className)
            : base(null, typeof(AndroidJavaObject).Assembly.GetType(className))
        {
            if (type == null)
                throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }
    }
}
