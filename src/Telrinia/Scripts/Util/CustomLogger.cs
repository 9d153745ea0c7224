using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Telrinia
{
    public static class CustomLogger
    {
        private const string LogMainSymbolString = "[Telrinia]";
        private static DateTime TimeMetricsStartTime = DateTime.Now;

        [Conditional("UNITY_EDITOR")]
        public static void UpdateTimeMetricsStartTime()
        {
            TimeMetricsStartTime = DateTime.Now;
        }

        [Conditional("UNITY_EDITOR")]
        public static void DPlaneLog(string message, string headerString = LogMainSymbolString)
        {
            Debug.LogFormat("{1} {0}", message, headerString);
        }

        [Conditional("UNITY_EDITOR")]
        public static void EPlaneLog(string message, string headerString = LogMainSymbolString)
        {
            Debug.LogErrorFormat("{1} {0}", message, headerString);
        }

        [Conditional("UNITY_EDITOR")]
        public static void DLog(string message)
        {
            var caller = new StackFrame(1);
        }

        [Conditional("UNITY_EDITOR")]
        public static void ELog(string message)
        {
            var caller = new StackFrame(1);
        }

        private static string GetInvokerInfoString(StackFrame callerFrame)
        {
            var callerName = callerFrame.GetMethod().Name;
            var callerClassName = callerFrame.GetMethod().ReflectedType;
            var callerNamespaceName = callerClassName == null ? string.Empty : callerClassName.FullName;
            return string.Format("[{0}#{1}]", callerNamespaceName, callerName);
        }

        private static string GetDiffSecondsInfoString()
        {
            var diffSeconds = (DateTime.Now - TimeMetricsStartTime).TotalSeconds;
            return string.Format("[{0:0.000} s]", diffSeconds < 0.001d ? 0d : diffSeconds);
        }
    }
}
