/*
 * Displays four stored test scores as labels and, when every test has a valid score, a
 * driving-fitness conclusion. SetText maps each PlayerPrefs score to a label and tallies it into
 * one of four counters. SetConclusion then picks one of three texts from those tallies.
 * ShowConclusion must be set true before SetTexts, because SetText can only clear it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestsResults : MonoBehaviour
{
    public Text ChronoscopeResult;
    public Text VCMResult;
    public Text VoitureResult;
    public Text LahyResult;
    public GameObject ConclusionPanel;
    public GameObject NoConclusionMessage;
    public Text ConclusionText;

    /// <summary>
    /// Tallies per level; after ResetCounters and a full SetTexts pass that keeps a conclusion,
    /// they sum to 4.
    /// </summary>
    private int Faible = 0;
    private int Modere = 0;
    private int Correct = 0;
    private int Eleve = 0;

    private bool ShowConclusion;

    //Faible/Modere (only first and second conclusion could be used
    public string Conclusion1 =
@"Vos résultats sont justes pour vous permettre
	de conduire des véhicules légers et trop faibles pour vous permettre de
	conduire des véhicules lourds.";
    //Une des answers Faible/Modere and another that is Correct/Eleve
    public string Conclusion2 =
@"Vos résultats vous permettent d’être apte pour
	la conduite de véhicules légers mais ils sont trop insuffisants pour
	vous permettre de conduire des véhicules lourds.";
    //Correct/Eleve, last possible conclusion
    public string Conclusion3 =
@"Vos résultats vous permettent d’être apte pour
	la conduite de véhicules légers et lourds.";

    /// <summary>
    /// Return true if we can show a conclusion
    /// </summary>
    /// <returns></returns>
    public bool HasConclusion()
    {
        // Refreshes the labels and counters as a side effect; returns false if any test is
        // unfinished or unscored.
        ShowConclusion = true;
        SetTexts();
        return ShowConclusion;
    }

    public void OpenResults()
    {
        ShowConclusion = true;
        // Counters are zeroed first so reopening does not add to the previous tallies.
        ResetCounters();
        SetTexts();
        if (ShowConclusion)
        {
            SetConclusion();
            ConclusionPanel.SetActive(true);
            NoConclusionMessage.SetActive(false);
            // Records in PlayerPrefs that a conclusion was displayed.
            PlayerPrefs.SetInt("ResultShown", 1);
        }
        else
        {
            ConclusionPanel.SetActive(false);
            NoConclusionMessage.SetActive(true);
        }

        gameObject.SetActive(true);
    }

    private void SetConclusion()
    {
        // Three or four FAIBLE/MODERE scores give Conclusion1.
        if (Faible + Modere >= 3)
        {
            ConclusionText.text = Conclusion1;
            return;
        }
        if (Faible + Modere == 2)
        {
            // With two FAIBLE/MODERE, Eleve == 2 means the other two tests are ELEVE, giving
            // Conclusion2. One CORRECT and one ELEVE, or two CORRECT, give Conclusion1.
            if (Eleve == 2)
            {
                ConclusionText.text = Conclusion2;
            }
            else
            {
                ConclusionText.text = Conclusion1;
            }
            return;
        }
        if (Faible + Modere == 1)
        {
            ConclusionText.text = Conclusion2;
            return;
        }
        if (Faible + Modere == 0)
        {
            // With no FAIBLE/MODERE, all four CORRECT gives Conclusion2, and any ELEVE among them
            // gives Conclusion3.
            if (Correct == 4)
            {
                ConclusionText.text = Conclusion2;
            }
            else
            {
                ConclusionText.text = Conclusion3;
            }
        }
    }

    private void ResetCounters()
    {
        Faible = 0;
        Modere = 0;
        Correct = 0;
        Eleve = 0;
    }

    private void SetTexts()
    {
        SetText(ChronoscopeResult, "ChronoscopeResult");
        SetText(VCMResult, "VCMResult");
        SetText(VoitureResult, "VoitureResult");
        SetText(LahyResult, "LahyResult");
    }

    /// <summary>
    /// Set the text component with the playerpref score. Count the number of "faible, modere, correct, eleve" for the conclusion
    /// </summary>
    /// <param name="text"></param>
    /// <param name="testName"></param>
    public void SetText(Text text, string testName)
    {
        // A missing key reads as 0 and falls to the default case. -1 marks an unfinished test, and
        // both cases suppress the conclusion.
        switch (PlayerPrefs.GetInt(testName))
        {
            case -1:
                text.text = "NON FINI";
                ShowConclusion = false;
                break;
            case 1:
                text.text = "FAIBLE";
                Faible++;
                break;
            case 2:
                text.text = "MODERE";
                Modere++;
                break;
            case 3:
                text.text = "CORRECT";
                Correct++;
                break;
            case 4:
                text.text = "ELEVE";
                Eleve++;
                break;
            default:
                text.text = "---";
                ShowConclusion = false;
                break;
        }
    }
}
