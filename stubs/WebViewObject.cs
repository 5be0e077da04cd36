// Stand-in for the web view plugin (unity-webview's WebViewObject): no browser here. It keeps the page it was
// given (URL or HTML) and its visibility; the host hands a message from the page to the game through CallFromJS.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> m_OnJS, m_OnError, m_OnLoaded;
    bool m_Visibility;

    /// <summary>The page shown: the URL loaded, or the HTML given.</summary>
    public string Url { get; private set; }
    public string Html { get; private set; }

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null,
        Action<string> ld = null, bool enableWKWebView = false)
    {
        m_OnJS = cb;
        m_OnError = err;
        m_OnLoaded = ld;
    }

    public void LoadURL(string url)
    {
        Url = url;
        Html = null;
        Debug.Log("[WebView] " + url);
        m_OnLoaded?.Invoke(url);
    }

    public void LoadHTML(string html, string baseUrl)
    {
        Html = html;
        Url = baseUrl;
        Debug.Log("[WebView] " + html);
        m_OnLoaded?.Invoke(baseUrl);
    }

    public void EvaluateJS(string js) { }
    public void SetMargins(int left, int top, int right, int bottom) { }
    public void SetVisibility(bool v) { m_Visibility = v; }
    public bool GetVisibility() => m_Visibility;

    /// <summary>A message the page sends to the game (Unity.call(msg) in the page).</summary>
    public void CallFromJS(string message) => m_OnJS?.Invoke(message);
}
