using UnityEngine;

/// <summary>
/// Holds the expected answer for each checkbox of one task.
/// </summary>
public class Task : MonoBehaviour
{
    public bool TrafficLight;
    public bool Car;
    public bool RoadSign;
    public bool Pedestian;
    public bool BicycleRider;

    public bool IsShown;

    /// <summary>
    /// Each are the order of the respective checkboxes 
    /// </summary>
    /// <param name="trafficLight"></param>
    /// <param name="car"></param>
    /// <param name="roadSign"></param>
    /// <param name="pedestrian"></param>
    /// <param name="bicycleRider"></param>
    /// <returns>Number of correct answers</returns>
    public int Check(bool trafficLight, bool car, bool roadSign, bool pedestrian, bool bicycleRider)
    {
        // Scores 0 to 5, one point per checkbox that matches its expected value, so leaving a box
        // unticked that should stay unticked also scores. If only Car is expected and nothing is
        // ticked, the score is 4.
        int correctAnswers = 0;
        if(trafficLight == TrafficLight)
        {
            correctAnswers++;
        }
        if (car == Car)
        {
            correctAnswers++;
        }
        if (roadSign == RoadSign)
        {
            correctAnswers++;
        }
        if (pedestrian == Pedestian)
        {
            correctAnswers++;
        }
        if(bicycleRider == BicycleRider)
        {
            correctAnswers++;
        }

        return correctAnswers;
    }
}
