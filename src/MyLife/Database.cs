/*
 * Lazily loads ScriptableObject data from Resources and caches an instantiated copy, so later
 * lookups reuse it and runtime edits do not touch the asset. Databases are keyed by type and
 * loaded from the Database folder under the type's name. Event forests are keyed by name, loaded
 * from Event/Other, and answered with a random Tree.
 */
using System.Collections.Generic;
using Sirenix.Utilities;
using TFramework;
using UnityEngine;


namespace MyLife
{
    //从 Resources 文件夹加载数据，并缓存到内存中。
    public class Database : Singleton<Database>
    {
        private Dictionary<System.Type, ScriptableObject> m_DatabaseDictionary;

        private Dictionary<string, ScriptableObject> m_EventDictionary;

        private Database()
        {
            System.DateTime time = System.DateTime.Now;
            m_DatabaseDictionary = new Dictionary<System.Type, ScriptableObject>();

            m_EventDictionary = new Dictionary<string, ScriptableObject>();
            Debug.Log(time - System.DateTime.Now);
        }

        private T[] LoadAllDatabase<T>(string path) where T : Object
        {
            return Resources.LoadAll<T>(path);
        }

        public T GetDatabase<T>() where T : ScriptableObject
        {
            //若数据库已加载 直接返回
            if (m_DatabaseDictionary.ContainsKey(typeof(T)))
            {
                return m_DatabaseDictionary[typeof(T)] as T;
            }

            // The asset file must carry the class name: GetDatabase<CarDatabase>() loads
            // Database/CarDatabase. A missing asset returns null and is not cached, so the load is
            // tried again on the next call.
            var obj = Resources.Load<ScriptableObject>("Database/" + typeof(T).Name);
            if (obj != null)
            {
                ScriptableObject instance = Object.Instantiate(obj);
                if (instance != null)
                {
                    m_DatabaseDictionary.Add(typeof(T), instance);
                    return instance as T;
                }
            }

            return default(T);
        }

        /// <summary>
        /// 随机取得一个事件。
        /// </summary>
        public Tree GetRandomEvent(string eventTypeName)
        {
            if (m_EventDictionary.ContainsKey(eventTypeName))
            {
                // A cached forest with no trees yields null.
                Forest forest = m_EventDictionary[eventTypeName] as Forest;
                if (forest != null && forest.Trees.Count > 0)
                {
                    return forest.Trees[Utility.Random.GetRandom(forest.Trees.Count)];
                }
            }
            else
            {
                var obj = Resources.Load<Forest>("Event/Other/" + eventTypeName);
                if (obj != null)
                {
                    Forest forest = Object.Instantiate(obj);
                    if (forest != null && forest.Trees.Count > 0)
                    {
                        // Only forests with at least one tree are cached.
                        m_EventDictionary.Add(obj.name, forest);
                        return forest.Trees[Utility.Random.GetRandom(forest.Trees.Count)];
                    }
                }
            }

            return null;
        }
    }
}
