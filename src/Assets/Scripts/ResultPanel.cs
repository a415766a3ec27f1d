/*
 * Scores results and draws them as image fill bars. Each Show method zeroes ScoreSum, calls
 * ShowResult for every metric of one test, then stores the rounded mean score under that test's
 * PlayerPrefs key. GetValueOnImage turns a value into both a fill fraction and a score from a
 * falling list of borders, and Transition eases the image fill toward that fraction. Update lets
 * Submit press the start or continue button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResultPanel : MonoBehaviour
{

    [SerializeField]
    private string TestName;
    public Text ResultText;
    public GameObject NextTryButton;
    public GameObject FinishButton;
    public GameObject Results;
    public Image Vitesse;
    public Image Precision;
    public Image Regularite;
    public Image Vigilance;
    public Text VitesseText;
    public Text PrecisionText;
    public Text RegulariteText;
    public Text VigilanceText;
    public Text ReactionText;
    public Image Reaction;
    /// <summary>
    /// Running total of metric scores, which each Show method divides by its metric count.
    /// </summary>
    public int ScoreSum = 0;
    /// <summary>
    /// Rate passed to Lerp, scaled by frame time, for the fill animation.
    /// </summary>
    public float Speed = 2f;

    public GameObject StartBtn;
    public GameObject ContinueBtn;
    /// <summary>
    /// On the second try the finish button and the results show; otherwise only the next-try button
    /// shows.
    /// </summary>
    public void SetButton(bool isSecondTry)
    {
        FinishButton.SetActive(isSecondTry);
        NextTryButton.SetActive(!isSecondTry);
        Results.SetActive(isSecondTry);
        gameObject.SetActive(true);
    }
    void Update()
    {
        if (Input.GetButtonDown("Submit"))
        {
            GameObject _startBtn = null;
            // StartBtn wins when it is active; otherwise ContinueBtn is used whenever it is
            // assigned, whether or not it is active.
            if (StartBtn.activeInHierarchy)
                _startBtn = StartBtn;
            else if (ContinueBtn)
                _startBtn = ContinueBtn;

            PointerEventData pointer = new PointerEventData(EventSystem.current);

            ExecuteEvents.Execute(_startBtn, pointer, ExecuteEvents.submitHandler);
        }
    }

    public void ShowChronoscope()
    {
        ScoreSum = 0;

        ShowResult("Vitesse", SoundTestController.Instance.Vitesse, Vitesse, SoundTestController.Instance.VitesseMarks);
        ShowResult("Précision", SoundTestController.Instance.WrongAnswers, Precision, SoundTestController.Instance.PrecisionMarks);
        ShowResult("Régularité", SoundTestController.Instance.Regularite, Regularite, SoundTestController.Instance.RegulariteMarks);
        ShowResult("Vigilance", SoundTestController.Instance.Vigilance, Vigilance, SoundTestController.Instance.VigilanceMarks);

        // A sum of 10 gives 2.5, and RoundToInt rounds halves to the even number, so this stores
        // 2.
        PlayerPrefs.SetInt("ChronoscopeResult", Mathf.RoundToInt(ScoreSum / 4f));
    }

    

    public void ShowLahy()
    {
        ScoreSum = 0;
        // Unlike ShowChronoscope, this activates the panel itself.
        gameObject.SetActive(true);

        ShowResult("Vitesse", PointPath.Instance.timer , Vitesse, PointTestController.Instance.VitesseMarks);
        ShowResult("Précision", PointPath.Instance.MissedCount, Precision, PointTestController.Instance.PrecisionMarks);
        ShowResult("Réaction", PointPath.Instance.Reaction, Reaction, PointTestController.Instance.ReactionMarks);

        PlayerPrefs.SetInt("LahyResult", Mathf.RoundToInt(ScoreSum / 3f));
    }

    public void ShowVoiture()
    {
        ScoreSum = 0;
        gameObject.SetActive(true);

        ShowResult("Précision", TestController.Instance.OffRoadCount, Precision, TestController.Instance.PrecisionMarks);
        ShowResult("Réaction", TestController.Instance.Reaction, Reaction, TestController.Instance.ReactionMarks);

        PlayerPrefs.SetInt("VoitureResult", Mathf.RoundToInt(ScoreSum / 2f));
    }

    public void ShowVcm()
    {
        ScoreSum = 0;
        gameObject.SetActive(true);

        ShowResult("Précision", ObjectsTestController.Instance.WrongAnswers, Precision, ObjectsTestController.Instance.PrecisionMarks);

        // With a single metric, the score is stored without averaging.
        PlayerPrefs.SetInt("VCMResult", ScoreSum);
    }

    public void ShowResult(string resName, float value, Image img, float[] borders)
    {
        img.fillAmount = 0;
        // The fill restarts from 0. Computing the target also adds to ScoreSum.
        StartCoroutine(Transition(0f, GetValueOnImage(resName, value, borders), img));
    }

    /// <summary>
    /// Borders must fall from borders[0]. A value at or above borders[0] scores 1 with no fill,
    /// each segment passed adds 1/(n-1) of fill, and the segment holding the value adds its partial
    /// share and scores i. With {10, 6, 2}, the value 4 gives 0.5 + 0.25 = 0.75 fill and a score of
    /// 2; 12 gives 0 and 1; 1 gives full fill and 2.
    /// </summary>
    public float GetValueOnImage(string resName, float value, float[] borders)
    {
        float _fillAmount = 0f;
        bool _hasResult = false;
        if (value >= borders[0])
        {
            ScoreSum++;
            return 0f;
        }
        else
        {
            for (int i = 1; i < borders.Length; i++)
            {
                if (value > borders[i])
                {
                    // This is how far the value sits down from borders[i-1] toward borders[i],
                    // scaled to one segment's share.
                    _fillAmount += ((1 - ((value - borders[i]) / (borders[i - 1] - borders[i]))) / (borders.Length - 1));
                    ScoreSum += i;
                    _hasResult = true;
                    break;
                }
                else
                {
                    _fillAmount += 1f / (borders.Length - 1);
                }
            }
            // Below every border, the fill is full and the top score, borders.Length - 1, applies.
            if (!_hasResult)
                ScoreSum += (borders.Length - 1);
        }
        return _fillAmount;
    }

    IEnumerator Transition(float startVal, float endVal, Image img)
    {
        // Each step closes Time.deltaTime × Speed of the remaining gap. An endVal of 0 skips the
        // loop entirely.
        while (img.fillAmount < endVal)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            img.fillAmount = Mathf.Lerp(img.fillAmount, endVal, Time.deltaTime * Speed);
        }
    }
}
