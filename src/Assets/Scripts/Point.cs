/*
 * Moves the test point inside a rectangle given by BordersX and BordersY. ChangePosX and
 * ChangePosY map a 0–1 fraction onto that rectangle, and the resets write the inverse fraction
 * back to the two sliders. Keyboard axes only nudge the sliders, and only while PointPath has
 * started.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Point : MonoBehaviour {

    public Slider X;
    public Slider Y;

    public Vector3 TestStartPosition;
    public Vector3 TutorialStartPosition;
    /// <summary>
    /// Each Vector2 holds the minimum in x and the maximum in y, as width and height show.
    /// </summary>
    public Vector2 BordersX;
    public Vector2 BordersY;

    float width;
    float height;

    public float Step = 0.01f;

    public TrailRenderer Trail;

    private void Awake()
    {
        width = BordersX.y - BordersX.x;
        height = BordersY.y - BordersY.x;

        Trail.sortingLayerName = "Point";
        Trail.sortingOrder = 1;
    }

    private void Update()
    {
        if (PointPath.Instance.Started)
        {
            if (Input.GetButton("Horizontal"))
            {
                ChangePosXByButton(Input.GetAxis("Horizontal"));
            }

            if (Input.GetButton("Vertical"))
            {
                ChangePosYByButton(Input.GetAxis("Vertical"));
            }
        }
    }

    public void ChangePosXByButton(float x)
    {
        // Only the sign of the axis counts, so the speed is Step per second; with Step 0.01 at 60
        // fps, that is about 0.000167 per frame.
        X.value += Mathf.Sign(x) * Step * Time.deltaTime;
    }

    public void ChangePosYByButton(float y)
    {
        Y.value += Mathf.Sign(y) * Step * Time.deltaTime;
    }

    public void ChangePosX(float x)
    {
        // x is a fraction: with BordersX (-2, 2), x = 0.25 gives world x -1.
        transform.position = new Vector3(BordersX.x + width * x, transform.position.y, transform.position.z);
    }

    public void ChangePosY(float y)
    {
        transform.position = new Vector3(transform.position.x, BordersY.x + height * y, transform.position.z);
    }

    public void TestReset()
    {
        transform.position = TestStartPosition;
        // This needs distinct border values, since width is the divisor.
        X.value = (TestStartPosition.x - BordersX.x) / width;
        Y.value = (TestStartPosition.y - BordersY.x) / height;
        // Clearing the trail removes the line left by the previous run.
        Trail.Clear();
    }
    public void TutorialReset()
    {
        transform.position = TutorialStartPosition;
        X.value = (TutorialStartPosition.x - BordersX.x) / width;
        Y.value = (TutorialStartPosition.y - BordersY.x) / height;
        Trail.Clear();
    }
}
