/*
 * One row of the calibration screen. Its Name text is a result key, and its input fields show that
 * result's marks for the opened test; selecting the row records it as the result being edited.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CalibrationResult : MonoBehaviour {
    public Text Name;
    public List<InputField> Marks;

    public void SetMarks(string test)
    {
        List<float> marks = CalibrationMarks.Instance.GetMarks(test, Name.text);
        for(int i = 0; i < marks.Count; i ++)
        {
            Marks[i].text = marks[i].ToString();
        }
    }

    public void SetResult()
    {
        CalibretionSettings.Instance.Result = Name.text;
    }
}
