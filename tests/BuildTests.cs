/*
 * Checks which calibration marks the program reads on a first launch and on a later one, and how
 * the credits stub charges the posts RequestManager makes.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class BuildTests : AppTest
{
    [Fact]
    public void MarksComeFromMarksXmlThenFromPlayerPrefsOfTheNextLaunch()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The first launch runs under a French culture, whose decimal separator is a comma, yet
        // 1.2 is still expected below; the finally puts the culture back for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try { ToStart(); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(new[] { 120f, 90, 70, 50, 30 }, CalibrationMarks.Instance.GetMarks("Lahy", "Vitesse"));
        Assert.Equal(1.2f, CalibrationMarks.Instance.GetMarks("Chronoscope", "Vitesse")[1]);
        CalibrationMarks.Instance.SetMark("Lahy", "Vitesse", 0, 100);
        Engine.Launch();
        ToStart();
        Assert.Equal(100, CalibrationMarks.Instance.GetMarks("Lahy", "Vitesse")[0]);
        Assert.Equal(0.5f, CalibrationMarks.Instance.GetMarks("Chronoscope", "Vitesse")[4]);
    }

    [Fact]
    public void TheServerChargesATestOncePerCredit()
    {
        RequestManager requests = RequestManager.Instance;
        Assert.Equal(0, requests.GetCredits("nobody@example.com"));
        Assert.Equal("null", requests.PostRequestCheck("nobody@example.com"));

        Server.SetCredits("paid@example.com", 1111);
        PlayerPrefs.SetString("Email", "paid@example.com");
        // At 1111 the stub takes 1000, since 1111 / 1000 % 10 is 1, leaving 111; at 111, 111 /
        // 1000 is 0, so the second post costs nothing; 111 / 1 % 10 is 1, so the last post leaves
        // 110.
        requests.PostRequest(1000, "Editor");
        Assert.Equal(111, requests.GetCredits("paid@example.com"));
        requests.PostRequest(1000, "Editor");
        Assert.Equal(111, requests.GetCredits("paid@example.com"));
        requests.PostRequest(1, "Editor");
        Assert.Equal(110, requests.GetCredits("paid@example.com"));
    }
}
