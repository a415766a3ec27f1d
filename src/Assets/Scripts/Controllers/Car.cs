/*
 * Positions a car along its road. Set measures the road's x span, and MoveCar places the car at a
 * fraction of it: borders (-2, 4) and 0.5 give x = 1.
 */
using UnityEngine;

public class Car : MonoBehaviour {

    public Road CarsRoad;
    private float distance;

	/// <summary>
	/// Set must run before MoveCar, which reads distance.
	/// </summary>
	public void Set () {
        distance = CarsRoad.Borders.y - CarsRoad.Borders.x;
        Reset();
	}

    public void MoveCar(float percenage)
    {
        transform.position = new Vector3(CarsRoad.Borders.x + distance * percenage, transform.position.y, transform.position.z);
    }

    public void Reset()
    {
        transform.position = CarsRoad.StartPosition + TestController.Instance.CarOffset;
    }
}
