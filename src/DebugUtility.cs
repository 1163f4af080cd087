/*
 * Static log helpers whose bodies are empty, so each call returns without output.
 */
using UnityEngine;
public static class DebugUtility
{
    public static void Log(string message)
    {
    }

    public static void LogWarning(string message)
    { 
    }

    public static void LogError(string message)
    {
    }
}
