/*
 * Shows a title and warning text for TimeShown seconds, fades both out, then loads the Start
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Warning : MonoBehaviour
{
    public Text Title;

    public Text WarningText;

    public float speed = 1.0F;
    public float TimeShown = 10.0F;

    public Color transparent;

    // Start is called before the first frame update
    void Start()
    {
        // Both texts fade toward the title's colour with zero alpha.
        transparent = Title.color;
        transparent.a = 0;
        StartCoroutine(ShowWarning());
    }

    IEnumerator ShowWarning()
    {
        // Instruction shown during 10 seconds before disapearing
        yield return new WaitForSeconds(TimeShown);
        // Each frame moves a speed*deltaTime share of the remaining distance, so alpha falls off
        // gradually; only the title's alpha ends the loop.
        while(Title.color.a > 0.01f)
        {
            yield return new WaitForEndOfFrame();
            Title.color = Color.Lerp(Title.color, transparent, speed * Time.deltaTime);
            WarningText.color = Color.Lerp(WarningText.color, transparent, speed * Time.deltaTime);
        }
        SceneManager.LoadScene("Start");
    }
}
