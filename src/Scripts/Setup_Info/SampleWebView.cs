/*
 * Shows a privacy-policy page in a web view until the player accepts it, storing acceptance in
 * PlayerPrefs. Awake chooses the open state before Start has created the web view, so Open only
 * records it in IsOpened until the load callback sets IsLoaded. After that, Open toggles the web
 * view directly. Local pages are copied out of streaming assets before loading.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class SampleWebView : MonoBehaviour
{
	public string Url;
	WebViewObject webViewObject;
	public Text ButtonText;
	public Button AcceptPPButton;
	public bool IsOpened;
	public bool IsLoaded;
	public GameObject UI;

	public void AcceptPP()
    {
		PlayerPrefs.SetInt("AgreedPrivacyPolicy", 1);
		Open(false);
	}
	/// <summary>
	/// Passing false also relabels the button. While the page is not loaded yet, the web view's
	/// visibility is carried through IsOpened.
	/// </summary>
	public void Open(bool toOpen)
    {
		if (!toOpen)
        {
			ButtonText.text = "Fermer";
		}
		UI.SetActive(toOpen);
		if (IsLoaded)
        {
			webViewObject.SetVisibility(toOpen);
		}
        else
        {
			IsOpened = toOpen;
		}
	}
	void Awake()
	{
		if (PlayerPrefs.GetInt("AgreedPrivacyPolicy", 0) == 1)
        {
			Open(false);
		}
        else
        {
			Open(true);
		}
    }
    IEnumerator Start()
	{
		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		webViewObject.Init(
			cb: (msg) =>
			{
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			},
			transparent: false,
			ua: "",
			err: (msg) =>
			{
				Debug.Log(string.Format("CallOnError[{0}]", msg));
			},
			ld: (msg) =>
			{
				Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
				AcceptPPButton.interactable = true;
				IsLoaded = true;
				webViewObject.EvaluateJS(@"Unity.call('ua=' + navigator.userAgent)");
			},
			enableWKWebView: true
		);

		webViewObject.SetMargins(20, 20, 20, Screen.height / 4);
		// Applies the state that Open recorded during Awake, which ran before the web view
		// existed.
		webViewObject.SetVisibility(IsOpened);

		if (Url.StartsWith("http"))
        {
			webViewObject.LoadURL(Url.Replace(" ", "%20"));
		}
        else
		{
			// You may copy the files in the build process.
			string[] exts = {
					".jpg",
					".js",
					".html"  // should be last
			};
			foreach (string ext in exts)
			{
				// For Url "page.html" this yields page.jpg, page.js, then page.html. Each is
				// copied to persistent data, and only the html, handled last, is loaded, so its
				// sibling files already sit beside it.
				string url = Url.Replace(".html", ext);
				string src = System.IO.Path.Combine(Application.streamingAssetsPath, url);
				string dst = System.IO.Path.Combine(Application.persistentDataPath, url);
				byte[] result = null;
				if (src.Contains("://"))
				{  // for Android
					var www = new WWW(src);
					yield return www;
					result = www.bytes;
				}
				else
				{
					result = System.IO.File.ReadAllBytes(src);
				}
				System.IO.File.WriteAllBytes(dst, result);
				if (ext == ".html")
				{
					webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
					break;
				}
			}
		}
	}
}
