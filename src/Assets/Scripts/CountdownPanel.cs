/*
 * Shows a three-second countdown, then starts the test for the active scene. Show sets the counter
 * to 3 and starts Countdown, which waits one cached second per step, decrements and redraws the
 * label down to 0, then calls the start or restart method of the controller that matches the scene
 * name and hides the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CountdownPanel : MonoBehaviour
{
    public Text Counter;
    private int counter;
    WaitForSeconds sec = new WaitForSeconds(1f);

    public void Show()
    {
        gameObject.SetActive(true);
        counter = 3;
        Counter.text = counter.ToString();
        StartCoroutine(Countdown());
    }

    IEnumerator Countdown()
    {
        while (counter > 0)
        {
            yield return sec;
            counter--;
            Counter.text = counter.ToString();
        }

        // A scene name matching none of the four starts nothing, but the panel still hides.
        if (SceneManager.GetActiveScene().name == "Cars")
        {
            TestController.Instance.Restart();
        }
        else if(SceneManager.GetActiveScene().name == "Sound")
        {
            SoundTestController.Instance.Restart();
        }
        else if (SceneManager.GetActiveScene().name == "Objects")
        {
            ObjectsTestController.Instance.OpenNextTask();
        }
        else if (SceneManager.GetActiveScene().name == "Point")
        {
            PointPath.Instance.StartTest();
        }
        gameObject.SetActive(false);
    }
}
