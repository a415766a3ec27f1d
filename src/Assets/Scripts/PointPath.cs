/*
 * Runs the point test and its timed tutorial as a scene-wide singleton. Update lets Submit press
 * whichever start button is visible, counts the tutorial's Training seconds down to
 * FinishTutorial, and otherwise feeds frame time to Timer. Path triggers call LeftPath and
 * ReturnedToPath, which count misses and record each off-path duration. The test ends when Timer
 * reaches the first Vitesse mark or when Finish is reached, and both routes average the durations
 * into Reaction before ResultPanel.ShowLahy reads timer, MissedCount and Reaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class PointPath : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake, so the last PointPath to wake is the one every caller reaches.
    /// </summary>
    public static PointPath Instance;

    public bool Started;
    public bool StartedTraining;
    /// <summary>
    /// Seconds of tutorial left. Update counts it down in the Missed label, so 12.34 shows as 12.3.
    /// </summary>
    public float Training;
    /// <summary>
    /// Elapsed test time, clamped to VitesseMarks[0] when the limit is hit.
    /// </summary>
    public float timer;
    /// <summary>
    /// Off-path time since the last exit; ReturnedToPath stores it and clears it.
    /// </summary>
    public float tempTimer;
    public bool OnPath;
    public bool IsTraining;

    public GameObject StartTestButton;
    public GameObject StartTrainingButton;

    public GameObject StartPanel;

    public List<float> TimesToReturn;

    public float Vitesse;
    public float Reaction;

    public GameObject Finish;
    public GameObject TutorialFinish;
    public GameObject TutorialPath;
    public GameObject TestPath;

    public int MissedCount;

    void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            if (StartTestButton.activeInHierarchy || StartTrainingButton.activeInHierarchy)
            {
                GameObject _startBtn;
                // The training button is chosen when both buttons are active.
                if (StartTrainingButton.activeInHierarchy)
                    _startBtn = StartTrainingButton;
                else
                    _startBtn = StartTestButton;

                PointerEventData pointer = new PointerEventData(EventSystem.current);

                // A submit event runs the button's click handlers as if it were clicked.
                ExecuteEvents.Execute(_startBtn, pointer, ExecuteEvents.submitHandler);
            }
        }


        if (Started)
        {
            if (StartedTraining)
            {
                if (Training > 0)
                {
                    Training -= Time.deltaTime;
                    Canvaser.Instance.Missed.text = Training.ToString("0.#");
                }
                else
                {
                    FinishTutorial();
                }
            }
            else
            {
                Timer(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Returns the scene to the pre-test state: the start buttons swap, control points and misses
    /// reset, the test path and finish show, and movement stops.
    /// </summary>
    public void FinishTutorial()
    {
        StartedTraining = false;
        StartTestButton.SetActive(true);
        StartTrainingButton.SetActive(false);
        PointTestController.Instance.TestReset();
        TestReset();
        StartPanel.SetActive(true);
        Finish.SetActive(true);
        TutorialFinish.SetActive(false);
        Started = false;
    }

    /// <summary>
    /// Started is not set here, so the tutorial clock runs only once StartTest sets it.
    /// </summary>
    public void StartTraining()
    {
        StartedTraining = true;
        Finish.SetActive(false);
        TutorialFinish.SetActive(true);
        TestPath.SetActive(false);
        TutorialPath.SetActive(true);
    }

    public void StartTest()
    {
        Started = true;
    }

    public void LeftPath()
    {
        OnPath = false;
        MissedCount++;
        Canvaser.Instance.Missed.text = MissedCount.ToString();
    }

    public void ReturnedToPath()
    {
        OnPath = true;
        // Every entry adds an item, even one where tempTimer is 0, and each item counts in the
        // Reaction mean.
        TimesToReturn.Add(tempTimer);
        tempTimer = 0;
    }

    public float ArithmeticMean(List<float> source)
    {
        float _mean = 0;
        for (int i = 0; i < source.Count; i++)
        {
            _mean += source[i];
        }
        // For {0.5, 1.5} this gives 1. With no entries it is 0f / 0, which is NaN.
        return _mean / source.Count;
    }

    public void Reset()
    {

    }

    /// <summary>
    /// Only misses and the paths are reset here; TimesToReturn, timer and tempTimer keep their
    /// values.
    /// </summary>
    public void TestReset()
    {
        MissedCount = 0;
        Canvaser.Instance.Missed.text = "0";
        TestPath.SetActive(true);
        TutorialPath.SetActive(false);
    }

    public void Timer(float time)
    {
        if (!StartedTraining)
        {
            timer += time;

            // The first Vitesse mark acts as the time limit: with a mark of 60, timer stops at
            // exactly 60 and the results open.
            if(timer >= PointTestController.Instance.VitesseMarks[0])
            {
                timer = PointTestController.Instance.VitesseMarks[0];
                Started = false;
                SetReaction();
                Canvaser.Instance.Result.ShowLahy();
            }

            // Off-path time builds up only through this test clock, so tutorial exits add nothing
            // to it.
            if (!OnPath)
            {
                tempTimer += time;                
            }
        }
    }
    public void SetReaction()
    {
        Reaction = ArithmeticMean(TimesToReturn);
    }
}
