using Beast.Unity.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
/// <summary>
/// 多语言的公共 公告界面
/// </summary>
public class AnnouncementView :Beast.Unity.UI.PopupView {
    public string Url;
    /// <summary>
    /// Static, so it holds only the web view of the most recent Init. A second popup overwrites the
    /// reference the first one uses.
    /// </summary>
    public static WebViewObject webViewObject;

    protected override void Start() {
        base.Start();
        StartCoroutine(Init());
    }

    IEnumerator Init() {
        var go = new GameObject("WebViewObject");
        webViewObject = go.AddComponent<WebViewObject>();
        webViewObject.Init(
            cb: (msg) => {
                Debug.Log(string.Format("CallFromJS[{0}]", msg));

                // The page sends "close" through Unity.call. The popup is hidden and the web
                // view's GameObject destroyed, which also removes the native view.
                if (msg == "close") {
                    Hide(null,true);
                    Destroy(go);
                }
            },
            err: (msg) => {
                Debug.Log(string.Format("CallOnError[{0}]", msg));
            },
            ld: (msg) => {
                Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
                // The page reports its user agent back through Unity.call, so it arrives in the cb
                // callback above and is logged.
                webViewObject.EvaluateJS("Unity.call('ua=' + navigator.userAgent)");
            },
            enableWKWebView: true);
        webViewObject.SetMargins(0, 0, 0, 0);
        webViewObject.SetVisibility(true);

        // Spaces are encoded as %20 for remote URLs as well as for local file paths below.
        if (Url.StartsWith("http")) {
            webViewObject.LoadURL(Url.Replace(" ", "%20"));
        } else {
            // ".html" must stay last: the loop loads the page and breaks on it. For example
            // "notice.html" first copies "notice.jpg", then "notice.html", and only then loads the
            // page.
            var exts = new string[]{
                ".jpg", ".html"  // should be last
            };
            foreach (var ext in exts) {
                var url = Url.Replace(".html", ext);
                var src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
                var dst = System.IO.Path.Combine(Application.persistentDataPath, url);
                byte[] result = null;
                if (src.Contains("://")) {  // for Android
                    var www = new WWW(src);
                    yield return www;
                    result = www.bytes;
                } else {
                    result = System.IO.File.ReadAllBytes(src);
                }
                System.IO.File.WriteAllBytes(dst, result);
                // Only the page is loaded; the .jpg pass just copies its file beside it.
                if (ext == ".html") {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }

    }


    void OnGUI() {
    }
}
