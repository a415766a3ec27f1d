/*
 * Covers the Warning and Start scenes: the warning's timing, the privacy policy, logging in and
 * out against the credits stub, the menu's credit count and enabled test buttons, results with
 * their conclusion, calibration and quitting. Results and credits are often planted straight into
 * PlayerPrefs, and Engine.Launch restarts in the same data folder to check what a next launch
 * keeps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : AppTest
{
    /// <summary>
    /// Whether each menu test button is interactable, in MenuPanel.TestButtons order.
    /// </summary>
    static bool[] TestButtons() => Canvaser.Instance.MenuPanel.TestButtons.Select(b => b.interactable).ToArray();

    [Fact]
    public void TheWarningShowsForItsTimeThenStartOpens()
    {
        // At 10 seconds the warning still shows; by 15 the Start scene is open.
        Do("wait 10");
        Assert.Equal("Warning", Scene);
        Assert.True(Shown("WarningText"));
        Do("wait 5");
        Assert.Equal("Start", Scene);
    }

    [Fact]
    public void ThePrivacyPolicyShowsUntilAcceptedThenOnDemand()
    {
        Do("wait 15");
        // privacy.html is written into this test's own data folder.
        Assert.True(File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "privacy.html")));
        Assert.True(Get<Button>("Accept").interactable);
        Do("click Accept");
        Assert.False(Shown("Policy"));
        Engine.Launch();
        Do("wait 15");
        Assert.False(Shown("Policy"));
        Do("click PrivacyPolicy");
        Assert.Equal("Fermer", Get<Text>("ButtonText").text);
    }

    [Fact]
    public void AnUnknownAccountGoesToTheSiteOrOnWithNoCredits()
    {
        ToStart();
        // With no name typed, logging in does not reach GoToWeb.
        Do("type Email new@example.com", "click LogIn");
        Assert.False(Shown("GoToWeb"));
        Do("type Name Jean Dupont", "click LogIn", "click WebYes");
        Assert.Contains("OpenURL http://credits.example/site/start?email=new@example.com&name=Jean Dupont", Output);
        Server.SetCredits("new@example.com", 2222);
        // Pausing and resuming makes the program ask the stub again, which now holds 2222 and is
        // shown as 2.
        Do("pause", "resume");
        Assert.False(Shown("Login"));
        Assert.Equal("2", Get<Text>("Credits").text);

        // WebNo goes on with no credits: 0 is shown and every test button is disabled.
        Do("click LogOut", "type Email other@example.com", "click LogIn", "click WebNo");
        Assert.Equal("0", Get<Text>("Credits").text);
        Assert.DoesNotContain(true, TestButtons());
    }

    [Fact]
    public void AnAccountWithCreditsOpensTheMenuAndTheNextLaunchLogsInByItself()
    {
        ToStart();
        LogIn("known@example.com", 1101);
        Assert.Equal("Jean Dupont", Get<Text>("UserName").text);
        Assert.Equal("1", Get<Text>("Credits").text);
        // 1101 is expected to show 1 credit and to disable only the third button.
        Assert.Equal(new[] { true, true, false, true }, TestButtons());
        Server.SetCredits("known@example.com", 2222);
        // The new launch logs in on its own and reads the 2222 now on the stub.
        Engine.Launch();
        ToStart();
        Assert.False(Shown("Login"));
        Assert.Equal("2", Get<Text>("Credits").text);
    }

    [Fact]
    public void LoggingOutClearsEverythingStored()
    {
        ToStart();
        LogIn("leaving@example.com", 1111);
        Do("click LogOut");
        Assert.True(Shown("Login"));
        Assert.Equal("", PlayerPrefs.GetString("Email"));
        // Both stored strings read as empty once the user logs out.
        Assert.Equal("", PlayerPrefs.GetString("Marks"));
    }

    [Fact]
    public void BuyingCreditsOpensTheSiteThenReadsTheCreditsAgain()
    {
        ToStart();
        LogIn("buyer@example.com", 1111);
        Do("click BuyCredits");
        Assert.Contains("OpenURL http://driving-test.example/site/start?email=buyer%40example.com&name=Jean%20Dupont", Output);
        Server.SetCredits("buyer@example.com", 3333);
        Do("pause", "resume");
        Assert.Equal("3", Get<Text>("Credits").text);
    }

    [Fact]
    public void TheMenuCountsCreditsAndOpensTheTestsStillPaid()
    {
        ToStart();
        // 1112 is expected to show 2 credits, with only the last button enabled.
        LogIn("rules@example.com", 1112);
        Assert.Equal("2", Get<Text>("Credits").text);
        Assert.Equal(new[] { false, false, false, true }, TestButtons());

        // With 2222 planted, reopening the menu enables all four buttons; a result of 3 for every
        // test then disables all of them, and opening and closing the results enables them again.
        PlayerPrefs.SetInt("Credits", 2222);
        Canvaser.Instance.MenuPanel.OpenMenu();
        Assert.Equal(new[] { true, true, true, true }, TestButtons());
        foreach (string test in new[] { "Chronoscope", "VCM", "Voiture", "Lahy" })
            PlayerPrefs.SetInt(test + "Result", 3);
        Canvaser.Instance.MenuPanel.OpenMenu();
        Assert.DoesNotContain(true, TestButtons());
        Do("click Results", "click CloseResults");
        Assert.Equal(new[] { true, true, true, true }, TestButtons());
    }

    [Fact]
    public void ResultsShowEachLevelAndAConclusionOnceAllFourAreDone()
    {
        ToStart();
        PlayerPrefs.SetInt("ChronoscopeResult", 1);
        PlayerPrefs.SetInt("VCMResult", -1);
        Do("click Results");
        // A result of 1 shows FAIBLE, -1 shows NON FINI, and an unset one shows ---.
        Assert.Equal(new[] { "FAIBLE", "NON FINI", "---" }, new[] { "ChronoscopeResult", "VCMResult", "LahyResult" }.Select(n => Get<Text>(n).text));
        Assert.True(Shown("NoConclusion"));
        Do("click CloseResults");
        Assert.False(Shown("TestsResults"));
        PlayerPrefs.SetInt("VoitureResult", 4);
        PlayerPrefs.SetInt("LahyResult", 4);
        Do("click Results");
        // With VCM still at -1 the four are not all done, so no conclusion shows and ResultShown
        // stays 0.
        Assert.True(Shown("NoConclusion"));
        Assert.Equal(0, PlayerPrefs.GetInt("ResultShown"));
    }

    [Theory]
    [InlineData(1, 1, 2, 4, 1)]
    [InlineData(1, 2, 4, 4, 2)]
    [InlineData(1, 2, 3, 4, 1)]
    [InlineData(1, 3, 3, 4, 2)]
    [InlineData(3, 3, 3, 3, 2)]
    [InlineData(3, 4, 4, 4, 3)]
    public void TheConclusionFollowsTheLevels(int chronoscope, int vcm, int voiture, int lahy, int conclusion)
    {
        ToStart();
        PlayerPrefs.SetInt("ChronoscopeResult", chronoscope);
        PlayerPrefs.SetInt("VCMResult", vcm);
        PlayerPrefs.SetInt("VoitureResult", voiture);
        PlayerPrefs.SetInt("LahyResult", lahy);
        Do("click Results");
        TestsResults results = Canvaser.Instance.testsResults;
        string[] conclusions = { results.Conclusion1, results.Conclusion2, results.Conclusion3 };
        // The conclusion column picks Conclusion1 to Conclusion3 counting from 1, and showing one
        // sets ResultShown to 1.
        Assert.Equal(conclusions[conclusion - 1], Get<Text>("ConclusionText").text);
        Assert.Equal(1, PlayerPrefs.GetInt("ResultShown"));
    }

    [Fact]
    public void CalibrationEditsTheMarksOfEachTest()
    {
        ToStart();
        Do("click Calibration");
        // The fields hold the marks read at launch: 2 for Chronoscope and 120 for Lahy.
        Assert.Equal("2", Get<InputField>("ChronoscopeVitesse0").text);
        Do("click TabLahy");
        Assert.False(Shown("CalibrationChronoscope"));
        Assert.Equal("120", Get<InputField>("LahyVitesse0").text);
        // Cancel closes the screen and keeps the typed 100, which the next launch reads back.
        Do("type LahyVitesse0 100", "key Cancel");
        Assert.False(Shown("CalibrationScreen"));
        Engine.Launch();
        ToStart();
        Do("click Calibration", "click TabLahy");
        Assert.Equal("100", Get<InputField>("LahyVitesse0").text);
    }

    [Fact]
    public void BackClosesAScreenElseAsksToQuit()
    {
        ToStart();
        Do("click Calibration", "key Cancel");
        Assert.False(Shown("CalibrationScreen"));
        Do("click Back");
        // QuitYes ends the program and stores PowerOnQuit as 1; after the bare quit command it
        // reads -1.
        Assert.False(Do("click QuitYes"));
        Assert.Equal(1, PlayerPrefs.GetFloat("PowerOnQuit"));
        Engine.Launch();
        ToStart();
        Assert.False(Do("quit"));
        Assert.Equal(-1, PlayerPrefs.GetFloat("PowerOnQuit"));
    }
}
