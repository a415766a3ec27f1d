// Stand-in for the web view plug-in's WebViewObject: it loads the page (a file:// page or an http
// one) and calls back when it is loaded or when it can't be; there is no browser, so no script runs.
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onError, onLoaded;

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null,
        Action<string> ld = null, bool enableWKWebView = false)
    {
        onError = err;
        onLoaded = ld;
    }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void SetVisibility(bool v) { }

    public void LoadURL(string url)
    {
        try
        {
            if (url.StartsWith("http")) new HttpClient().GetStringAsync(url).Wait();
            else File.ReadAllText(new Uri(url).LocalPath);
        }
        catch (Exception e)
        {
            onError?.Invoke(e.Message);
            return;
        }
        onLoaded?.Invoke(url);
    }

    /// <summary>
    /// Runs nothing, unlike the plug-in, which runs the script in its loaded page.
    /// </summary>
    public void EvaluateJS(string js) { }
}
