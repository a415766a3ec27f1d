using UnityEngine;

public class ObjectRotation : MonoBehaviour {


    public float X;
    public float Y;
    public float Z;

    // Update is called once per frame
    void Update () {
        // X, Y and Z are degrees per second. Scaling by deltaTime keeps the rate the same at any
        // frame rate.
        transform.Rotate(new Vector3(X, Y, Z) * Time.deltaTime);
    }
}
