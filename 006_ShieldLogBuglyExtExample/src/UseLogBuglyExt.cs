/*
 * Unity component whose public methods raise runtime exceptions or write Debug, Info, Warning and
 * Error messages through LogJar, which Start sets up with a BuglyLog. Zero, NullEx and Array let
 * their exceptions escape uncaught, while SendEx and LogException pass an exception to
 * LogJar.Exception themselves.
 */
using System;
using Shield.Log;
using UnityEngine;

namespace Shield.Log.BuglyExt.Example {
  public class UseLogBuglyExt : MonoBehaviour {
    private const string TAG = "UseLogBuglyExt";

    private void Start() {
      LogJar.Init(new BuglyLog("YOUR_BUGLY_APP_ID"));
    }

    public void Zero() {
      LogJar.Info(TAG, "Zero");
      int i = 0;
      // i is 0 here, so the division throws DivideByZeroException at run time.
      i = 1 / i;
    }

    public void NullEx() {
      LogJar.Info(TAG, "NullEx");
      string a = GetNull();
      a.CompareTo("abc");
    }

    static string GetNull() {
      return null;
    }

    public void Array() {
      LogJar.Info(TAG, "Array");
      int[] iArray = new int[2];
      // Valid indexes for a length-2 array are 0 and 1, so index 2 throws
      // IndexOutOfRangeException.
      iArray[2] = 1;
    }

    public void SendEx() {
      try {
        LogJar.Info(TAG, "SendEx");
        string a = GetNull();
        // a is null, so this throws NullReferenceException, which the catch below hands to LogJar.
        a.CompareTo("abc");
      } catch (Exception ex) {
        LogJar.Exception(ex);
      }
    }

    public void LogDebug() {
      LogJar.Debug(TAG, "Debug");
      LogJar.Debug(TAG, "{0} Debug", TAG);
    }

    public void LogInfo() {
      LogJar.Info(TAG, "Info");
      LogJar.Info(TAG, "{0} Info", TAG);
    }

    public void LogWarning() {
      LogJar.Warning(TAG, "Warning");
      LogJar.Warning(TAG, "{0} Warning", TAG);
    }

    public void LogError() {
      LogJar.Error(TAG, "Error");
      LogJar.Error(TAG, "{0} Error", TAG);
    }

    public void LogException() {
      LogJar.Exception(new Exception(TAG));
    }
  }
}
