/*
 * Public static delegate slots that GarvoBexGameObject invokes when a matching Java message
 * arrives; it skips any slot left null.
 */
using System;

namespace GarvoBex
{
    public class GarvoBexCallback
    {
        public static Action<string> RewardVideoFailedCallback;
        public static Action<string> RewardVerifyCompleteCallback = null;

        public static Action<string> RewardVideoErrorCallback;

        public static Action<string> InterstitialShowCallback;
    }
}
