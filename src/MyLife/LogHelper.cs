/*
 * Serves as the log hook that AppConfigure.LogEnable subscribes. It copies errors, exceptions and
 * asserts, with a timestamp and stack trace, into HistoryRecord as red rich text. Warnings and
 * ordinary logs are ignored.
 */
using UnityEngine;
using System;

namespace MyLife
{
    public class LogHelper
    {
        public static void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
            {
                HistoryRecord.Instance().Append("<color=red>{0} {1} {2}</color>", DateTime.Now.ToString(), condition, stackTrace);
            }
        }
    }
}
