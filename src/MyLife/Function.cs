/*
 * Stores a method by type and name, plus its arguments, so it can be called later through
 * reflection. Function runs the call and discards the result. Function<T> returns the result cast
 * to T and, for methods marked with UserDataAttribute, can supply its stored UserData as the first
 * argument.
 */
using System.Reflection;

namespace MyLife
{
    /// <summary>
    /// 记录一个含有多个参数方法的类
    /// </summary>
    public class Function
    {
        public System.Type Type;
        public string MethodName;
        public object[] Parameters;

        public Function(System.Type type, string methodName, object[] parameters)
        {
            Type = type;
            MethodName = methodName;
            Parameters = parameters;
        }

        public void Invoke(object obj = null)
        {
            if (string.IsNullOrEmpty(MethodName))
            {
                return;
            }

            // GetMethod finds public methods only; an unknown name does nothing.
            MethodInfo mi = Type.GetMethod(MethodName);
            if (mi != null)
            {
                mi.Invoke(obj, Parameters);
            }
        }
    }

    public class Function<T>
    {
        public System.Type Type;
        public string MethodName;
        public object[] Parameters;
        public object UserData;

        public Function()
        {
        }

        public Function(System.Type type, string methodName, object[] parameters, object userData = null)
        {
            Type = type;
            MethodName = methodName;
            Parameters = parameters;
            UserData = userData;
        }

        public bool IsNull()
        {
            return string.IsNullOrEmpty(MethodName);
        }

        /// <summary>
        /// Pass the target instance for instance methods, or leave it null for static ones.
        /// </summary>
        public T Invoke(object obj = null)
        {
            if (string.IsNullOrEmpty(MethodName))
            {
                return default(T);
            }

            MethodInfo mi = Type.GetMethod(MethodName);
            if (mi != null)
            {
                if (mi.GetCustomAttribute(typeof(UserDataAttribute)) != null)
                {
                    ParameterInfo[] parameterInfos = mi.GetParameters();
                    if (parameterInfos.Length > 0)
                    {
                        // The substitution happens only when the first parameter type exactly
                        // matches UserData's runtime type and the first argument slot is empty. It
                        // writes into the Parameters array itself, so later calls find that slot
                        // filled and pass the same object.
                        if (parameterInfos[0].ParameterType == UserData?.GetType() && Parameters.Length > 0 && Parameters[0] == null)
                        {
                            Parameters[0] = UserData;
                            return (T) mi.Invoke(obj, Parameters);
                        }
                    }
                }

                return (T) mi.Invoke(obj, Parameters);
            }

            return default(T);
        }
    }
}
