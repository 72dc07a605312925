/*
 * Routes JSON strings from the Android side to the GarvoBexCallback delegates. GetInstance lazily
 * creates one persistent GameObject carrying this component, and GarvoBexSDK.Init touches it so
 * the receiver exists before native callbacks begin. OnJavaCallback decodes each message, reads
 * methodName and the optional paramList array, and invokes the delegate that matches the name with
 * the first parameter as a string.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GarvoBex
{
    /// <summary>
    /// Receiver for messages sent from Java; the object name "GarvoBexGameObject" must match what
    /// the native side targets.
    /// </summary>
    public class GarvoBexGameObject : MonoBehaviour
    {
        public static GarvoBexGameObject GetInstance
        {
            get
            {
                // Unity's overloaded == is also true for a destroyed component, so a fresh
                // receiver is built in that case too.
                if (_instance == null)
                {
                    GameObject receiver = new GameObject("GarvoBexGameObject");
                    // Keeps the receiver alive across scene loads so native callbacks can still
                    // reach it.
                    DontDestroyOnLoad(receiver);
                    _instance = receiver.AddComponent<GarvoBexGameObject>();
                }

                return _instance;
            }
        }
        private static GarvoBexGameObject _instance = null;

        public void OnJavaCallback(string message)
        {
            Debug.Log(message);
            // The direct cast assumes the top-level JSON value is an object; a decoded array or
            // scalar makes the cast throw.
            Hashtable hashtable = (Hashtable) MiniJSON.jsonDecode(message);
            if (hashtable.Contains("methodName"))
            {
                string methodName = (string) hashtable["methodName"];

                Debug.Log(methodName);

                // Starts as an empty list, so a message without paramList reaches the dispatch
                // with Count 0. If paramList is present but is not an array, the as cast leaves it
                // null, and the ?. checks below handle that.
                ArrayList paramList = new ArrayList();
                if (hashtable.Contains("paramList"))
                {
                    paramList = hashtable["paramList"] as ArrayList;
                    if (paramList != null)
                    {
                        Debug.Log("参数数量" + paramList.Count);
                    }
                    else
                    {
                        Debug.Log("没有参数");
                    }
                }

                // Names are matched exactly and case-sensitively. An unknown methodName is logged
                // and otherwise ignored.
                if (methodName == "RewardVerifyComplete")
                {
                    if (GarvoBexCallback.RewardVerifyCompleteCallback != null)
                    {
                        // The check is false for both a null and an empty list, so a message
                        // without parameters never fires the callback. For example,
                        // {"methodName":"RewardVerifyComplete","paramList":["abc"]} calls the
                        // delegate with "abc", while a non-string first element arrives as null.
                        if (paramList?.Count > 0)
                        {
                            GarvoBexCallback.RewardVerifyCompleteCallback(paramList[0] as string);
                        }
                    }
                }

                else if (methodName == "InterstitialShow")
                {
                    if (GarvoBexCallback.InterstitialShowCallback != null)
                    {
                        if (paramList?.Count > 0)
                        {
                            GarvoBexCallback.InterstitialShowCallback(paramList[0] as string);
                        }
                    }
                }
                else if (methodName == "RewardVideoError")
                {
                    if (GarvoBexCallback.RewardVideoErrorCallback != null)
                    {
                        if (paramList?.Count > 0)
                        {
                            GarvoBexCallback.RewardVideoErrorCallback(paramList[0] as string);
                        }
                    }
                }
                else if (methodName == "RewardVideoFailed")
                {
                    if (GarvoBexCallback.RewardVideoFailedCallback != null)
                    {
                        if (paramList?.Count > 0)
                        {
                            GarvoBexCallback.RewardVideoFailedCallback(paramList[0] as string);
                        }
                    }
                }
       
            }
        }
    }
}
