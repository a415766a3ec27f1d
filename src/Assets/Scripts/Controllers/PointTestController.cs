/*
 * Sets up the point-tracing test. Awake scales the camera to the screen and numbers each control
 * point by its list position; ControlPoint uses that number to require the previous point to be
 * passed. Start swaps in calibrated Lahy marks when available. The reset methods restore the
 * point, the path and the control points for a new run or for the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointTestController : MonoBehaviour {



    public static PointTestController Instance;
    public float[] VitesseMarks;
    public float[] PrecisionMarks;
    public float[] ReactionMarks;
    public List<ControlPoint> ControlPoints;
    public List<ControlPoint> TutorialControlPoints;
    public Image AnswerColor;
    public Sprite PassedImg;
    public Sprite NotPassedImg;
    public Camera MainCamera;
    public Point point;
    public PointPath pointPath;

    void Awake()
    {
        Instance = this;
        if(Screen.height < 1080)
        {
            // Integer division: a 720-pixel screen gives size 9, and a 900-pixel screen gives 7.
            MainCamera.orthographicSize = 6480 / Screen.height;
        }
        // Shifts the camera down 0.4 units for each unit of size above 6; size 9 puts it at y =
        // -1.2.
        Vector3 newPos = new Vector3(MainCamera.transform.position.x, (MainCamera.orthographicSize - 6f) * -0.4f, MainCamera.transform.position.z);
        MainCamera.transform.position = newPos;

        for(int i = 0; i < ControlPoints.Count; i ++)
        {
            ControlPoints[i].index = i;
        }

        for (int i = 0; i < TutorialControlPoints.Count; i++)
        {
            TutorialControlPoints[i].index = i;
        }
    }

    void Start()
    {
        if(CalibrationMarks.Instance)
        {
            VitesseMarks = CalibrationMarks.Instance.GetMarks("Lahy", "Vitesse").ToArray();
            PrecisionMarks = CalibrationMarks.Instance.GetMarks("Lahy", "Precision").ToArray();
            ReactionMarks = CalibrationMarks.Instance.GetMarks("Lahy", "Reaction").ToArray();
        }
    }

    public void TestReset()
    {
        point.TestReset();
        pointPath.TestReset();
        for (int i = 0; i < ControlPoints.Count; i++)
        {
            ControlPoints[i].Reset();
        }
    }

    public void TutorialReset()
    {
        point.TutorialReset();
        for (int i = 0; i < TutorialControlPoints.Count; i++)
        {
            TutorialControlPoints[i].Reset();
        }
    }

    void Update()
    {
    }
}
