/*
 * Scene-wide UI hub reached through Instance. It routes the Cancel button through Back, which
 * closes the tests-results or calibration panel first and only then asks to quit. It also handles
 * leaving a test, loading the next test and opening the credits page. On quit it stores either the
 * battery level or 1 under "PowerOnQuit", depending on whether the user chose to exit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Net.Sockets;
using UnityEngine.SceneManagement;
using System.Diagnostics;

public class Canvaser : MonoBehaviour {

    public ResultPanel Result;
    public GameObject QuitPanel;
    public Slider LeftSlider;
    public Slider RightSlider;
    public MainMenu MenuPanel;
    public Login LoginPanel;
    public Text Missed;
    public bool WasPaused;
    public GameObject TestsResult;
    public GameObject Calibration;
    public static Canvaser Instance;
    private bool UserClosedApp;
    public string TestName;
    public Text IP;
    public GameObject IosBackButton;
    public TestsResults testsResults;

    void Awake()
    {
        Instance = this;
        if(IosBackButton)
        {
            IosBackButton.SetActive(false);
        }
    }

    public void Quit()
    {
        if(SceneManager.GetActiveScene().name == "Start")
        {
            // Lets OnApplicationQuit tell an exit the user asked for from one the system
            // triggered.
            UserClosedApp = true;
            Application.Quit();
        }
        else
        {
            // GetInt returns 0 for a missing key, so a test left before any result was saved is
            // marked -1.
            if (PlayerPrefs.GetInt(TestName + "Result") == 0)
            {
                PlayerPrefs.SetInt(TestName + "Result", -1);
            }
            SceneManager.LoadScene("Start");
        }
    }

    void Update()
    {
        if(Input.GetButtonDown("Cancel"))
        {
            Back();
        }
    }

    public void CloseTestsResults()
    {
        TestsResult.SetActive(false);
        MenuPanel.SetButtons();
    }

    public void Back()
    {
        if(TestsResult && TestsResult.activeInHierarchy)
        {
            CloseTestsResults();
        }
        else if(Calibration && Calibration.activeInHierarchy)
        {
            Calibration.SetActive(false);
        }
        else
        {
            QuitPanel.SetActive(true);
        }
    }

    public void ResetSliders()
    {
        // 0.5 puts both sliders at their midpoint.
        LeftSlider.value = 0.5f;
        RightSlider.value = 0.5f;
    }

    public void NextTest()
    {
        // Relies on the tests sitting in consecutive build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void OpenMenu()
    {
        SceneManager.LoadScene("Start");
    }

    public void BuyCredits()
    {
        RequestManager.Instance.ToWeb = true;
        // Email and name are escaped so spaces or '&' in them cannot break the query string.
        Application.OpenURL(String.Format("http://driving-test.example/site/start?email={0}&name={1}", Uri.EscapeDataString(PlayerPrefs.GetString("Email")), Uri.EscapeDataString(PlayerPrefs.GetString("Name"))));
    }

    void OnApplicationQuit()
    {
        if(UserClosedApp)
        {
            PlayerPrefs.SetFloat("PowerOnQuit", 1);
        }
        else
        {
            PlayerPrefs.SetFloat("PowerOnQuit", SystemInfo.batteryLevel);
        }
    }

}
