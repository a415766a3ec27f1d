/*
 * Keeps this object alive across scene loads.
 */
using UnityEngine;

public class SampleScript : MonoBehaviour {

	void Awake () {
        DontDestroyOnLoad(this);
	}
}
