using System;

namespace MyLife
{
    /// <summary>
    /// One shared instance, built on first use through T's non-public parameterless constructor.
    /// Setting mInstance to null makes the next Instance a fresh object.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>
    {
        protected static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return mInstance;
            }
        }
    }
}
