/*
 * A calibration page for one test. Opening it fills every result row from the stored marks,
 * records this test as the one being edited and shows the page; closing it only hides the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CalibrationTest : MonoBehaviour {
    public Text Name;
    public List<CalibrationResult> Results;

    public void Open(bool toOpen)
    {
        if(toOpen)
        {
            for(int i = 0; i < Results.Count; i ++)
            {
                Results[i].SetMarks(Name.text);
            }
            CalibretionSettings.Instance.Test = Name.text;
        }
        gameObject.SetActive(toOpen);
    }
}
