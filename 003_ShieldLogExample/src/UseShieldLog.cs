/*
 * A Unity component whose Start sends one info, warning, error and exception entry through LogJar,
 * tagged with its class name.
 */
using System;
using UnityEngine;
        
namespace Shield.Log.Example
{
    public class UseShieldLog : MonoBehaviour
    {
        const string TAG = "UseShieldLog";

        void Start()
        {
            LogJar.Info(TAG, "Info");
            LogJar.Warning(TAG, "Warning");
            LogJar.Error(TAG, "Error");
            LogJar.Exception(new Exception("Test Show Exception"));
        }
    }
}
