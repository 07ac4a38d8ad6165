// Stand-in for the WebViewObject web-view plugin (a native page renderer over the game): nothing is
// rendered; it records the margins, visibility, loaded URL and evaluated scripts, and reports each
// load through the ld callback. A click on it stands for the page's close link: the page calls back "close".
// Only what src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class WebViewObject : MonoBehaviour, IPointerClickHandler
{
    Action<string> onLoaded, onCall;

    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public List<string> EvaluatedScripts { get; } = new List<string>();

    public void Init(Action<string> cb = null, Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        onLoaded = ld;
        onCall = cb;
    }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void SetVisibility(bool v) { Visible = v; }

    public void LoadURL(string url)
    {
        Url = url;
        Debug.Log("WebViewObject: load " + url);
        if (onLoaded != null) onLoaded(url);
    }

    public void EvaluateJS(string js) { EvaluatedScripts.Add(js); }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Visible && onCall != null) onCall("close");
    }
}
