/*
 * Runs the Chronoscope and VCM tests from the menu after a fresh login, and checks charging, the
 * tutorial, answers, scoring and what quitting or a cut leaves stored. PlayChronoscopeTry polls
 * SoundTestController every 0.1 seconds and answers each action once it shows, so a try it plays
 * has no wrong answers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundAndObjectsTests : AppTest
{
    const string Email = "tester@example.com";

    /// <summary>Logged in with these credits, on the first visit of the test that the menu button opens.</summary>
    static void OpenTest(string button, int credits = 1111)
    {
        ToStart();
        LogIn(Email, credits);
        Do("click " + button);
    }

    /// <summary>Answers each action right; returns the actions shown, 0 for a honk and 1 for a dot.</summary>
    static List<int> PlayChronoscopeTry()
    {
        SoundTestController sound = SoundTestController.Instance;
        List<int> shown = new List<int>();
        Do("wait 3");
        // Each pass either waits 0.1 seconds or, when an action shows, records it and presses its
        // matching key, until Started turns false.
        while (sound.Started)
        {
            if (sound.ActionShown) shown.Add(sound.RightAnswer ? 0 : 1);
            Do(!sound.ActionShown ? "wait 0.1" : sound.RightAnswer ? "key SoundAnswer" : "key PointAnswer");
        }
        return shown;
    }

    [Fact]
    public void StartingATestChargesItAndResetsTheResultsOfANewCredit()
    {
        ToStart();
        PlayerPrefs.SetInt("LahyResult", 3);
        LogIn(Email, 1111);
        Do("click Chronoscope");
        // Chronoscope takes 1000 of the 1111, leaving 111, and VCM then takes 100, leaving 11; the
        // LahyResult planted before login reads 0 once a test starts.
        Assert.Equal("Sound", Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("LahyResult"));
        Assert.Equal(111, RequestManager.Instance.GetCredits(Email));
        Do("key Cancel", "click QuitYes", "wait 0.1", "click VCM");
        Assert.Equal("Objects", Scene);
        Assert.Equal(11, RequestManager.Instance.GetCredits(Email));
    }

    [Fact]
    public void TheTutorialShowsOnTheFirstVisitOnly()
    {
        OpenTest("Chronoscope");
        Do("key SoundAnswer");
        Assert.True(Shown("Page1"));
        Do("key PointAnswer", "key SoundAnswer");
        Assert.True(Shown("StartPanel"));
        Do("key Cancel", "click QuitYes", "wait 0.1", "click VCM", "click Next1", "key Submit");
        Assert.True(Shown("StartPanel"));
        // Chronoscope and VCM have both been charged, so the account gets 1111 again; the next
        // launch opens Chronoscope straight on StartPanel, with no Tutorial.
        Server.SetCredits(Email, 1111);
        Engine.Launch();
        ToStart();
        Do("click Chronoscope");
        Assert.False(Shown("Tutorial"));
        Assert.True(Shown("StartPanel"));
    }

    [Fact]
    public void TheChronoscopeMeasuresTwoTriesThenScoresThem()
    {
        OpenTest("Chronoscope");
        Do("key PointAnswer", "key SoundAnswer", "wait 2.9");
        // Splitting on "Sound Honk" gives 4 parts for three printed honks; the same count after
        // CheckSound and Start means neither printed another.
        Assert.Equal(4, Output.Split("Sound Honk").Length);
        Do("click CheckSound", "click Start", "wait 3");
        Assert.Equal(4, Output.Split("Sound Honk").Length);
        PlayChronoscopeTry();
        Assert.True(Shown("NextTry"));
        Do("click NextTry");
        List<int> secondTry = PlayChronoscopeTry();
        SoundTestController sound = SoundTestController.Instance;
        // The second try's recorded actions must match Series in order, and Delays holds 20
        // entries after the two tries.
        Assert.Equal(sound.Series.Select(a => a.action), secondTry);
        Assert.Equal(20, sound.Delays.Count);
        Assert.Equal(0, sound.WrongAnswers);
        Do("wait 2");
        Assert.InRange(PlayerPrefs.GetInt("ChronoscopeResult"), 1, 4);
        Assert.True(Get<Image>("Vitesse").fillAmount > 0.5f);
        Do("click Finish", "wait 0.1");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void ALateWrongOrUnaskedAnswerCountsWrongAndFlashes()
    {
        OpenTest("Chronoscope");
        // This SoundAnswer comes with no action shown, so it is the first wrong answer and brings
        // up AnswerColor.
        Do("key PointAnswer", "key SoundAnswer", "click CheckSound", "click Start", "wait 3.1", "key SoundAnswer");
        Assert.Equal("1", Get<Text>("Wrong").text);
        Assert.True(Shown("AnswerColor"));
        SoundTestController sound = SoundTestController.Instance;
        while (!sound.ActionShown) Do("wait 0.1");
        // A shown action left unanswered for 2.1 seconds is the second wrong answer; the key
        // opposite to RightAnswer is the third.
        Do("wait 2.1");
        Assert.Equal("2", Get<Text>("Wrong").text);
        while (!sound.ActionShown) Do("wait 0.1");
        Do(sound.RightAnswer ? "key PointAnswer" : "key SoundAnswer");
        Assert.Equal("3", Get<Text>("Wrong").text);
    }

    [Fact]
    public void TheVcmAsksFiveTasksAndCountsTheWrongToggles()
    {
        OpenTest("VCM");
        Do("key Submit", "key Submit", "click Start", "wait 3");
        int expectedWrong = 0;
        for (int t = 0; t < 5; t++)
        {
            Do("wait 0.1");
            Assert.True(Shown("PrepareWarning"));
            Do("wait 2");
            // Single expects exactly one task active two seconds after the warning; three seconds
            // later it is hidden again.
            Task task = ObjectsTestController.Instance.Tasks.Single(x => x.gameObject.activeSelf);
            Do("wait 3");
            Assert.False(task.gameObject.activeSelf);
            bool[] holds = { task.TrafficLight, task.Car, task.RoadSign, task.Pedestian, task.BicycleRider };
            // The first task is left unanswered for 15 seconds, and each object it holds is
            // expected to count wrong.
            if (t == 0)
            {
                expectedWrong += holds.Count(h => h);
                Do("wait 15");
                continue;
            }
            string[] toggles = { "TrafficLight", "Car", "RoadSign", "Pedestrian", "BicycleRider" };
            // The count assumes every toggle starts unticked: task 1 ticks exactly the objects it
            // lacks, so all five are wrong, and later tasks tick exactly those it holds and add
            // none.
            for (int i = 0; i < 5; i++)
                if (holds[i] != (t == 1)) Do("click " + toggles[i]);
            if (t == 1) expectedWrong += 5;
            Do("click Answer");
        }
        Assert.Equal(expectedWrong, ObjectsTestController.Instance.WrongAnswers);
        Assert.True(Shown("Finish"));
        Assert.InRange(PlayerPrefs.GetInt("VCMResult"), 1, 4);
    }

    [Fact]
    public void QuittingATestMarksItUnfinished()
    {
        OpenTest("VCM");
        Do("key Cancel");
        Assert.True(Shown("QuitPanel"));
        Do("click QuitYes", "wait 0.1");
        Assert.Equal("Start", Scene);
        // Quitting stores -1, which the results screen shows as NON FINI.
        Assert.Equal(-1, PlayerPrefs.GetInt("VCMResult"));
    }

    [Fact]
    public void ATestCutByAPowerLossIsOfferedAgainWithoutASecondCharge()
    {
        OpenTest("Chronoscope");
        // The bare quit command ends the program mid-test, as a power loss would, so Do returns
        // false.
        Assert.False(Do("quit"));
        Engine.Launch();
        ToStart();
        Do("click RetryNo");
        Assert.False(Shown("Unfinished"));
        Engine.Launch();
        ToStart();
        Do("click RetryYes", "wait 0.1");
        Assert.Equal("Sound", Scene);
        // Credits are still 111 after RetryYes, so only the first opening took the 1000.
        Assert.Equal(111, RequestManager.Instance.GetCredits(Email));
    }

    [Theory]
    [InlineData(2.5f, 1, 0f)]
    [InlineData(1f, 2, 0.4166667f)]
    [InlineData(0.5f, 4, 1f)]
    public void AResultScoresAgainstFiveDescendingBorders(float value, int score, float fill)
    {
        OpenTest("Chronoscope");
        ResultPanel panel = Canvaser.Instance.Result;
        // The borders fall from 2 to 0.5: 2.5, above all of them, scores 1 with an empty bar, and
        // 0.5, the last border, scores 4 with a full one.
        Assert.Equal(fill, panel.GetValueOnImage("Vitesse", value, new[] { 2f, 1.2f, 0.9f, 0.7f, 0.5f }), 4);
        Assert.Equal(score, panel.ScoreSum);
    }
}
