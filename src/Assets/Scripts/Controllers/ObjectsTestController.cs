/*
 * Runs the object-recognition test. OpenNextTask picks a random remaining task and starts
 * CloseTask, which shows a 2-second warning, shows the task for TimeToShowTask seconds, hides it,
 * unlocks the toggles and starts a TimeToAnswer timer. Answer, called from the button or the
 * timer, scores the five flags, removes the task so it cannot repeat, and opens the next one.
 * After TasksToShow tasks the VCM result is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectsTestController : MonoBehaviour {

    public static ObjectsTestController Instance;
    public List<Task> Tasks;
    private int currentTaskIndex;
    public int TasksToShow = 5;
    public float TimeToShowTask = 3f;
    private WaitForSeconds delay;
    public float TimeToAnswer = 15f;
    public Text Right;
    public Text Wrong;
    public int RightAnswers;
    public int WrongAnswers;
    public Image TaskBG;
    public List<Toggle> Toggles;
    public bool TrafficLight { get; set; }
    public bool Car { get; set; }
    public bool RoadSign { get; set; }
    public bool Pedestrian { get; set; }
    public bool BicycleRider { get; set; }
    public GameObject AnswerButton;
    public GameObject NextTaskButton;
    public float[] PrecisionMarks;
    public GameObject TaskCover;
    public GameObject AnswerCover;
    public GameObject PrepareWarning;

    void Awake()
    {
        Instance = this;
        // Cached once, so changing TimeToShowTask after Awake has no effect.
        delay = new WaitForSeconds(TimeToShowTask);
    }

    void Start()
    {
        if(CalibrationMarks.Instance)
        {
            // Replaces the inspector values with calibrated ones when calibration data exists.
            PrecisionMarks = CalibrationMarks.Instance.GetMarks("VCM", "Precision").ToArray();
        }
    }

    public void OpenNextTask()
    {
        if(TasksToShow > 0)
        {
            // Counts down the remaining tasks; once it reaches 0, the next call ends the test.
            TasksToShow--;

            currentTaskIndex = Random.Range(0, Tasks.Count);

            for(int i = 0; i < Toggles.Count; i ++)
            {
                Toggles[i].isOn = false;
            }

            AnswerButton.SetActive(true);
            NextTaskButton.SetActive(false);
            AnswerCover.SetActive(true);
            TaskCover.SetActive(false);

            StartCoroutine(CloseTask(currentTaskIndex));
        }
        else
        {
            Canvaser.Instance.Result.ShowVcm();
        }
    }

    IEnumerator CloseTask(int index)
    {
        PrepareWarning.SetActive(true);
        yield return new WaitForSeconds(2);
        PrepareWarning.SetActive(false);
        Tasks[currentTaskIndex].gameObject.SetActive(true);
        yield return delay;
        Tasks[index].gameObject.SetActive(false);
        SetTogglesInteractable(true);
        AnswerCover.SetActive(false);
        TaskCover.SetActive(true);

        // Kept so Answer can stop the timer when the user answers first.
        CurrentCoroutine = AnswerTimer();
        StartCoroutine(CurrentCoroutine);
    }

    IEnumerator CurrentCoroutine;

    public void SetTogglesInteractable(bool interact)
    {
        for(int i = 0; i < Toggles.Count; i ++)
        {
            Toggles[i].interactable = interact;
        }
    }

    public void Reset()
    {
        currentTaskIndex = 0;
        WrongAnswers = 0;
        RightAnswers = 0;
        Wrong.text = "0";
        Right.text = "0";

        for (int i = 0; i < Toggles.Count; i++)
        {
            Toggles[i].isOn = false;
        }

        AnswerButton.SetActive(true);
        NextTaskButton.SetActive(false);
    }

    IEnumerator AnswerTimer()
    {
        yield return new WaitForSeconds(TimeToAnswer);
        Answer();
    }

    public void Answer()
    {
        StopCoroutine(CurrentCoroutine);

        int result = Tasks[currentTaskIndex].Check(TrafficLight, Car, RoadSign, Pedestrian, BicycleRider);

        // A Check result of 3, for example, adds 2 wrong answers.
        WrongAnswers += 5 - result;

        SetTogglesInteractable(false);

        // Removing by index shifts the list, so the next index is drawn afresh from the shorter
        // list.
        Tasks.RemoveAt(currentTaskIndex);

        OpenNextTask();
    }
}
