/*
 * Drives the Cars test as a singleton. Once Restart sets Started, Update runs the clock, passes
 * each frame's time to every Road and ends the test when TestTime is reached. Reset returns the
 * roads and sliders to their start and sets Moving, so the road and tile coroutines keep stepping
 * at the shared delay. TimeEnd clears Moving, which stops them, then averages every off-road
 * stretch into Reaction and opens the Voiture result. Keyboard axes nudge the canvas sliders
 * during the run, and the marks come from CalibrationMarks when that exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TestController : MonoBehaviour {

    public static TestController Instance
    {
        get;

        private set;
    }
    public float TestTime;
    public List<Road> Roads;
    /// <summary>
    /// Built once in Start from Delay and shared by Road and MoveTiles as their step wait.
    /// </summary>
    public WaitForSeconds delay;
    public float Delay = 0.01f;
    public Vector3 CarOffset;
    private float CurrentTime;
    public bool Moving;
    public float Step = 0.01f;
    public Text RealTime;
    public float StartTime;
    public bool Started;
    private float delta;
    public float[] PrecisionMarks;
    public float[] ReactionMarks;
    public float Reaction;
    public int OffRoadCount;
    public Slider X;
    public Slider Y;

    void Awake ()
    {
        Instance = this;
    }

    private void Start ()
    {
        X = Canvaser.Instance.LeftSlider;
        Y = Canvaser.Instance.RightSlider;

        delay = new WaitForSeconds(Delay);
        // Without a CalibrationMarks instance, the serialized marks stay in use.
        if(CalibrationMarks.Instance)
        {
            PrecisionMarks = CalibrationMarks.Instance.GetMarks("Voiture", "Precision").ToArray();
            ReactionMarks = CalibrationMarks.Instance.GetMarks("Voiture", "Reaction").ToArray();
        }
    }

    public void ChangePosXByButton(float x)
    {
        X.value += Mathf.Sign(x) * Step * Time.deltaTime;
    }

    public void ChangePosYByButton(float y)
    {
        Y.value += Mathf.Sign(y) * Step * Time.deltaTime;
    }

    private void Update()
    {
        if (Started)
        {
            if (Input.GetButton("Horizontal"))
            {
                ChangePosXByButton(Input.GetAxis("Horizontal"));
            }

            if (Input.GetButton("Vertical"))
            {
                ChangePosYByButton(Input.GetAxis("Vertical"));
            }

            // With TestTime 60, the test ends on the first frame after CurrentTime reaches 60.
            if (CurrentTime < TestTime)
            {
                delta = Time.deltaTime;
                CurrentTime += delta;
                RealTime.text = CurrentTime.ToString("0.##");

                for (int i = 0; i < Roads.Count; i++)
                {

                    Roads[i].Timer(delta);
                }
            }
            else
            {
                Started = false;
                TimeEnd();
            }
        }         
    }

    /// <summary>
    /// Advances CurrentTime by Delay per wait, while the label shows real time elapsed since
    /// StartTime.
    /// </summary>
    IEnumerator Timer()
    {
        StartTime = Time.time;

        while (CurrentTime < TestTime)
        {
            RealTime.text = (Time.time - StartTime).ToString("0.##");
            yield return delay;
            CurrentTime += Delay;
        }
    }

    public void ShowResult()
    {
        SetReaction();
        Canvaser.Instance.Result.ShowVoiture();
    }

    public void Reset()
    {
        for (int i = 0; i < Roads.Count; i++)
        {
            Roads[i].Reset();
        }
        Canvaser.Instance.ResetSliders();
        Reaction = 0;
        OffRoadCount = 0;
        // Moving must be true before Restart, since the road coroutines end as soon as it is
        // false.
        Moving = true;
    }
    public void SetReaction()
    {
        for (int i = 0; i < Roads.Count; i++)
        {
            if (!Roads[i].OnRoad)
            {
                // A road that is still off at the end also adds its open stretch.
                Roads[i].TimesToReturn.Add(Roads[i].TempOffRoad);
            }
            for (int y = 0; y < Roads[i].TimesToReturn.Count; y++)
            {
                Reaction += Roads[i].TimesToReturn[y];
            }
                
        }
        // The sum covers every road, but the count comes only from Roads[0] and Roads[1];
        // stretches of 0.4, 0.6 and 1.1 give 0.7.
        Reaction /= (Roads[0].TimesToReturn.Count + Roads[1].TimesToReturn.Count);
    }

    public void Restart()
    {
        for (int i = 0; i < Roads.Count; i++)
        {
            Roads[i].Restart();
        }
        CurrentTime = 0;
        // CurrentTime is cleared here, not in Reset.
        Started = true;
    }

    public void TimeEnd()
    {
        Moving = false;
        ShowResult();
    }
}
