/*
 * A checkpoint on the traced path that switches to the passed sprite when something leaves its
 * trigger. It does so only if it is the first point, or if its predecessor in the same list
 * (tutorial or main) is already passed, so points count only in order.
 */
using UnityEngine;

public class ControlPoint : MonoBehaviour {

    public bool Passed;
    public int index;
    public SpriteRenderer Img;
    public bool IsTutorial;

    void OnTriggerExit2D(Collider2D collision)
    {
        if(!IsTutorial && (index == 0 || (index > 0 && PointTestController.Instance.ControlPoints[index - 1].Passed)) || IsTutorial && (index == 0 || (index > 0 && PointTestController.Instance.TutorialControlPoints[index - 1].Passed)))
        {
            Passed = true;
            Img.sprite = PointTestController.Instance.PassedImg;
        }
    }

    public void Reset()
    {
        Passed = false;
        Img.sprite = PointTestController.Instance.NotPassedImg;
    }
}
