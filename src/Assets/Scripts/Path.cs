/*
 * Reports the point leaving and re-entering this 2D trigger to PointPath.
 */
using UnityEngine;

public class Path : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D col)
    {
        PointPath.Instance.LeftPath();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        PointPath.Instance.ReturnedToPath();
    }
}
