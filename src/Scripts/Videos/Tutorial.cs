/*
 * Runs a one-time tutorial made of this object's children before revealing a start panel. A
 * PlayerPrefs flag keyed by TestName records completion, so later visits go straight to GoToStart.
 * Update turns input into NextPage calls, which walk the pages in child order and show one at a
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    public string TestName;

    public GameObject StartPanel;

    public List<GameObject> Pages;

    public bool ResetPrefForTest;

    void Awake()
    {
        if(ResetPrefForTest)
        {
            PlayerPrefs.SetInt($"First{TestName}", 0);
        }
        // A zero flag means the tutorial was not finished; every child is appended to Pages with
        // only the first left active.
        if (PlayerPrefs.GetInt($"First{TestName}", 0) == 0)
        {
            StartPanel.SetActive(false);

            for (int i = 0; i < transform.childCount; i++)
            {
                Pages.Add(transform.GetChild(i).gameObject);
                if (i == 0)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            GoToStart();
        }
    }

    public void Update()
    {
        // In the Sound scene the first two pages advance only on their own buttons, and Submit is
        // ignored.
        if (SceneManager.GetActiveScene().name == "Sound")
        {
            // Blocks bypassing blinking with keyboard instead of standing still.
            if ((Input.GetButtonDown("PointAnswer") && Pages[0].activeInHierarchy) ||
                (Input.GetButtonDown("SoundAnswer") && Pages[1].activeInHierarchy))
            {
                NextPage();
            }
        }
        if (Input.GetButtonDown("Submit"))
        {
            if (SceneManager.GetActiveScene().name != "Sound")
            {
                NextPage();
            }
        }
    }

    public void NextPage()
    {
        int currentIndex = Pages.FindIndex(a => a.activeInHierarchy == true);
        Pages[currentIndex].gameObject.SetActive(false);
        // With three pages, index 2 is last: it is hidden, the flag is set and the start panel is
        // shown.
        if (currentIndex < Pages.Count - 1)
        {
            Pages[currentIndex + 1].gameObject.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt($"First{TestName}", 1);
            GoToStart();
        }
    }

    public void GoToStart()
    {
        StartPanel.SetActive(true);
        gameObject.SetActive(false);
        // The sound test starts only when a SoundTestController instance exists.
        SoundTestController.Instance?.StartSoundTest();
    }
}
