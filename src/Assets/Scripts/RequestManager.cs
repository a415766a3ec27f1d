/*
 * Singleton that makes blocking HTTP GETs, turns credit replies into integers and reacts to app
 * pause and resume. Awake sets PowerOnQuit to 1 on first launch, and every pause stores the
 * battery level there. On the resume that follows a pause with ToWeb set, it completes login from
 * the form fields if the form is showing, refreshes credits and opens the menu.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System.Text;

public partial class RequestManager : MonoBehaviour
{
    public static RequestManager Instance;
    public bool WasPaused;
    public bool ToWeb;

    void Awake()
    {
        Instance = this;
        if (PlayerPrefs.GetInt("NotFirstTime") == 0)
        {
            PlayerPrefs.SetFloat("PowerOnQuit", 1);
            PlayerPrefs.SetInt("NotFirstTime", 1);
        }
    }

    public string GetRequest(string url)
    {
        WebRequest request = WebRequest.Create(url);
        // GetResponse blocks, so the frame stalls until the server replies, or an exception is
        // thrown.
        WebResponse response = request.GetResponse();
        Stream dataStream = response.GetResponseStream();
        StreamReader reader = new StreamReader(dataStream, Encoding.UTF8);
        string responseFromServer = reader.ReadToEnd();
        response.Close();
        reader.Close();


        return responseFromServer;
    }

    public int GetCredits(string email)
    {
        string credits = PostRequestCheck(email);
        // Quotes are stripped and a null reply counts as 0 credits; any other non-number makes
        // int.Parse throw.
        credits = credits.Trim(new char[] { '"' });
        if (credits == "null")
            credits = "0";
        return int.Parse(credits);
    }
    private void OnApplicationPause(bool pause)
    {
        // WasPaused still holds the previous call's value, so this runs only on a resume right
        // after a pause.
        if (ToWeb && WasPaused && !pause)
        {
            if (Canvaser.Instance.LoginPanel.gameObject.activeInHierarchy)
            {
                PlayerPrefs.SetString("Email", Canvaser.Instance.LoginPanel.Email.text);
                PlayerPrefs.SetString("Name", Canvaser.Instance.LoginPanel.Name.text);
                Canvaser.Instance.LoginPanel.gameObject.SetActive(false);
            }
            PlayerPrefs.SetInt("Credits", GetCredits(PlayerPrefs.GetString("Email")));
            Canvaser.Instance.MenuPanel.OpenMenu();
            ToWeb = false;
        }
        if (pause)
        {
            // batteryLevel runs from 0 to 1, or is -1 where it is unknown.
            PlayerPrefs.SetFloat("PowerOnQuit", SystemInfo.batteryLevel);
        }
        WasPaused = pause;
    }
}
