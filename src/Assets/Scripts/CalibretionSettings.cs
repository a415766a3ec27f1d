/*
 * Holds the test, result and mark index currently chosen on the calibration screen, and writes
 * edited values into CalibrationMarks. SetResult and SetIndex must run before a value arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CalibretionSettings : MonoBehaviour {

    public static CalibretionSettings Instance;
    public string Test;
    public string Result;
    public int Index;
    public List<CalibrationTest> Tests;

	void Awake () {
        Instance = this;
	}

    void Start()
    {
        Tests[0].Open(true);
    }

    public void SetMark(float val)
    {
        CalibrationMarks.Instance.SetMark(Test, Result, Index, val);
    }

    public void SetMarkString(string val)
    {
        // float.Parse uses the current culture and throws on text that is not a number.
        SetMark(float.Parse(val));
    }

    public void SetIndex(int ind)
    {
        Index = ind; 
    } 
}
