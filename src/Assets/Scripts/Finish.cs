/*
 * Trigger at the end of the point path. When any 2D collider enters it, it ends the scored run
 * once the last control point is passed: the point stops, Reaction is averaged and the Lahy result
 * is shown. In tutorial mode it instead finishes the tutorial once the last tutorial point is
 * passed.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    public bool IsTutorial;
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!IsTutorial && PointTestController.Instance.ControlPoints[PointTestController.Instance.ControlPoints.Count - 1].Passed)
        {
            PointPath.Instance.Started = false;
            PointPath.Instance.SetReaction();
            Canvaser.Instance.Result.ShowLahy();
        }
        else if (IsTutorial)
        {
            if (PointTestController.Instance.TutorialControlPoints[PointTestController.Instance.TutorialControlPoints.Count - 1].Passed)
                PointPath.Instance.FinishTutorial();
        }        
    }

}
