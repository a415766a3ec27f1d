/*
 * Drives the Voiture and Lahy tests through host commands (sliders, held axes, leaving or entering
 * named roads and control points), then checks positions, counts, timers and stored results. Each
 * test logs in with 1111 credits first.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarsAndPointTests : AppTest
{
    static void OpenTest(string button)
    {
        ToStart();
        LogIn("driver@example.com", 1111);
        Do("click " + button, "key Submit", "key Submit");
    }

    [Fact]
    public void TheVoitureCountsTheCarsOffTheirRoadsAndTheirReturns()
    {
        OpenTest("Voiture");
        // The exit and enter before Start are expected not to count: OffRoadCount is 1 below, from
        // the later exit alone.
        Do("exit LeftRoad", "enter LeftRoad", "click Start", "wait 3.1");
        Road left = Get<Road>("LeftRoad");
        float start = left.transform.position.x;
        Do("slide LeftSlider 0.9", "hold Vertical -1 0.5", "exit LeftRoad", "wait 1", "enter LeftRoad");
        Assert.NotEqual(start, left.transform.position.x);
        // A slider value of 0.9 puts the left car at -6 + 4 × 0.9 = -2.4.
        Assert.Equal(-6 + 4 * 0.9f, Get<Car>("LeftCar").transform.position.x, 3);
        Assert.Equal(0.25f, Get<Slider>("RightSlider").value, 2);
        Assert.Equal(1, TestController.Instance.OffRoadCount);
        Assert.Equal(1, left.TimesToReturn[0], 1);
        Assert.StartsWith("1.0", Get<Text>("LeftMissed").text);
        // Counting from Start, the result is still 0 after about 61.6 seconds (3.1 + 0.5 + 1 +
        // 57), and it is set within two more.
        Do("wait 57");
        Assert.Equal(0, PlayerPrefs.GetInt("VoitureResult"));
        Do("wait 2");
        Assert.InRange(PlayerPrefs.GetInt("VoitureResult"), 1, 4);
        Assert.True(Shown("Reaction"));
    }

    [Fact]
    public void TheLahyTrainsThenTimesTheCourseThroughItsControlPointsInOrder()
    {
        OpenTest("Lahy");
        Do("click StartTraining", "wait 4");
        Assert.StartsWith("29", Get<Text>("Missed").text);
        Do("exit TutorialCP1", "exit TutorialCP2", "exit TutorialCP3", "enter TutorialFinish");
        Do("click StartTest", "wait 3.1", "slide LeftSlider 0.5", "hold Horizontal 1 1");
        // Holding Horizontal at 1 for one second is expected to take the slider from 0.5 to 0.8,
        // which puts the point at -8 + 16 × 0.8 = 4.8.
        Assert.Equal(0.8f, Get<Slider>("LeftSlider").value, 2);
        Assert.Equal(-8 + 16 * 0.8f, Get<Point>("Point").transform.position.x, 2);
        // Leaving CP2 and reaching Finish out of order must neither pass CP2 nor store a result.
        Do("exit CP2", "enter Finish");
        Assert.False(PointTestController.Instance.ControlPoints[1].Passed);
        Assert.Equal(0, PlayerPrefs.GetInt("LahyResult"));
        Do("exit CP1", "exit CP2", "exit CP3", "exit CP4", "exit TestPath", "wait 1", "enter TestPath", "enter Finish");
        Assert.Equal("1", Get<Text>("Missed").text);
        Assert.Equal(1, PointPath.Instance.Reaction, 1);
        Assert.InRange(PlayerPrefs.GetInt("LahyResult"), 1, 4);
    }

    [Fact]
    public void TheLahyEndsAtItsTimeLimit()
    {
        ToStart();
        LogIn("driver@example.com", 1111);
        Do("click Calibration", "click TabLahy", "type LahyVitesse0 10", "key Cancel");
        // LahyVitesse0 was set to 10 above, so the panel is expected between 12.9 and 13.1 seconds
        // after StartTest, with the timer at 10 and an empty Vitesse bar.
        Do("click Lahy", "key Submit", "key Submit", "click StartTraining", "wait 35", "click StartTest", "wait 12.9");
        Assert.False(Shown("ResultPanel"));
        Do("wait 0.2");
        Assert.Equal(10, PointPath.Instance.timer);
        Assert.Equal(0, Get<Image>("Vitesse").fillAmount);
        Assert.True(Shown("ResultPanel"));
    }

    [Fact]
    public void PopUpsComeToTheFrontAndTheWheelsTurn()
    {
        OpenTest("Voiture");
        Do("key Cancel");
        Transform root = Engine.Find("Canvaser").transform;
        // The last child of the Canvaser transform is drawn last, so the QuitPanel is on top.
        Assert.Same(Engine.Find("QuitPanel").transform, root.GetChild(root.childCount - 1));
        Assert.True(Engine.Find("LeftWheels").transform.eulerAngles.x > 0);
    }
}
