// The Player's scenes: what each Unity scene would hold, built from the project's components with
// their references wired as the scene would wire them. Scene files themselves are not written.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartUtil;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>
        /// Maps each scene name passed to Build to the method that creates its objects.
        /// </summary>
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "S1login", Login },
            { "nuevoUsuario", NewPatient },
            { "S2buscarUsuario", FindPatient },
            { "S3empezarJuego", ChooseTests },
            { "S4controladorValoracion", Assessment },
            { "S3estadisticasUsuario", Statistics },
            { "PosturographyRomberg", Romberg },
            { "PosturographyLoS", LimitsOfStability },
            { "PosturographyRWS", RhythmicWeightShift },
            { "_TestWiiBalanceBoard", BoardTest },
            { "WBBTutorial", BoardTutorial },
        };

        public static void Build(string name)
        {
            Action build;
            // An unknown name builds nothing and only logs.
            if (builders.TryGetValue(name, out build)) build();
            else Debug.Log("No scene named " + name);
        }

        #region Helpers

        /// <summary>
        /// With active false a builder can make panels that start hidden, as the dialogs and
        /// warnings do; a null parent puts the object at the root.
        /// </summary>
        private static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name, parent?.transform);
            go.SetActive(active);
            return go;
        }

        private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
        {
            return Obj(name, parent).AddComponent<T>();
        }

        private static GameObject Canvas()
        {
            GameObject canvas = Obj("Canvas");
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            return canvas;
        }

        /// <summary>
        /// The returned array keeps the order of names, so each texts array assigned below follows
        /// the order listed.
        /// </summary>
        private static TMP_Text[] Labels(GameObject parent, params string[] names)
        {
            return names.Select(n => (TMP_Text)Add<TextMeshProUGUI>(n, parent)).ToArray();
        }

        private static Button Btn(string name, UnityAction onClick, GameObject parent = null)
        {
            Button button = Add<Button>(name, parent);
            button.onClick.AddListener(onClick);
            return button;
        }

        private static Toggle Tog(string name, UnityAction onChange, GameObject parent = null)
        {
            Toggle toggle = Add<Toggle>(name, parent);
            // The listener drops the toggle's new value and just calls onChange.
            toggle.onValueChanged.AddListener(on => onChange());
            return toggle;
        }

        /// <summary>
        /// Gives each serialized UI reference still empty its own object, named after the field,
        /// under the parent that place picks (by default the component's own object).
        /// </summary>
        private static void Wire(Component c, Func<string, GameObject> place = null)
        {
            // Walks from the component's own type up to, but not including, MonoBehaviour, so
            // fields declared in base scripts are wired too; DeclaredOnly keeps a field from being
            // seen twice.
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields Unity would serialize are filled: public ones and those marked
                    // SerializeField.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // References already set are left alone, which is why builders assign the
                    // fields that need a particular object before calling Wire.
                    if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
                    Type ft = f.FieldType;
                    // Only fields whose type comes from the assembly that defines GameObject and
                    // derives from UnityEngine.Object are filled; other field types are skipped.
                    if (ft.Assembly != typeof(GameObject).Assembly || !typeof(UnityEngine.Object).IsAssignableFrom(ft)) continue;
                    // The new object takes the field's name, so a field buttonAbiertos becomes an
                    // object buttonAbiertos that GameObject.Find and click actions can reach; a
                    // place that returns null means the component's own object.
                    GameObject go = Obj(f.Name, place?.Invoke(f.Name) ?? c.gameObject);
                    // A GameObject field gets the object itself, a Transform or RectTransform
                    // field gets its transform, and any other type gets a new component of that
                    // type added through the generic AddComponent.
                    if (ft == typeof(GameObject)) f.SetValue(c, go);
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform)) f.SetValue(c, go.transform);
                    else f.SetValue(c, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(ft).Invoke(go, null));
                }
            }
        }

        /// <summary>The objects every scene carries, kept across scenes by their own Awake.</summary>
        private static void Common()
        {
            Add<MultilanguageManager>("MultilanguageManager");
            Add<staticDataScript>("staticDataScript");
        }

        private static PosturographyManager Posturography()
        {
            PosturographyManager manager = Add<PosturographyManager>("PosturographyManager");
            // Every scene that uses the manager gets the same WeightLimitError.
            manager.WeightLimitError = 20f;
            return manager;
        }

        /// <summary>
        /// One category per label and one series per name, every point starting at 0; three
        /// categories with two series give two series of three zeros each.
        /// </summary>
        private static ChartData Chart(string name, GameObject parent, string[] categories, params string[] series)
        {
            ChartData chart = Add<ChartData>(name, parent);
            chart.gameObject.AddComponent<Chart>();
            chart.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 600);
            chart.categories = categories.ToList();
            chart.series = series.Select(s => new Series { name = s, data = categories.Select(c => new Data(0f)).ToList() }).ToList();
            return chart;
        }

        #endregion

        #region Screens

        private static void Login()
        {
            Common();
            GameObject canvas = Canvas();
            gameStart start = Add<gameStart>("gameStart", canvas);
            login login = Add<login>("login", canvas);
            Add<configuracionBD>("configuracionBD");
            // The dialog is created before the labels because two of them sit under it; texts
            // lists the five canvas labels, then the two dialog ones.
            start.dialog = Obj("SupportDialog", canvas);
            start.texts = Labels(canvas, "TextTitle", "TextNewPatient", "TextFindPatient", "TextFaq", "TextSupport")
                .Concat(Labels(start.dialog, "TextSupportDialog", "TextClose")).ToArray();
            // Each language button sets the language on gameStart first, then on login.
            Btn("ButtonEnglish", () => { start.setLanguage(0); login.buttonEnglish(); }, canvas);
            Btn("ButtonSpanish", () => { start.setLanguage(1); login.buttonSpanish(); }, canvas);
            Btn("ButtonFaq", start.showFaq, canvas);
            Btn("ButtonSupport", start.showSupport, canvas);
            Btn("ButtonCloseDialog", start.closeDialog, start.dialog);
        }

        private static void NewPatient()
        {
            Common();
            GameObject canvas = Canvas();
            nuevoUsuario screen = Add<nuevoUsuario>("nuevoUsuario", canvas);
            screen.ddDia = Add<TMP_Dropdown>("DropDia", canvas);
            screen.ddMes = Add<TMP_Dropdown>("DropMes", canvas);
            screen.ddAnyo = Add<TMP_Dropdown>("DropAnio", canvas);
            screen.ddSexo = Add<TMP_Dropdown>("DropSexo", canvas);
            screen.texts = Labels(canvas, "TextTitle", "TextName", "TextBirthdate", "TextSex", "TextHeight", "TextWeight", "TextPathology", "TextObservations", "TextSave");
            // Runs after the dropdowns and texts are assigned, so it only fills the fields still
            // empty.
            Wire(screen);
            // Every dropdown change calls onChangeDrop; month and year changes also call
            // dateChange, whose listeners are added after it.
            foreach (TMP_Dropdown dd in new[] { screen.ddDia, screen.ddMes, screen.ddAnyo, screen.ddSexo })
                dd.onValueChanged.AddListener(i => screen.onChangeDrop());
            screen.ddMes.onValueChanged.AddListener(i => screen.dateChange());
            screen.ddAnyo.onValueChanged.AddListener(i => screen.dateChange());
            Btn("ButtonSave", screen.buttonInsertPatient, canvas);
        }

        private static void FindPatient()
        {
            Common();
            GameObject canvas = Canvas();
            buscarUsuario screen = Add<buscarUsuario>("buscarUsuario", canvas);
            // InputNombre is the name a "type" action targets to enter the search text.
            screen.campoNombre = Add<TMP_InputField>("InputNombre", canvas);
            screen.ddPacientes = Add<TMP_Dropdown>("DropPacientes", canvas);
            screen.texts = Labels(canvas, "TextTitle", "TextSearch", "TextChoose");
            Btn("ButtonSearch", screen.buscarPaciente, canvas);
            Btn("ButtonChoose", screen.seleccionarPaciente, canvas);
        }

        private static void ChooseTests()
        {
            Common();
            GameObject canvas = Canvas();
            empezarJuego screen = Add<empezarJuego>("empezarJuego", canvas);
            screen.ronberg = Add<Toggle>("ToggleRomberg", canvas);
            screen.los = Tog("ToggleLoS", screen.toggleLos, canvas);
            screen.rws = Tog("ToggleRWS", screen.toggleRWS, canvas);
            screen.selectAll = Tog("ToggleSelectAll", screen.buttonSelectAll, canvas);
            screen.selectXY = Tog("ToggleRawData", screen.buttonXandY, canvas);
            screen.startTest = Btn("ButtonStart", screen.buttonComenzarTest, canvas);
            screen.dialog = Obj("DialogSelect", canvas);
            screen.textDialog = Add<Text>("TextDialog", screen.dialog);
            Btn("ButtonAcceptDialog", screen.buttonAcceptDialog, screen.dialog);
            // The raw-data dialog starts hidden, and its close button only hides it again.
            screen.dialogRawData = Obj("DialogRawData", canvas, false);
            screen.textRawData = Add<TextMeshProUGUI>("TextRawData", screen.dialogRawData);
            Btn("ButtonCloseRawData", () => screen.dialogRawData.SetActive(false), screen.dialogRawData);
            screen.texts = Labels(canvas, "TextTitle", "TextRomberg", "TextLoS", "TextRWS", "TextSelectAll", "TextRawData", "TextStart", "TextHelp", "TextAccept", "TextHelpTitle", "TextHelpBody");
            // The help buttons pass 0, 1 and 2 for Romberg, LoS and RWS.
            Btn("ButtonHelpRomberg", () => screen.setTextHelp(0), canvas);
            Btn("ButtonHelpLoS", () => screen.setTextHelp(1), canvas);
            Btn("ButtonHelpRWS", () => screen.setTextHelp(2), canvas);
        }

        private static void Assessment()
        {
            Common();
            PosturographyManager manager = Posturography();
            GameObject canvas = Canvas();
            controladorValoracion screen = Add<controladorValoracion>("controladorValoracion", canvas);
            GameObject root = screen.gameObject;
            // posturographyManager and chartStep01 are extension methods defined below that reach
            // the script's non-public fields by reflection.
            screen.posturographyManager(manager);
            screen.panelRomberg = Obj("panelRomberg", root);
            screen.panelLos = Obj("panelLos", root);
            screen.panelRWS = Obj("panelRWS", root);
            screen.rombergResult = Obj("rombergResult", screen.panelRomberg);
            screen.panelLosNew = Obj("panelLosNew", screen.panelLos);
            screen.losResult = Obj("losResult", screen.panelLos);
            screen.panelRwsNew = Obj("panelRwsNew", screen.panelRWS);
            screen.rwsResult = Obj("rwsResult", screen.panelRWS);
            screen.PanelWarningLess3 = Obj("PanelWarningLess3", root, false);
            screen.PanelWarningNotCompleted = Obj("PanelWarningNotCompleted", root, false);
            Set(screen, "chartStep01", Obj("chartStep01", screen.panelRomberg));
            // chartStep01 is read back after Set so that its RectTransform can be sized to 400 by
            // 220.
            screen.chartStep01().GetComponent<RectTransform>().sizeDelta = new Vector2(400, 220);
            Set(screen, "GraphicLOS", Chart("GraphicLOS", screen.panelLos, new[] { "0", "45", "90", "135", "180", "225", "270", "315" }, "LoS"));
            Set(screen, "RWSCharData", Chart("GraphicRWS", screen.panelRWS, new[] { "Low", "Medium", "Fast" }, "Mediolateral axis", "Antero-posterior axis"));
            // texts joins labels from several parents in a fixed order; rombergTitles is assigned
            // inside the chain, so the same four labels are both the last four texts and
            // rombergTitles.
            screen.texts = Labels(root, "TextTitle")
                .Concat(Labels(screen.panelRomberg, "TextRomberg"))
                .Concat(Labels(screen.panelLos, "TextLoS"))
                .Concat(Labels(screen.panelRWS, "TextRWS"))
                .Concat(Labels(root, "TextContinue", "TextSkip", "TextBack", "TextStop"))
                .Concat(Labels(screen.PanelWarningLess3, "TextWarningLess3"))
                .Concat(screen.rombergTitles = Labels(screen.panelRomberg, "TextRomberg01", "TextRomberg02", "TextRomberg03", "TextRomberg04"))
                .ToArray();
            // Sends each still-empty field to a panel by name, first match wins: fields starting
            // with rombergAnte go to rombergResult, Romberg ones to panelRomberg, LoS ones to
            // panelLosNew unless they end in Old, RWSRepetitions to panelRWS, and anything
            // unmatched stays on the script's object.
            Wire(screen, field =>
                field.StartsWith("rombergValoration") || field.StartsWith("rombergAnte") || field.StartsWith("rombergMedio")
                    || field.StartsWith("rombergVel") || field.StartsWith("rombergRep") ? screen.rombergResult
                : field.StartsWith("Romberg") || field.StartsWith("buttonAbiertos") || field.StartsWith("buttonCerrados") ? screen.panelRomberg
                : field.StartsWith("LoS") && !field.EndsWith("Old") ? screen.panelLosNew
                : field.StartsWith("LoS") || field.StartsWith("Los") || field == "lanzarLos" ? screen.panelLos
                : field.StartsWith("RWS") && !field.EndsWith("Old") && field != "RWSRepetitions" ? screen.panelRwsNew
                : field.StartsWith("RWS") || field == "lanzarRWS" ? screen.panelRWS
                : null);
            // Wire must run before these lines, because the buttons they listen on are the objects
            // it created.
            screen.buttonAbiertos.onClick.AddListener(screen.LoadSceneRomber01);
            screen.buttonCerrados.onClick.AddListener(screen.LoadSceneRomber02);
            screen.buttonAbiertosG.onClick.AddListener(screen.LoadSceneRomber03);
            screen.buttonCerradosG.onClick.AddListener(screen.LoadSceneRomber04);
            screen.lanzarLos.onClick.AddListener(screen.buttonStartValoration);
            screen.lanzarRWS.onClick.AddListener(screen.buttonStartValoration);
            screen.startTestButton.onClick.AddListener(screen.buttonStartValoration);
            Btn("ButtonAcceptRomberg", screen.buttonAceptRomberg, screen.rombergResult);
            Btn("ButtonRejectRomberg", screen.buttonRejectRomberg, screen.rombergResult);
            Btn("ButtonAcceptLoS", screen.buttonAcceptLos, screen.losResult);
            Btn("ButtonRejectLoS", screen.buttonRejectLos, screen.losResult);
            // The RWS accept and reject buttons sit on panelRwsNew rather than on rwsResult.
            Btn("ButtonAcceptRWS", screen.buttonAcceptRws, screen.panelRwsNew);
            Btn("ButtonRejectRWS", screen.buttonRejectRws, screen.panelRwsNew);
            Btn("ButtonWarningContinue", screen.buttonContinue, screen.PanelWarningLess3);
            Btn("ButtonWarningBack", () => screen.PanelWarningLess3.SetActive(false), screen.PanelWarningLess3);
            Btn("ButtonSkip", screen.buttonSkip, root);
            Btn("ButtonBack", screen.buttonGoBack, root);
            Btn("ButtonStop", screen.buttonStop, root);
        }

        private static void Statistics()
        {
            Common();
            // Statistics has no canvas; pdfBuilder and cargarInformesUsuarios share one object
            // named pdfBuilder.
            GameObject report = Obj("pdfBuilder");
            report.AddComponent<pdfBuilder>();
            report.AddComponent<cargarInformesUsuarios>();
        }

        #endregion

        #region Exercises

        private static WBBManager Board(bool active = true)
        {
            // With active false the manager's object is created inactive, which BoardTest relies
            // on.
            return Obj("WiiBalanceBoardManager", null, active).AddComponent<WBBManager>();
        }

        /// <summary>
        /// The parts every exercise scene holds: the board, the tutorial with its notice and reset
        /// button, and the notice and timer panels. The tutorial's end starts the exercise.
        /// </summary>
        private static T Exercise<T>(UnityAction<T> start) where T : MonoBehaviour, new()
        {
            Common();
            PosturographyManager manager = Posturography();
            Board();
            GameObject canvas = Canvas();
            PosturographyTutorial tutorial = Add<PosturographyTutorial>("Tutorial", canvas);
            // Notifications and ButtonReset are text objects under the tutorial, and the reset
            // button is a child of ButtonReset's object.
            tutorial.Notifications = Add<TextMeshProUGUI>("TutorialNotifications", tutorial.gameObject).gameObject;
            tutorial.ButtonReset = Add<TextMeshProUGUI>("ButtonReset", tutorial.gameObject);
            Btn("ButtonResetBoard", tutorial.ResetWiiBB, tutorial.ButtonReset.gameObject);
            // The exercise object is named after its type, for example PosturographyRomberg.
            T exercise = Add<T>(typeof(T).Name, canvas);
            // start receives the built exercise when the tutorial reports it has finished.
            tutorial.FinishEvent.AddListener(() => start(exercise));
            // T must declare Tutorial, postuManager, Notifications, Timer and Exercise, since Set
            // throws on a missing field; Canvas is set only when T declares it as a non-public
            // field.
            Set(exercise, "Tutorial", tutorial);
            Set(exercise, "postuManager", manager);
            Set(exercise, "Notifications", Add<TextMeshProUGUI>("Notifications", Obj("NotificationsPanel", canvas)).gameObject);
            Set(exercise, "Timer", Add<TextMeshProUGUI>("Timer", Obj("TimerPanel", canvas)).gameObject);
            GameObject apart = Obj("Exercise", canvas);
            Set(exercise, "Exercise", apart);
            if (exercise.GetType().GetField("Canvas", BindingFlags.Instance | BindingFlags.NonPublic) != null) Set(exercise, "Canvas", canvas);
            // Every remaining serialized field goes under the shared Exercise object.
            Wire(exercise, field => apart);
            return exercise;
        }

        private static void Romberg()
        {
            Exercise<PosturographyRomberg>(e => e.GameStart());
        }

        private static void LimitsOfStability()
        {
            PosturographyLoS exercise = Exercise<PosturographyLoS>(e => e.GameStart());
            // These objects are found right after building, while still active, since
            // GameObject.Find skips inactive objects, and are then hidden so they start off.
            foreach (string hidden in new[] { "TargetPosition", "ArrowsBackToCenter" })
                GameObject.Find(hidden).SetActive(false);
        }

        private static void RhythmicWeightShift()
        {
            Exercise<PosturographyRWS>(e => e.GameStart());
            GameObject arrows = GameObject.Find("ArrowsBackToCenter");
            // TurnOffArrows is added to the arrows object, and its parent is set to that same
            // object.
            arrows.AddComponent<TurnOffArrows>().parent = arrows;
            foreach (string hidden in new[] { "LeftPanel", "RightPanel", "TopPanel", "BottomPanel" })
                GameObject.Find(hidden).SetActive(false);
        }

        /// <summary>
        /// The board test: its script launches the board itself, so the manager's object is
        /// inactive and its Awake does not; WBBViewer moves a second CoP marker.
        /// </summary>
        private static void BoardTest()
        {
            Common();
            WBBManager board = Board(false);
            GameObject canvas = Canvas();
            _TestWiiBalanceBoard test = Add<_TestWiiBalanceBoard>("_TestWiiBalanceBoard", canvas);
            // The test and the viewer share the one board manager.
            test.wbbManager = board;
            Wire(test);
            WBBViewer viewer = Add<WBBViewer>("WBBViewer", canvas);
            viewer.wbbManager = board;
            Wire(viewer);
        }

        /// <summary>
        /// The board tutorial, started with a 3 s countdown; its end is printed.
        /// </summary>
        private static void BoardTutorial()
        {
            Common();
            WBBManager board = Board();
            WBBTutorial tutorial = Add<WBBTutorial>("WBBTutorial", Canvas());
            tutorial.Notifications = Add<TextMeshProUGUI>("Notifications", tutorial.gameObject).gameObject;
            tutorial.FinishEvent.AddListener(() => Debug.Log("WBBTutorial finished"));
            tutorial.Initialize(board, 3f, "");
        }

        #endregion

        /// <summary>
        /// Lets Assessment write screen.posturographyManager(manager) as if the script exposed it.
        /// </summary>
        private static void posturographyManager(this controladorValoracion screen, PosturographyManager manager)
        {
            Set(screen, "posturographyManager", manager);
        }

        private static GameObject chartStep01(this controladorValoracion screen)
        {
            return (GameObject)typeof(controladorValoracion).GetField("chartStep01", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
        }

        /// <summary>Sets a [SerializeField] private field, as the scene file does.</summary>
        private static void Set(Component c, string field, object value)
        {
            // Looks up the field on the runtime type, public or not; a missing name makes GetField
            // return null and the call throw NullReferenceException, and private fields declared
            // in a base class are not found this way.
            c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(c, value);
        }
    }
}
