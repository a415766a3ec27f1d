// The scenes in build order, built as the Unity scenes hold them: objects, fields and wiring.
// Art is left out: images are blank.
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Names of the four test buttons, paired by index with the start actions in Start.
    /// </summary>
    static readonly string[] TestNames = { "Chronoscope", "VCM", "Voiture", "Lahy" };

    /// <summary>
    /// Registration order is the build index: Warning is scene 0, the one Launch loads first, and
    /// it receives the server address through this lambda.
    /// </summary>
    public static void Register(string serverUrl)
    {
        Engine.Register("Warning", () => Warning(serverUrl));
        Engine.Register("Start", Start);
        Engine.Register("Sound", Sound);
        Engine.Register("Objects", Objects);
        Engine.Register("Cars", Cars);
        Engine.Register("Point", Point);
    }

    /// <summary>
    /// A null parent leaves the object at the root. The active flag is set before any component is
    /// added.
    /// </summary>
    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets a new object of its own, named as given; that name is what host commands
    /// look up.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Passing active as false builds the button hidden until a script shows it.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction click, bool active = true)
    {
        Button button = Add<Button>(name, parent, active);
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Panels start hidden and carry PanelToTop.
    /// </summary>
    static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Go(name, parent, false);
        panel.AddComponent<PanelToTop>();
        return panel;
    }

    /// <summary>
    /// The request manager sits on its own root object, apart from the warning, with the address
    /// given to Register.
    /// </summary>
    static void Warning(string serverUrl)
    {
        Warning warning = Add<Warning>("Warning");
        warning.Title = Label("Title", warning.gameObject, "Avertissement");
        warning.WarningText = Label("WarningText", warning.gameObject,
            "Installez-vous au calme, le son allumé : ces tests mesurent vos aptitudes à la conduite.");
        GameObject requests = Go("RequestManager");
        requests.AddComponent<RequestManager>().ServerUrl = serverUrl;
        requests.AddComponent<SampleScript>();
    }

    /// <summary>
    /// The menu scene: main menu, login, results, calibration, quit and privacy panels, all under
    /// one Canvaser that keeps references to most of them.
    /// </summary>
    static void Start()
    {
        Canvaser canvas = Add<Canvaser>("Canvaser");
        GameObject root = canvas.gameObject;
        canvas.TestName = "Start";
        Go("CalibrationMarks").AddComponent<CalibrationMarks>();

        MainMenu menu = Add<MainMenu>("MainMenu", root);
        GameObject m = menu.gameObject;
        canvas.MenuPanel = menu;
        menu.Name = Label("UserName", m);
        menu.Credits = Label("Credits", m);
        // Both arrays have four entries and pair by index, so the Chronoscope button calls
        // StartChronoscope. Reordering one array without the other mismatches them.
        UnityAction[] starts = { menu.StartChronoscope, menu.StartVCM, menu.StartVoiture, menu.StartLahy };
        for (int i = 0; i < starts.Length; i++)
            menu.TestButtons.Add(Btn(TestNames[i], m, starts[i]));

        Login login = Add<Login>("Login", root);
        canvas.LoginPanel = login;
        login.Email = Add<InputField>("Email", login.gameObject);
        login.Name = Add<InputField>("Name", login.gameObject);
        Btn("LogIn", login.gameObject, login.LogIn);
        login.GoToWebPanel = Panel("GoToWeb", login.gameObject);
        Label("GoToWebText", login.GoToWebPanel, "Ce compte n'a pas de crédits. Acheter des crédits sur le site ?");
        Btn("WebYes", login.GoToWebPanel, () => login.OpenBuyCreditUrl(true));
        Btn("WebNo", login.GoToWebPanel, () => login.OpenBuyCreditUrl(false));

        // The results and calibration screens are built hidden; menu buttons below show them.
        TestsResults results = Add<TestsResults>("TestsResults", root, false);
        GameObject r = results.gameObject;
        // The Canvaser keeps both the results object and its component.
        canvas.TestsResult = r;
        canvas.testsResults = results;
        results.ChronoscopeResult = Label("ChronoscopeResult", r);
        results.VCMResult = Label("VCMResult", r);
        results.VoitureResult = Label("VoitureResult", r);
        results.LahyResult = Label("LahyResult", r);
        results.ConclusionPanel = Go("Conclusion", r);
        results.ConclusionText = Label("ConclusionText", results.ConclusionPanel);
        results.NoConclusionMessage = Label("NoConclusion", r, "Terminez les quatre tests pour avoir une conclusion.").gameObject;
        Btn("CloseResults", r, canvas.CloseTestsResults);

        CalibretionSettings settings = Add<CalibretionSettings>("CalibrationScreen", root, false);
        canvas.Calibration = settings.gameObject;
        XmlDocument marks = new XmlDocument();
        // Marks is an XML text resource. Each child of its root becomes a hidden test with a tab
        // button, and each of that child's children becomes a result row with five mark fields.
        marks.LoadXml(((TextAsset)Resources.Load("Marks")).text);
        foreach (XmlNode testNode in marks.DocumentElement.ChildNodes)
        {
            CalibrationTest test = Add<CalibrationTest>("Calibration" + testNode.Name, settings.gameObject, false);
            test.Name = test.gameObject.AddComponent<Text>();
            test.Name.text = testNode.Name;
            settings.Tests.Add(test);
            // A tab opens its own test and closes every other one: Open gets true only where t is
            // this tab's test.
            Btn("Tab" + testNode.Name, settings.gameObject, () => settings.Tests.ForEach(t => t.Open(t == test)));
            foreach (XmlNode resultNode in testNode.ChildNodes)
            {
                CalibrationResult result = Add<CalibrationResult>(testNode.Name + resultNode.Name, test.gameObject);
                result.Name = result.gameObject.AddComponent<Text>();
                result.Name.text = resultNode.Name;
                test.Results.Add(result);
                for (int i = 0; i < 5; i++)
                {
                    // A copy per pass, so each listener keeps its own index from 0 to 4 instead of
                    // the loop's final 5.
                    int index = i;
                    InputField field = Add<InputField>(testNode.Name + resultNode.Name + i, result.gameObject);
                    // Ending an edit updates the row's result first, then tells the settings the
                    // column index and the text entered.
                    field.onEndEdit.AddListener(value => { result.SetResult(); settings.SetIndex(index); settings.SetMarkString(value); });
                    result.Marks.Add(field);
                }
            }
        }

        // These buttons are added after the calibration screen, because the Calibration action
        // needs settings.
        Btn("Results", m, results.OpenResults);
        Btn("Calibration", m, () => settings.gameObject.SetActive(true));
        Btn("BuyCredits", m, canvas.BuyCredits);
        Btn("LogOut", m, login.LogOut);
        Btn("Back", m, canvas.Back);
        menu.UnfinishedPanel = Panel("Unfinished", m);
        Label("UnfinishedText", menu.UnfinishedPanel, "Un test n'a pas été terminé. Le reprendre ?");
        Btn("RetryYes", menu.UnfinishedPanel, () => menu.RetryUnfinishedTest(true));
        Btn("RetryNo", menu.UnfinishedPanel, () => menu.RetryUnfinishedTest(false));
        QuitPanel(canvas);

        SampleWebView web = Add<SampleWebView>("SampleWebView", root);
        web.Url = "privacy.html";
        web.UI = Panel("Policy", root);
        web.AcceptPPButton = Btn("Accept", web.UI, web.AcceptPP);
        // Accept starts not interactable.
        web.AcceptPPButton.interactable = false;
        web.ButtonText = Label("ButtonText", web.AcceptPPButton.gameObject, "Accepter");
        Btn("PrivacyPolicy", root, () => web.Open(true));
    }

    /// <summary>
    /// Shared by the menu and the four test scenes. Yes calls Quit on the Canvaser, while No only
    /// hides the panel again.
    /// </summary>
    static void QuitPanel(Canvaser canvas)
    {
        canvas.QuitPanel = Panel("QuitPanel", canvas.gameObject);
        Label("QuitText", canvas.QuitPanel, "Quitter ?");
        Btn("QuitYes", canvas.QuitPanel, canvas.Quit);
        Btn("QuitNo", canvas.QuitPanel, () => canvas.QuitPanel.SetActive(false));
    }
}
