using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Text;
using UnityEngine.Networking;

public class MainMenu : MonoBehaviour
{
    public Text Name;
    public Text Credits;
    public List<Button> TestButtons;
    int unfinishedTestIndex = -1;

    public string Platform = "Editor";
    public GameObject UnfinishedPanel;

    public void OpenMenu()
    {
        Name.text = PlayerPrefs.GetString("Name");
        Credits.text = CreditString();
        SetButtons();
#if UNITY_ANDROID
        Platform = "Android";
#endif
    }

    public string CreditString()
    {
        if (PlayerPrefs.GetInt("Credits") == 0)
            return "0";
        int regularCreditsValue = PlayerPrefs.GetInt("Credits") / 1111;
        if ((PlayerPrefs.GetInt("Credits") % 1111) > 0) regularCreditsValue++;
        return regularCreditsValue.ToString();
    }

    public void SetButtons()
    {
        int places = PlayerPrefs.GetInt("Credits") % 1111;
        if(places == 0)
        {
            for (int i = 0; i < TestButtons.Count; i++)
                TestButtons[i].interactable = ((Credits.text == "0") || (Canvaser.Instance.testsResults.HasConclusion() && PlayerPrefs.GetInt("ResultShown", 0) == 0)) ? false : true;
            return;
        }
        for (int i = 0; i < TestButtons.Count; i++)
        {
            TestButtons[i].interactable = ((int)(places / (1000f / Mathf.Pow(10, i))) % 10 == 0) ? false : true;
            if (!TestButtons[i].interactable && PlayerPrefs.GetInt(TestNameByIndex(i) + "Result") == 0 && PlayerPrefs.GetFloat("PowerOnQuit") < 0.01f)
            {
                unfinishedTestIndex = i;
                UnfinishedPanel.SetActive(true);
            }

        }
    }

    public void ActivateAllButtons()
    {
        for (int i = 0; i < TestButtons.Count; i++)
            TestButtons[i].interactable = true;
    }

    public void RetryUnfinishedTest(bool retry)
    {
        if (retry)
        {
            TestButtons[unfinishedTestIndex].onClick.Invoke();
        }
        UnfinishedPanel.SetActive(false);
    }

    string TestNameByIndex(int index)
    {
        switch (index)
        {
            case 0: return "Chronoscope";
            case 1: return "VCM";
            case 2: return "Voiture";
            case 3: return "Lahy";
        }
        return "";
    }

    public void StartTest(int testIndex)
    {
        if (PlayerPrefs.GetInt("ResultShown", 0) == 1)
        {
            PlayerPrefs.SetInt("ResultShown", 0);
        }
        if (PlayerPrefs.GetInt("Credits") % 1111 == 0)
        {
            PlayerPrefs.SetInt("ChronoscopeResult", 0);
            PlayerPrefs.SetInt("LahyResult", 0);
            PlayerPrefs.SetInt("VoitureResult", 0);
            PlayerPrefs.SetInt("VCMResult", 0);
        }
        RequestManager.Instance.PostRequest(testIndex, Platform);
    }

    public void StartChronoscope()
    {
        TestButtons[0].interactable = false;
        StartTest(1000);
        SceneManager.LoadScene("Sound");
    }

    public void StartVCM()
    {
        TestButtons[1].interactable = false;
        StartTest(100);
        SceneManager.LoadScene("Objects");
    }

    public void StartVoiture()
    {
        TestButtons[2].interactable = false;
        StartTest(10);
        SceneManager.LoadScene("Cars");
    }

    public void StartLahy()
    {
        TestButtons[3].interactable = false;
        StartTest(1);
        SceneManager.LoadScene("Point");
    }

}
