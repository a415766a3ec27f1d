// The four test scenes; what they share is built by TestScene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Canvaser, tutorial pages, StartPanel, countdown and result panel of a test scene.</summary>
    static (Canvaser canvas, GameObject startPanel, CountdownPanel countdown) TestScene(string testName, string[] pages, bool nextButtons, params string[] bars)
    {
        // TestName is set to the test's name, which the label below also shows.
        Canvaser canvas = Add<Canvaser>("Canvaser");
        GameObject root = canvas.gameObject;
        canvas.TestName = testName;
        Label("TestName", root, testName);
        // Missed starts at "0". The two sliders are the inputs that the Voiture and Lahy scenes
        // listen to.
        canvas.Missed = Label("Missed", root, "0");
        canvas.LeftSlider = Add<Slider>("LeftSlider", root);
        canvas.RightSlider = Add<Slider>("RightSlider", root);

        Tutorial tutorial = Add<Tutorial>("Tutorial", root);
        tutorial.TestName = testName;
        // Pages are named Page1, Page2 and so on. With nextButtons each page gets a Next button
        // calling NextPage; the Chronoscope scene passes false and gets none.
        for (int i = 0; i < pages.Length; i++)
        {
            GameObject page = Label("Page" + (i + 1), tutorial.gameObject, pages[i]).gameObject;
            if (nextButtons) Btn("Next" + (i + 1), page, tutorial.NextPage);
        }
        // StartPanel is built visible, unlike the countdown and result panels below; each scene
        // adds its start buttons to it.
        tutorial.StartPanel = Go("StartPanel", root);

        // The countdown starts hidden; every start button and NextTry show it.
        CountdownPanel countdown = Add<CountdownPanel>("CountdownPanel", root, false);
        countdown.gameObject.AddComponent<PanelToTop>();
        countdown.Counter = Label("Counter", countdown.gameObject);

        ResultPanel result = Add<ResultPanel>("ResultPanel", root, false);
        canvas.Result = result;
        GameObject r = result.gameObject;
        r.AddComponent<PanelToTop>();
        result.ResultText = Label("Result", r, "Résultat");
        // One hidden button, stored in both fields, runs the countdown again for another try.
        result.NextTryButton = result.StartBtn = Btn("NextTry", r, countdown.Show, false).gameObject;
        // Finish, also stored in two fields, returns to the menu.
        result.FinishButton = result.ContinueBtn = Btn("Finish", r, canvas.OpenMenu).gameObject;
        result.Results = Go("Results", r);
        // Each bar name must be a public field of ResultPanel, set by reflection. A name with no
        // such field makes GetField return null, and the build throws. Voiture's "Precision" and
        // "Reaction" fill ResultPanel.Precision and ResultPanel.Reaction.
        foreach (string bar in bars)
        {
            Image image = Add<Image>(bar, result.Results);
            // Filled and at 0, so once the results are shown the host prints each bar as "bar
            // 0.00" until a value is set.
            image.type = Image.Type.Filled;
            image.fillAmount = 0;
            typeof(ResultPanel).GetField(bar).SetValue(result, image);
        }
        QuitPanel(canvas);
        // The start panel and the countdown are returned so that each scene can wire its own start
        // buttons to them.
        return (canvas, tutorial.StartPanel, countdown);
    }

    /// <summary>
    /// Chronoscope: per its pages, a dot is answered with PointAnswer and a honk with SoundAnswer.
    /// </summary>
    static void Sound()
    {
        SoundTestController sound = Add<SoundTestController>("SoundTestController");
        var (canvas, startPanel, countdown) = TestScene("Chronoscope", new[] {
            "Quand un point apparaît, appuyez sur PointAnswer.",
            "Quand vous entendez le klaxon, appuyez sur SoundAnswer." }, false,
            "Vitesse", "Precision", "Regularite", "Vigilance");
        GameObject root = canvas.gameObject;
        sound.TestActions = 10;
        sound.FadeRate = 5;
        sound.Audio = sound.gameObject.AddComponent<AudioSource>();
        // A named clip with no sound data.
        sound.Honk = new AudioClip { name = "Honk" };
        sound.cam = Add<Camera>("Main Camera");
        sound.BGColors = new List<Color> { new Color(0.2f, 0.3f, 0.5f), new Color(0.6f, 0.2f, 0.2f), new Color(0.2f, 0.5f, 0.2f) };
        // Ranges as (min, max): x from -9.5 to 9.5, y from -4 to 4.
        sound.BordersX = new Vector2(-9.5f, 9.5f);
        sound.BordersY = new Vector2(-4, 4);
        // The dot is built hidden.
        sound.Dot = Label("Dot", root, "●").gameObject;
        sound.Dot.SetActive(false);
        sound.Delay = Label("Delay", root, "0ms");
        sound.Right = Label("Right", root, "0");
        sound.Wrong = Label("Wrong", root, "0");
        sound.Distraction = Label("Distraction", root);
        sound.DistractionText = "Restez concentré sur la route !";
        sound.AnswerColor = Add<Image>("AnswerColor", root, false);
        sound.WrongColor = new Color(1, 0, 0, 0.5f);
        // SoundAnswer calls Answer(true) and PointAnswer calls Answer(false).
        sound.SoundBtn = Btn("SoundAnswer", root, () => sound.Answer(true));
        sound.PointBtn = Btn("PointAnswer", root, () => sound.Answer(false));
        sound.CheckSoundBtn = Btn("CheckSound", startPanel, sound.CheckSound).gameObject;
        // Start, stored in two fields, is built hidden. Clicking it stops the sound check before
        // it hides the panel and starts the countdown.
        sound.StartBtn = sound.StartButton = Btn("Start", startPanel, () =>
        {
            sound.StopSoundTest();
            startPanel.SetActive(false);
            countdown.Show();
        }, false).gameObject;
    }

    /// <summary>
    /// Parallel to TaskObjectNames by index. These names also name the toggles and the
    /// ObjectsTestController properties that the toggles set.
    /// </summary>
    static readonly string[] TaskObjects = { "TrafficLight", "Car", "RoadSign", "Pedestrian", "BicycleRider" };
    static readonly string[] TaskObjectNames = { "feu", "voiture", "panneau", "piéton", "cycliste" };

    static void Objects()
    {
        ObjectsTestController vcm = Add<ObjectsTestController>("ObjectsTestController");
        var (canvas, startPanel, countdown) = TestScene("VCM", new[] {
            "Une image de la route s'affiche quelques secondes.",
            "Cochez ensuite ce qu'elle contenait, puis Answer." }, true, "Precision");
        GameObject root = canvas.gameObject;
        // Six tasks, each holding the objects i for which (7t + 3i) mod 5 is below 3. Since 3 and
        // 5 share no factor, the five values of i give the residues 0 to 4 once each, so every
        // task holds exactly three objects. Task 1 gives 2, 0, 3, 1, 4: feu, voiture and piéton.
        for (int t = 1; t <= 6; t++)
        {
            Task task = Add<Task>("Task" + t, root, false);
            bool[] holds = new bool[5];
            List<string> names = new List<string>();
            for (int i = 0; i < 5; i++)
            {
                holds[i] = (t * 7 + i * 3) % 5 < 3;
                if (holds[i]) names.Add(TaskObjectNames[i]);
            }
            (task.TrafficLight, task.Car, task.RoadSign, task.Pedestian, task.BicycleRider) = (holds[0], holds[1], holds[2], holds[3], holds[4]);
            // With no picture, the task's Text lists what its image holds.
            task.gameObject.AddComponent<Text>().text = "Image : " + string.Join(", ", names);
            vcm.Tasks.Add(task);
        }
        foreach (string name in TaskObjects)
        {
            Toggle toggle = Add<Toggle>(name, root);
            // Toggles start locked. Each change writes the controller property named like the
            // toggle; a name without such a property makes GetProperty return null, and the change
            // fails.
            toggle.interactable = false;
            toggle.onValueChanged.AddListener(on => typeof(ObjectsTestController).GetProperty(name).SetValue(vcm, on));
            vcm.Toggles.Add(toggle);
        }
        vcm.Right = Label("Right", root, "0");
        vcm.Wrong = Label("Wrong", root, "0");
        vcm.AnswerButton = Btn("Answer", root, vcm.Answer).gameObject;
        // NextTask is built hidden. Label takes no active flag, so PrepareWarning is hidden right
        // after it is made.
        vcm.NextTaskButton = Btn("NextTask", root, vcm.OpenNextTask, false).gameObject;
        vcm.TaskCover = Go("TaskCover", root);
        vcm.AnswerCover = Go("AnswerCover", root);
        vcm.PrepareWarning = Label("PrepareWarning", root, "Attention, l'image arrive !").gameObject;
        vcm.PrepareWarning.SetActive(false);
        // Resets the controller, then hides the panel and shows the countdown.
        Btn("Start", startPanel, () =>
        {
            vcm.Reset();
            startPanel.SetActive(false);
            countdown.Show();
        });
    }

    static void Cars()
    {
        TestController cars = Add<TestController>("TestController");
        var (canvas, startPanel, countdown) = TestScene("Voiture", new[] {
            "Deux routes bougent : gardez chaque voiture sur sa route.",
            "LeftSlider (ou Horizontal) dirige la voiture de gauche, RightSlider (ou Vertical) celle de droite." }, true,
            "Precision", "Reaction");
        GameObject root = canvas.gameObject;
        cars.TestTime = 60;
        cars.Step = 0.5f;
        cars.CarOffset = new Vector3(0, 0.2f, -2);
        cars.RealTime = Label("Time", root, "0");
        MoveTiles scenery = Add<MoveTiles>("MoveTiles");
        scenery.TilesSpeed = 5;
        // Two scenery tiles, at z = 10 and z = 0.
        for (int i = 0; i < 2; i++)
        {
            Transform tile = Go("SceneryTile" + (i + 1), scenery.gameObject).transform;
            tile.localPosition = new Vector3(0, 0, 10 - 10 * i);
            scenery.Tiles.Add(tile);
        }
        // One road per side, with borders (-6, -2) on the left and (2, 6) on the right. Each road
        // has four tiles at z = 2, 0, -2 and -4, spaced two apart like TileSize.
        foreach (string side in new[] { "Left", "Right" })
        {
            Road road = Add<Road>(side + "Road");
            road.isRight = side == "Right";
            road.Borders = road.isRight ? new Vector2(2, 6) : new Vector2(-6, -2);
            road.RoadSpeed = 1.5f;
            road.TilesSpeed = 4;
            road.TileSize = 2;
            road.OnRoad = true;
            road.Missed = Label(side + "Missed", root, "0.00s");
            road.Good = Label(side + "Good", root, "0.00s");
            for (int i = 0; i < 4; i++)
            {
                Transform tile = Go(side + "Tile" + (i + 1), road.gameObject).transform;
                tile.localPosition = new Vector3(0, 0, 2 - 2 * i);
                road.Tiles.Add(tile);
            }
            // Car and road refer to each other, and the slider on the car's side moves it:
            // RightSlider the right car, LeftSlider the left one.
            Car car = Add<Car>(side + "Car");
            car.CarsRoad = road;
            road.ConnectedCar = car;
            Add<ObjectRotation>(side + "Wheels", car.gameObject).X = 360;
            cars.Roads.Add(road);
            (road.isRight ? canvas.RightSlider : canvas.LeftSlider).onValueChanged.AddListener(car.MoveCar);
        }
        // Resets the controller and restarts the scenery before the countdown.
        Btn("Start", startPanel, () =>
        {
            cars.Reset();
            scenery.Restart();
            startPanel.SetActive(false);
            countdown.Show();
        });
    }

    static void Point()
    {
        PointTestController lahy = Add<PointTestController>("PointTestController");
        // One PointPath, held both here and by the controller.
        PointPath path = lahy.pointPath = Add<PointPath>("PointPath");
        var (canvas, startPanel, countdown) = TestScene("Lahy", new[] {
            "Menez le point le long du chemin, par les points de contrôle dans l'ordre, jusqu'à l'arrivée.",
            "LeftSlider (ou Horizontal) le déplace en largeur, RightSlider (ou Vertical) en hauteur." }, true,
            "Vitesse", "Precision", "Reaction");
        GameObject root = canvas.gameObject;
        lahy.MainCamera = Add<Camera>("Main Camera");
        lahy.PassedImg = new Sprite { name = "Passed" };
        lahy.NotPassedImg = new Sprite { name = "NotPassed" };
        lahy.AnswerColor = Add<Image>("AnswerColor", root, false);
        path.Training = 30;
        path.OnPath = true;
        path.StartPanel = startPanel;
        // The test path and finish are built visible and the tutorial ones hidden; only the
        // tutorial finish is marked IsTutorial.
        path.TestPath = Add<Path>("TestPath").gameObject;
        path.TutorialPath = Add<Path>("TutorialPath", null, false).gameObject;
        path.Finish = Add<Finish>("Finish").gameObject;
        Finish tutorialFinish = Add<Finish>("TutorialFinish", null, false);
        tutorialFinish.IsTutorial = true;
        path.TutorialFinish = tutorialFinish.gameObject;
        // Test points come first, CP1 to CP4 under TestPath, then TutorialCP1 to TutorialCP3 under
        // TutorialPath. Each list is filled in order, so point n sits at index n - 1.
        foreach (bool tutorial in new[] { false, true })
            for (int i = 1; i <= (tutorial ? 3 : 4); i++)
            {
                ControlPoint point = Add<ControlPoint>((tutorial ? "TutorialCP" : "CP") + i, tutorial ? path.TutorialPath : path.TestPath);
                point.IsTutorial = tutorial;
                point.Img = point.gameObject.AddComponent<SpriteRenderer>();
                (tutorial ? lahy.TutorialControlPoints : lahy.ControlPoints).Add(point);
            }
        // LeftSlider moves the point's x within -8..8 and RightSlider its y within -4..4, through
        // the listeners below.
        Point dot = lahy.point = Add<Point>("Point");
        dot.Trail = dot.gameObject.AddComponent<TrailRenderer>();
        dot.X = canvas.LeftSlider;
        dot.Y = canvas.RightSlider;
        dot.BordersX = new Vector2(-8, 8);
        dot.BordersY = new Vector2(-4, 4);
        dot.TestStartPosition = new Vector3(-7, -3, 0);
        // The test starts bottom left at (-7, -3), the tutorial top left at (-7, 3).
        dot.TutorialStartPosition = new Vector3(-7, 3, 0);
        dot.Step = 0.3f;
        canvas.LeftSlider.onValueChanged.AddListener(dot.ChangePosX);
        canvas.RightSlider.onValueChanged.AddListener(dot.ChangePosY);
        // StartTraining is visible at build. It starts training and resets the tutorial before the
        // countdown.
        path.StartTrainingButton = Btn("StartTraining", startPanel, () =>
        {
            path.StartTraining();
            lahy.TutorialReset();
            startPanel.SetActive(false);
            countdown.Show();
        }).gameObject;
        // StartTest is built hidden and does no reset of its own: it only hides the panel and
        // shows the countdown.
        path.StartTestButton = Btn("StartTest", startPanel, () =>
        {
            startPanel.SetActive(false);
            countdown.Show();
        }, false).gameObject;
    }
}
