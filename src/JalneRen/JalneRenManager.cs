/*
 * Lazy singleton that bridges to a second Android Java class for initialisation and exit. Instance
 * creates the object on first access, and the constructor stores the AndroidJavaClass handle in a
 * static field. Init and Exit call the Java static methods of the same names, or log an error when
 * the handle is null.
 */
using UnityEngine;

namespace JalneRen
{
    public class JalneRenManager
    {
        private static JalneRenManager m_Instance;
        
        private static AndroidJavaClass s_Jc;

        private static readonly string JavaClassName = "com.zenlelin.marketmanager.MarketManager";

        private static readonly string JavaClassStaticMethod_InitSdk = "Init";
        private static readonly string JavaClassStaticMethod_Exit = "Exit";

        public JalneRenManager()
        {
            s_Jc = new AndroidJavaClass(JavaClassName);
        }

        public static JalneRenManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new JalneRenManager();
                }

                return m_Instance;
            }
        }

        public void Init(MarketsPlatform platform, string appId)
        {
            if (s_Jc != null)
            {
                // MarketsPlatform is sent by member name through ToString, not by number.
                s_Jc.CallStatic(JavaClassStaticMethod_InitSdk, platform.ToString(), appId);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }

        public void Exit()
        {
            if (s_Jc != null)
            {
                // Takes no arguments; only the named Java static method is invoked.
                s_Jc.CallStatic(JavaClassStaticMethod_Exit);
            }
            else
            {
                Debug.LogError("AndroidJavaClass is null");
            }
        }
    }
}
