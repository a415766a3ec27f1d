/*
 * Runs the reaction test in two passes. The first pass plays TestActions random stimuli, each a
 * honk or a briefly shown dot arriving after a 1–3 second wait, and records them in Series. The
 * second pass replays the same Series while random distractions run. Answer times each response
 * from the moment its stimulus appears, adds the time to Delays and counts it right or wrong, and
 * Update times out an unanswered stimulus after 2 seconds. When the second pass ends, speed,
 * vigilance and regularity are computed from Delays, which holds the first pass's times followed
 * by the second's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using UnityEngine.EventSystems;

[Serializable]
public class StoredAction
{
    public StoredAction(float _delay, int _action)
    {
        delay = _delay;
        action = _action;
    }

    public float delay;
    public int action;
}

public class SoundTestController : MonoBehaviour {

    public static SoundTestController Instance;
    public int TestActions; 
    public int currentActions;
    public bool Started;
    public AudioSource Audio;
    public AudioClip Honk;
    public GameObject Dot;
    public Text Timer;

    public Text Delay;
    float currentDelay;
    public bool RightAnswer;
    public bool ActionShown;
    public int RightAnswers;
    public int WrongAnswers;
    public Text Wrong;
    public Text Right;
    private float longestDelay;
    public Vector2 BordersX;
    public Vector2 BordersY;
    public bool isSecondTry = false;
    public Camera cam;
    public float DelaySum;
    public float Vitesse;
    public float Vitesse1;
    public float Vitesse2;
    public float Regularite;
    public float Vigilance;
    public float FadeRate = 1;
    public float Step = 1;
    public List<float> Delays;
    public float[] VitesseMarks;
    public float[] PrecisionMarks;
    public float[] RegulariteMarks;
    public float[] VigilanceMarks;
    [SerializeField]
    public List<StoredAction> Series;
    [SerializeField]
    private int currentActionIndex;

    public string DistractionText;
    public Text Distraction;
    public List<Color> BGColors;
    public Image AnswerColor;
    public Color WrongColor;
    private Color col;
    private bool Fading = false;
    int length;
    private Vector2 startPos;
    private Vector2 endPos;
    public GameObject StartButton;
    bool showText;

    public Button SoundBtn;
    public Button PointBtn;
    public GameObject CheckSoundBtn;
    public GameObject StartBtn;
    public bool testingSound;

    void Awake()
    {
        Instance = this;
        // Scroll speed for the distraction text in pixels per second, so the text moves one screen
        // width in 10 seconds.
        Step = Screen.width / 10f;
        if (Screen.height < 1080)
        {
            // Narrows the dot's horizontal range with screen height; 720 pixels gives ±6.33.
            float screenX = 9.5f * Screen.height / 1080f;
            BordersX = new Vector2(-screenX, screenX);
        }
        Distraction.text = "";
    }

    void Start()
    {
        // Replaces the inspector mark tables when calibration data exists.
        if(CalibrationMarks.Instance)
        {
            VitesseMarks = CalibrationMarks.Instance.GetMarks("Chronoscope", "Vitesse").ToArray();
            RegulariteMarks = CalibrationMarks.Instance.GetMarks("Chronoscope", "Regularite").ToArray();
            VigilanceMarks = CalibrationMarks.Instance.GetMarks("Chronoscope", "Vigilance").ToArray();
            PrecisionMarks = CalibrationMarks.Instance.GetMarks("Chronoscope", "Precision").ToArray();
        }
    }

    public void Reset()
    {
        // The answer counters and Delays are not cleared, so the second pass appends to the first
        // pass's times.
        currentActionIndex = 0;
        DelaySum = 0;
        currentActions = 0;
        currentDelay = 0;
        Delay.text = "0ms";
    }
    
	public void Restart()
    {
        Reset();
        Started = true;
        // The second pass replays from Series[0] and starts the distractions; the first pass
        // starts a fresh series.
        if (isSecondTry)
        {
            ShowNextAction();
            StartCoroutine(RandomDistraction());
        }
        else
        {
            Series = new List<StoredAction>();
            StartCoroutine(RandomAction());
        }
        Canvaser.Instance.Result.gameObject.SetActive(false);
    }

    void Update()
    {
        if(Input.GetButtonDown("Submit"))
        {
            // Lets the Submit key press the start button, or the sound-check button when the start
            // button is hidden.
            if(StartBtn.activeInHierarchy || CheckSoundBtn.activeInHierarchy)
            {
                GameObject button;
                if (StartBtn.activeInHierarchy)
                {
                    button = StartBtn;
                }
                else
                {
                    button = CheckSoundBtn;
                }
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(button, pointerEventData, ExecuteEvents.submitHandler);
            }
        }
        if (Started)
        {
            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);

            if (Input.GetButtonDown("PointAnswer"))
            {
                ExecuteEvents.Execute(PointBtn.gameObject, pointerEventData, ExecuteEvents.submitHandler);
            }
            if (Input.GetButtonDown("SoundAnswer"))
            {
                ExecuteEvents.Execute(SoundBtn.gameObject, pointerEventData, ExecuteEvents.submitHandler);
            }
            // In the second pass, progress is the replay index measured against the recorded
            // series length.
            if (isSecondTry)
            {
                currentActions = currentActionIndex;
                TestActions = Series.Count;
            }
            if (currentActions < TestActions)
            {
                if (ActionShown)
                {
                    currentDelay += Time.deltaTime;
                    Delay.text = (currentDelay * 1000).ToString("0") + "ms";
                    // After 2 seconds without a reply the opposite answer is given, so a timeout
                    // counts as wrong and is recorded as a delay of about 2 seconds.
                    if (currentDelay >= 2)
                    {
                        Answer(!RightAnswer);
                    }
                }
            }
            else
            {
                // Ending a pass flips isSecondTry, so the next Restart runs the other pass.
                Started = false;
                Canvaser.Instance.Result.SetButton(isSecondTry);
                if (isSecondTry)
                {
                    // The first TestActions delays come from the first pass and the next
                    // TestActions from the second. Vigilance is the change between the two means:
                    // 0.45 s and 0.6 s give 0.15.
                    Vitesse1 = ArithmeticMean(Delays.GetRange(0, TestActions));
                    Vitesse2 = ArithmeticMean(Delays.GetRange(TestActions, TestActions));
                    Vigilance = Mathf.Abs(Vitesse2 - Vitesse1);
                    Vitesse = ArithmeticMean(Delays);
                    Regularite = StandardDeviation();
                    Canvaser.Instance.Result.ShowChronoscope();
                }
                isSecondTry = !isSecondTry;
            }

            if (Fading)
            {
                // Each frame Lerp removes a FadeRate·deltaTime share of the remaining alpha, so
                // the wrong-answer flash fades gradually until it drops below 0.0001 and the image
                // is hidden.
                if (AnswerColor.color.a > 0.0001f)
                {
                    col = AnswerColor.color;
                    col.a = Mathf.Lerp(col.a, 0, FadeRate * Time.deltaTime);
                    AnswerColor.color = col;
                }
                else
                {
                    Fading = false;
                    AnswerColor.gameObject.SetActive(false);
                }
            }
            if (showText)
            {
                // Moves the text left until it passes endPos, which ChooseDistraction sets two
                // screen widths plus the text width to the left.
                if (Distraction.rectTransform.anchoredPosition.x > endPos.x)
                {
                    startPos.x -= Step * Time.deltaTime;
                    Distraction.rectTransform.anchoredPosition = startPos;
                }
                else
                {
                    Distraction.text = "";
                    showText = false;
                }
            }
        }
    }

    /// <summary>
    /// Scrolls the text by Step pixels every 0.01 s of real time, ignoring Time.timeScale, until it
    /// sits a screen width plus its own width left of the origin.
    /// </summary>
    IEnumerator ShowDistractionText()
    {
        Distraction.text = DistractionText;
        length = TextLength(Distraction);
        startPos = new Vector2(0, 0);
        endPos = new Vector2(-(Screen.width + length), 0);
        while (Distraction.rectTransform.anchoredPosition.x > endPos.x)
        {
            yield return new WaitForSecondsRealtime(0.01f);
            startPos.x -= Step;
            Distraction.rectTransform.anchoredPosition = startPos;
        }
        Distraction.text = "";
    }

    int TextLength(Text text)
    {
        int totalLength = 0;

        CharacterInfo characterInfo = new CharacterInfo();

        for (int i = 0; i < text.text.Length; i++)
        {
            // Adds each character's advance at the best-fit font size, which gives the rendered
            // text width in pixels.
            text.font.GetCharacterInfo(text.text[i], out characterInfo, text.cachedTextGenerator.fontSizeUsedForBestFit, FontStyle.Normal);
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }

    public void Answer(bool IsSound)
    {
        if(Started)
        {
            // Only a press while a stimulus is pending is timed; a press with nothing pending
            // counts as wrong and adds no delay.
            if (ActionShown)
            {
                ActionShown = false;
                if (currentDelay > longestDelay)
                {
                    longestDelay = currentDelay;
                }
                Delays.Add(currentDelay);
                DelaySum += currentDelay;
                currentDelay = 0;
                // RightAnswer is true for the honk, so the sound button on a honk or the point
                // button on a dot counts as right.
                if (IsSound == RightAnswer)
                {
                    RightAnswers++;
                    Right.text = RightAnswers.ToString();
                }
                else
                {
                    WrongAnswers++;
                    Wrong.text = WrongAnswers.ToString();
                    AnswerColor.color = WrongColor;
                    AnswerColor.gameObject.SetActive(true);
                    Fading = true;
                }
                if (isSecondTry)
                {
                    currentActionIndex++;
                    // In the second pass the next stored stimulus is scheduled only while any
                    // remain; Update ends the pass once the index reaches Series.Count.
                    if (currentActionIndex < Series.Count)
                        ShowNextAction();
                }
                else
                {
                    currentActions++;
                    // In the first pass each answer schedules a new random stimulus.
                    StartCoroutine(RandomAction());
                }
            }
            else
            {
                WrongAnswers++;
                Wrong.text = WrongAnswers.ToString();
                AnswerColor.color = WrongColor;
                AnswerColor.gameObject.SetActive(true);
                Fading = true;
            }
        }    
    }

    public float StandardDeviation()
    {
        float sum = 0;
        float current;

        var average = ArithmeticMean(Delays);

        for (int i = 0; i < Delays.Count; i++)
        {
            current = Delays[i];

            sum += Mathf.Pow((current - average), 2);
        }

        // Divides by the count, which is the population form: delays 0.4 and 0.6 give mean 0.5 and
        // deviation 0.1.
        sum = Mathf.Sqrt(sum / Delays.Count);

        return sum;
    }

    public float ArithmeticMean(List<float> source)
    {
        float sum = 0;
        for (int i = 0; i < source.Count; i++)
        {
            sum += source[i];
        }
        // An empty list gives 0/0, which is NaN for float.
        return sum / source.Count;
    }
    public void ShowNextAction()
    {
        ShowNextAction(Series[currentActionIndex]);
    }
    public void ShowNextAction(StoredAction action)
    {
        StartCoroutine(NextAction(action.delay, action.action));
    }

    IEnumerator NextAction(float delay, int action)
    {
        // Captures the current pass, so a stimulus scheduled before the pass flipped, or before
        // the test stopped, is dropped when its wait ends.
        bool curTry = isSecondTry;
        yield return new WaitForSeconds(delay);
        if(curTry == isSecondTry && Started)
        {
            if (action == 0)
            {
                Audio.PlayOneShot(Honk, 1);
                RightAnswer = true;
                ActionShown = true;
            }
            else if (action == 1)
            {
                // Places the dot uniformly inside BordersX by BordersY; for borders ±9.5, x = -9.5
                // + r·19.
                Dot.transform.position = new Vector3(BordersX.x + UnityEngine.Random.Range(0f, 1f) * (BordersX.y - BordersX.x), BordersY.x + UnityEngine.Random.Range(0f, 1f) * (BordersY.y - BordersY.x), Dot.transform.position.z);
                Dot.SetActive(true);
                RightAnswer = false;
                ActionShown = true;
                // The dot stays visible for 0.3 s, but the answer stays pending until a button is
                // pressed or the timeout fires.
                yield return new WaitForSeconds(0.3f);
                Dot.SetActive(false);
            }
        }
    }

    IEnumerator RandomAction()
    {
        bool curTry = isSecondTry;
        float delay = UnityEngine.Random.Range(1f, 3f);
        yield return new WaitForSeconds(delay);
        if (curTry == isSecondTry && Started)
        {
            int action = UnityEngine.Random.Range(0, 2);
            // The wait and kind are stored so the second pass can replay the identical sequence.
            Series.Add(new StoredAction(delay, action));
            if (action == 0)
            {
                Audio.PlayOneShot(Honk, 1);
                RightAnswer = true;
                ActionShown = true;
            }
            else if (action == 1)
            {
                Dot.transform.position = new Vector3(BordersX.x + UnityEngine.Random.Range(0f, 1f) * (BordersX.y - BordersX.x), BordersY.x + UnityEngine.Random.Range(0f, 1f) * (BordersY.y - BordersY.x), Dot.transform.position.z);
                Dot.SetActive(true);
                RightAnswer = false;
                ActionShown = true;
                yield return new WaitForSeconds(0.3f);
                Dot.SetActive(false);
            }
        }
    }

    IEnumerator RandomDistraction()
    {
        // Fires a distraction every 1–3 seconds for as long as the pass runs.
        while (Started)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
            ChooseDistraction();
        }
    }

    public void ChooseDistraction()
    {
        // Picks a background colour change, a vibration or the scrolling text. When text is
        // already scrolling, the third choice becomes a colour change or a vibration instead.
        int choice = UnityEngine.Random.Range(0, 3);

        switch(choice)
        {
            case 0:
                {
                    cam.backgroundColor = BGColors[UnityEngine.Random.Range(0, BGColors.Count - 1)];
                    break;
                }
            case 1:
                {
                    Handheld.Vibrate();
                    break;
                }
            case 2:
                {
                    if(showText)
                    {
                        choice = UnityEngine.Random.Range(0, 2);
                        if (choice == 0)
                        {
                            cam.backgroundColor = BGColors[UnityEngine.Random.Range(0, BGColors.Count - 1)];
                        }
                        else
                        {
                            Handheld.Vibrate();
                        }
                    }
                    else
                    {
                        Distraction.text = DistractionText;
                        length = TextLength(Distraction);
                        startPos = new Vector2(0, 0);
                        // A 1920-pixel screen and 300-pixel text give endPos -4140, which takes
                        // about 21.6 s at a Step of 192.
                        endPos = new Vector2(-(2 * Screen.width + length), 0);
                        Debug.Log(endPos);
                        showText = true;
                    }
                    break;
                }
        }
    }

    public void CheckSound()
    {
        if(!StartButton.activeInHierarchy)
        {
            StartButton.SetActive(true);
        }
    }

    public void StartSoundTest()
    {
        testingSound = true;
        // Honks once per second until StopSoundTest clears testingSound.
        StartCoroutine(testSound());
    }

    public void StopSoundTest()
    {
        testingSound = false;
    }

    IEnumerator testSound()
    {
        while (testingSound)
        {
            Audio.PlayOneShot(Honk, 1);
            yield return new WaitForSeconds(1);
        }
    }
}
