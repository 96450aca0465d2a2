/*
 * Wraps UnityEngine.Debug logging and line drawing so that each call is forwarded only when
 * Debug.isDebugBuild is true. In release players every method returns without doing anything, and
 * in debug builds the arguments pass through unchanged.
 */
using System;
using UnityEngine;

/// <summary>
/// Debug helpers that only act in debug builds
/// </summary>
public static class CDebug {
    /// <summary>
    /// Logs message to the Unity Console (only for debug builds)[shortcut for Debug.Log].
    /// </summary>
    public static void Log(object message, UnityEngine.Object context = null)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log(message, context);
        }
    }

    public static void LogWarning(object message, UnityEngine.Object context = null)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.LogWarning(message, context);
        }
    }

    public static void LogError(object message, UnityEngine.Object context = null)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.LogError(message, context);
        }
    }

    /// <summary>
    /// The default colour is new Color(), with every component zero, so a caller that omits it
    /// draws a transparent black line. A duration of 0 shows the line for a single frame.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0, bool depthTest = false)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
        }
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0, bool depthTest = false)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
        }
    }
}
