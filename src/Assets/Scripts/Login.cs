/*
 * Handles sign-in by email and name and keeps both, plus a credit count, in PlayerPrefs. If both
 * are already stored, Start refetches credits and goes straight to the menu. LogIn asks
 * RequestManager for credits, and a "null" reply opens a panel offering the web page.
 * OpenBuyCreditUrl either opens that page and sets ToWeb, so RequestManager finishes login on
 * resume, or stores the entered details and opens the menu with refetched credits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Login : MonoBehaviour {

    public InputField Email;
    public InputField Name;
    public bool WasPaused;
    public GameObject GoToWebPanel;

    // Use this for initialization
    void Start()
    {
        if (HasStoredInfo())
        {
            PlayerPrefs.SetInt("Credits", RequestManager.Instance.GetCredits(PlayerPrefs.GetString("Email")));
            LoggedIn();
        }
    }

    public void LoggedIn()
    {
        Canvaser.Instance.MenuPanel.OpenMenu();
        gameObject.SetActive(false);
    }

    public void LogIn()
    {
        if (HasInputInfo())
        {
            string credits = RequestManager.Instance.PostRequestCheck(Email.text);
            if (credits == "null")
            {
                GoToWebPanel.SetActive(true);
                return;
            }
            
            // Quotes around the reply are stripped before parsing, so a quoted 5 becomes 5.
            PlayerPrefs.SetInt("Credits", int.Parse(credits.Trim(new char[] { '"' })));
            PlayerPrefs.SetString("Email", Email.text);
            PlayerPrefs.SetString("Name", Name.text);

            LoggedIn();
        }
    }

    public void OpenBuyCreditUrl(bool respond)
    {
        GoToWebPanel.SetActive(false);
        if (respond)
        {
            RequestManager.Instance.ToWeb = true;
            Application.OpenURL(string.Format("http://credits.example/site/start?email={0}&name={1}", Email.text, Name.text));
            return;
        }
        PlayerPrefs.SetString("Email", Canvaser.Instance.LoginPanel.Email.text);
        PlayerPrefs.SetString("Name", Canvaser.Instance.LoginPanel.Name.text);
        Canvaser.Instance.LoginPanel.gameObject.SetActive(false);
        PlayerPrefs.SetInt("Credits", RequestManager.Instance.GetCredits(PlayerPrefs.GetString("Email")));
        Canvaser.Instance.MenuPanel.OpenMenu();
    }

    public bool HasInputInfo()
    {
        return !(string.IsNullOrEmpty(Email.text) || string.IsNullOrEmpty(Name.text));
    }

    public bool HasStoredInfo()
    {
        return !(string.IsNullOrEmpty(PlayerPrefs.GetString("Email")) || string.IsNullOrEmpty(PlayerPrefs.GetString("Name")));
    }

    public void LogOut()
    {
        // This clears every stored key, not only the login details.
        PlayerPrefs.DeleteAll();
        gameObject.SetActive(true);
    }
}
