// Stand-in for the UniWebView plug-in: keeps the loaded url and whether it is shown; SimulateMessage (stub-only) plays a page message.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public string Url { get; private set; }

    public bool Shown { get; private set; }

    public event Action<UniWebView, UniWebViewMessage> OnMessageReceived;

    public event Func<UniWebView, bool> OnShouldClose;

    public void Load(string url, bool skipEncoding) => Url = url;

    public void Show() => Shown = true;

    public void SimulateMessage(string rawMessage) => OnMessageReceived?.Invoke(this, new UniWebViewMessage(rawMessage));
}

public struct UniWebViewMessage
{
    public UniWebViewMessage(string rawMessage) => RawMessage = rawMessage;

    public string RawMessage { get; }
}
