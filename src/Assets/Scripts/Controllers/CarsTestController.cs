/*
 * Singleton holding the precision and reaction mark tables for the cars test.
 */
using UnityEngine;

public class CarsTestController : MonoBehaviour {

	public static CarsTestController Instance;
	public float[] PrecisionMarks;
	public float[] ReactionMarks;

	void Awake () {
		Instance = this;
	}
}
