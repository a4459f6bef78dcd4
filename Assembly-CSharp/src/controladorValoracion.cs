/*
 * Runs the results screen of a three-test posturography assessment: Romberg, LoS and RWS. Start
 * picks the visible panel from staticDataScript.currentGameScene, fills every results table from
 * the PosturographyManager found in the scene, and sets up the continue button. Accepting a result
 * adds it to running sums and counters held on PosturographyManager, redraws the charts, and
 * writes a complete valoration record through ValorationPosturographyDAO inside one transaction,
 * optionally with a raw-data CSV. Navigation buttons set the next stage in staticDataScript, store
 * a scene name in the scene field and call Load through Invoke after 0.3 s. Start must run first,
 * because it sets currentPatient and the manager reference that every other method uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.IO;
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra.Double;
using ChartUtil;
using System.Data;

/// <summary>
/// Fields here live only while this screen's scene is loaded. Values that later screens need are
/// written to PosturographyManager or staticDataScript instead of being kept here.
/// </summary>
public class controladorValoracion : MonoBehaviour
{
    /// <summary>
    /// Passed to MultilanguageManager.setTexts at the start of Start, which translates them before
    /// any values are printed.
    /// </summary>
    public TMP_Text[] texts;
    /// <summary>
    /// PanelWarningLess3 is opened by openWarning, which rombergColorReps wires to the continue
    /// button when any Romberg variant has only 1 or 2 repetitions.
    /// </summary>
    public GameObject PanelWarningLess3, PanelWarningNotCompleted;
    /// <summary>
    /// Holds the measured values, the pending Romberg result and the running LoS/RWS sums and
    /// counters. Start replaces this inspector reference with the instance found in the scene.
    /// </summary>
    [SerializeField] private PosturographyManager posturographyManager;
    private List<Vector2> romberg1VecList, romberg2VecList, romberg3VecList, romberg4VecList, listVectorLos, listVectorRws;

    private string date;

    /// <summary>
    /// ShowPanelPosturogrphy keeps exactly one of panelRomberg, panelLos and panelRWS active. The
    /// New and Result panels show the latest unconfirmed measurement until it is accepted or
    /// rejected.
    /// </summary>
    public GameObject panelRomberg, panelLos, panelLosNew, panelRWS, panelRwsNew, rombergResult, losResult, rwsResult;

    /// <summary>
    /// Listeners on continueButton come from two places: rombergColorReps rebuilds them on the
    /// Romberg stage, and Start adds buttonContinue on the LoS and RWS stages.
    /// </summary>
    public Button continueButton, startTestButton, buttonAbiertos, buttonCerrados, buttonAbiertosG, buttonCerradosG, lanzarLos, lanzarRWS;

    /// <summary>
    /// Copy of staticDataScript.gameScenes. Navigation reads the element right after the current
    /// stage, so that stage must be in the list and must not be its last entry.
    /// </summary>
    public List<string> gameStageList;
    /// <summary>
    /// Set in Start; its id, height and weight go into every record that the Finish methods write.
    /// </summary>
    private Patient currentPatient;
    /// <summary>
    /// Scene name read by Load when the delayed Invoke fires. Every button assigns it just before
    /// scheduling the Invoke.
    /// </summary>
    private String scene;

    #region Valorations Table

    /// <summary>
    /// Only this chart's RectTransform size is used, to scale the Romberg centre-of-pressure
    /// markers in PrintPosturographyValues.
    /// </summary>
    [Header("Valorations Table")]
    [SerializeField] private GameObject chartStep01;
    #endregion

    #region Posturography Tables Values

    [Header("Posturography Tables Values")]
    [SerializeField] TMP_Text Romberg01Rep, Romberg02Rep, Romberg03Rep, Romberg04Rep;
    [SerializeField] TMP_Text Romberg01Anteposterior, Romberg02Anteposterior, Romberg03Anteposterior, Romberg04Anteposterior;
    [SerializeField] TMP_Text Romberg01Mediolateral, Romberg02Mediolateral, Romberg03Mediolateral, Romberg04Mediolateral;
    [SerializeField] TMP_Text Romberg01Velocidad, Romberg02Velocidad, Romberg03Velocidad, Romberg04Velocidad;

    /// <summary>
    /// Markers placed on chartStep01 at each variant's mean position. They are hidden while that
    /// variant has no repetitions.
    /// </summary>
    [SerializeField] GameObject Romberg01CoP, Romberg02CoP, Romberg03CoP, Romberg04CoP;
    #endregion

    #region Posturography Los

    [Header("Posturography Los")]
    [SerializeField] private ChartUtil.ChartData GraphicLOS;
    [SerializeField] TMP_Text LosRepetitions;
    /// <summary>
    /// Rows for the current LoS run. Index k of the valoration arrays maps to direction 45·k
    /// degrees, so index 0 is 0° and index 7 is 315°.
    /// </summary>
    [SerializeField] TMP_Text LoS0Reaction, LoS0MaxDistance, LoS0Direction;
    [SerializeField] TMP_Text LoS45Reaction, LoS45MaxDistance, LoS45Direction;
    [SerializeField] TMP_Text LoS90Reaction, LoS90MaxDistance, LoS90Direction;
    [SerializeField] TMP_Text LoS135Reaction, LoS135MaxDistance, LoS135Direction;
    [SerializeField] TMP_Text LoS180Reaction, LoS180MaxDistance, LoS180Direction;
    [SerializeField] TMP_Text LoS225Reaction, LoS225MaxDistance, LoS225Direction;
    [SerializeField] TMP_Text LoS270Reaction, LoS270MaxDistance, LoS270Direction;
    [SerializeField] TMP_Text LoS315Reaction, LoS315MaxDistance, LoS315Direction;
    #endregion
    #region Posturography Los Media
    [Header("Posturography Los Media")]
    [SerializeField] TMP_Text LoS0ReactionOld;
    [SerializeField] TMP_Text LoS0MaxDistanceOld;
    [SerializeField] TMP_Text LoS0DirectionOld;
    [SerializeField] TMP_Text LoS45ReactionOld;
    [SerializeField] TMP_Text LoS45MaxDistanceOld;
    [SerializeField] TMP_Text LoS45DirectionOld;
    [SerializeField] TMP_Text LoS90ReactionOld;
    [SerializeField] TMP_Text LoS90MaxDistanceOld;
    [SerializeField] TMP_Text LoS90DirectionOld;
    [SerializeField] TMP_Text LoS135ReactionOld;
    [SerializeField] TMP_Text LoS135MaxDistanceOld;
    [SerializeField] TMP_Text LoS135DirectionOld;
    [SerializeField] TMP_Text LoS180ReactionOld;
    [SerializeField] TMP_Text LoS180MaxDistanceOld;
    [SerializeField] TMP_Text LoS180DirectionOld;
    [SerializeField] TMP_Text LoS225ReactionOld;
    [SerializeField] TMP_Text LoS225MaxDistanceOld;
    [SerializeField] TMP_Text LoS225DirectionOld;
    [SerializeField] TMP_Text LoS270ReactionOld;
    [SerializeField] TMP_Text LoS270MaxDistanceOld;
    [SerializeField] TMP_Text LoS270DirectionOld;
    [SerializeField] TMP_Text LoS315ReactionOld;
    [SerializeField] TMP_Text LoS315MaxDistanceOld;
    [SerializeField] TMP_Text LoS315DirectionOld;
    #endregion

    #region Posturography RWS
    [Header("Posturography RWS")]
    [SerializeField] private ChartUtil.ChartData RWSCharData;
    /// <summary>
    /// Latest RWS directional control. directionControlArray indexes 0–2 are horizontal slow,
    /// medium and fast; indexes 3–5 are vertical slow, medium and fast.
    /// </summary>
    [SerializeField] TMP_Text RWSHorizontalDirectionalControlFast, RWSHorizontalDirectionalControlMedium, RWSHorizontalDirectionalControlSlow, RWSVerticalDirectionalControlFast, RWSVerticalDirectionalControlMedium, RWSVerticalDirectionalControlSlow;
    #endregion

    #region Posturography RWS Media
    [Header("Posturography RWS Media")]
    [SerializeField] TMP_Text RWSRepetitions;

    /// <summary>
    /// Averages of accepted RWS runs, computed in printRWSOld from listOldRws.
    /// </summary>
    [SerializeField] TMP_Text RWSHorizontalDirectionalControlFastOld, RWSHorizontalDirectionalControlMediumOld, RWSHorizontalDirectionalControlSlowOld;
    [SerializeField] TMP_Text RWSVerticalDirectionalControlFastOld, RWSVerticalDirectionalControlMediumOld, RWSVerticalDirectionalControlSlowOld;
    #endregion

    public GameObject PanelGraphicRws;
    public GameObject PanelDrawRws;
    public GameObject lowMed, lowAnte, midMed, midAnte, fastMed, fastAnte;

    /// <summary>
    /// Filled by printRombergResult with the pending, not yet accepted Romberg measurement.
    /// </summary>
    public TMP_Text rombergValoration;
    public TMP_Text rombergRepeticiones;
    public TMP_Text rombergAnteposterior;
    public TMP_Text rombergMediolateral;
    public TMP_Text rombergVelMedia;

    /// <summary>
    /// Indexed by versionRomberg − 1, so entry 0 is the title for Romberg variant 1.
    /// </summary>
    public TMP_Text[] rombergTitles;

    // Start is called before the first frame update
    void Start()
    {
        // Translation runs before any values are written, so numbers set later are not overwritten
        // by language texts.
        MultilanguageManager.multilanguageManager.setTexts(texts);
        Debug.Log("numberLos: " + posturographyManager.numberLos);
        Debug.Log("Pantalla actual: " + staticDataScript.currentGameScene);
        // The same list is shared with staticDataScript, so buttonGoBack nulling the static field
        // later does not clear this copy.
        gameStageList = staticDataScript.gameScenes;
        currentPatient = staticDataScript.getPatientActive();
        // The log above reads the inspector reference; from here on, the instance found in the
        // scene is used instead.
        posturographyManager = FindObjectOfType<PosturographyManager>();
        // The panel choice is made before values are printed, but PrintPosturographyValues fills
        // all three tables whatever the stage.
        ShowPanelPosturogrphy(staticDataScript.currentGameScene);
        // Disabled first; PrintPosturographyValues and rombergColorReps turn it back on only when
        // earlier results exist for the current stage.
        continueButton.interactable = false;
        PrintPosturographyValues();

        // A pending Romberg result is recognised by a nonzero resultMaxExcursionAnteposteriorAux.
        // buttonRejectRomberg zeroes that value, so a rejected run is not offered again when the
        // screen reloads.
        if (staticDataScript.currentGameScene.Equals("PosturographyRomberg"))
        {
            rombergResult.SetActive(false);
            printRombergResult();
            rombergColorReps(true);
            if (posturographyManager.resultMaxExcursionAnteposteriorAux != 0)
            {
                rombergResult.SetActive(true);
            }
        }
        // For LoS and RWS the continue button goes straight to buttonContinue. Only Romberg has
        // the minimum-repetition warning.
        if (staticDataScript.currentGameScene.Equals("PosturographyLoS"))
        {
            continueButton.onClick.AddListener(buttonContinue);
            panelLosNew.SetActive(false);
            losResult.SetActive(false);
            LoSValoration temp = posturographyManager.GetLoSValoration();
            // Only direction 0 (the 0° row) is checked to decide whether a fresh LoS measurement
            // exists. If all three of its values are zero, the new-result panels stay hidden.
            if (temp.reactionTimeArray[0] > 0 || temp.maxDistanceArray[0] > 0 || temp.directionTimeArray[0] > 0)
            {
                panelLosNew.SetActive(true);
                losResult.SetActive(true);
            }

            // The first three sums belong to the 0° direction. chargeOldLos(0) only prints the
            // averages and adds nothing to them.
            if (posturographyManager.listOldLos[0] > 0 || posturographyManager.listOldLos[1] > 0 || posturographyManager.listOldLos[2] > 0)
            {
                chargeOldLos(0);
            }
            // Redrawn on every entry, so the chart reflects the sums even when no new result is
            // pending.
            drawLosGraphicEz(GraphicLOS);
        }
        if (staticDataScript.currentGameScene.Equals("PosturographyRWS"))
        {
            continueButton.onClick.AddListener(buttonContinue);
            panelRwsNew.SetActive(false);
            rwsResult.SetActive(false);
            RWSValoration temp = posturographyManager.GetRWSValoration();
            // Only the slow horizontal (0) and slow vertical (3) entries are checked to detect a
            // fresh RWS measurement.
            if (temp.directionControlArray[0] > 0 || temp.directionControlArray[3] > 0)
            {
                panelRwsNew.SetActive(true);
            }
            if (posturographyManager.listOldRws[0] > 0 || posturographyManager.listOldRws[1] > 0 || posturographyManager.listOldRws[2] > 0)
            {
                chargeOldRws(0);
            }
            // Labels are set before drawing, so the rebuilt chart shows them in the current
            // language.
            setLanguageGraphicRWS(RWSCharData);
            drawRwsGraphicEz(posturographyManager, RWSCharData);
        }
    }

    // Fake static data script for debug
    private void InitFakeStaticSript()
    {
        // Fills staticDataScript with a placeholder patient, user and a three-stage list, and
        // starts at the LoS stage. This lets the screen run without passing through the earlier
        // scenes.
        Patient paciente = new Patient(1);
        staticDataScript.MainLanguage = 0;
        staticDataScript.setidUser(1);
        staticDataScript.setNameUser("Sam");
        staticDataScript.setPatientActive(paciente);
        staticDataScript.setPatientActive(paciente);
        List<string> list = new List<string>();
        list.Add("PosturographyRomberg");
        list.Add("PosturographyLoS");
        list.Add("PosturographyRWS");
        staticDataScript.gameScenes = list;
        staticDataScript.currentGameScene = "PosturographyLoS";
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reached only through Invoke with a 0.3 s delay. It loads whatever scene holds when it fires,
    /// so if two buttons are pressed inside that window, the later assignment wins.
    /// </summary>
    private void Load()
    {
        SceneManager.LoadScene(scene);
    }

    /* ---Boton atras--- */

    #region Posturographya Buttons
    public void ShowPanelPosturogrphy(string currentStage)
    {
        // Any other stage string leaves all three panels in their current state.
        if (currentStage == "PosturographyRomberg")
        {
            panelRomberg.SetActive(true);
            panelLos.SetActive(false);
            panelRWS.SetActive(false);
        }
        else if (currentStage == "PosturographyLoS")
        {
            panelRomberg.SetActive(false);
            panelLos.SetActive(true);
            panelRWS.SetActive(false);
        }
        else if (currentStage == "PosturographyRWS")
        {
            panelRomberg.SetActive(false);
            panelLos.SetActive(false);
            panelRWS.SetActive(true);
        }

    }

    // Boton stop, vuelve al menu de juegos
    public void buttonStop()
    {
        // The stage is cleared, and the manager's valoration is closed before the user-search
        // scene is loaded.
        staticDataScript.currentGameScene = null;
        posturographyManager.ClosePosturographyValoration();
        scene = "S2buscarUsuario";
        Invoke("Load", 0.3f);
    }
    // Boton start, Lanza la prova
    public void buttonStartValoration()
    {
        Debug.Log("boton start!!: " + staticDataScript.currentGameScene);
        // Stage names double as scene names, so "PosturographyLoS" loads the scene of that name,
        // which runs the test itself.
        scene = staticDataScript.currentGameScene;
        Invoke("Load", 0.3f);

    }
    // Boton go back, lanza la prova anterior
    public void buttonGoBack()
    {
        String currentStage = staticDataScript.currentGameScene;
        // From Romberg the assessment is abandoned: both the current stage and the stage list are
        // cleared before returning to S3empezarJuego.
        if (currentStage == "PosturographyRomberg")
        {

            staticDataScript.currentGameScene = null;
            staticDataScript.gameScenes = null;
            // IR A INICIO VALORACIONES
            scene = "S3empezarJuego";
            Invoke("Load", 0.3f);
        }
        else if (currentStage == "PosturographyLoS")
        {

            // Going back from LoS returns to Romberg only when Romberg was the first chosen test.
            // Otherwise the start screen loads with currentGameScene still set to LoS.
            if (staticDataScript.gameScenes[0].Equals("PosturographyRomberg"))
            {
                staticDataScript.currentGameScene = "PosturographyRomberg";
                // IR A ROMBERG
                scene = "S4controladorValoracion";
                Invoke("Load", 0.3f);
            }
            else
            {
                // IR A INICIO VALORACIONES
                scene = "S3empezarJuego";
                Invoke("Load", 0.3f);
            }

        }
        else if (currentStage == "PosturographyRWS")
        {

            // From RWS the previous stage is always LoS; gameStageList is not consulted.
            staticDataScript.currentGameScene = "PosturographyLoS";
            // IR A LOS
            scene = "S4controladorValoracion";
            Invoke("Load", 0.3f);
        }
    }
    // Boton skip, lanza la prova siguente
    public void buttonSkip()
    {
        // Skip advances to the next stage without writing anything to the database, unlike
        // buttonContinue. Example: with [PosturographyRomberg, PosturographyLoS,
        // S3estadisticasUsuario], skipping Romberg sets the stage to PosturographyLoS and reloads
        // S4controladorValoracion.
        String currentStage = staticDataScript.currentGameScene;
        if (currentStage.Equals("PosturographyRomberg"))
        {
            int actualPos = gameStageList.IndexOf("PosturographyRomberg");
            // When the next entry is the statistics scene, the valoration is closed and that scene
            // loads directly instead of this results screen.
            if (gameStageList[actualPos + 1].Equals("S3estadisticasUsuario"))
            {
                staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                posturographyManager.ClosePosturographyValoration();
                scene = gameStageList[actualPos + 1];
                Invoke("Load", 0.3f);
            }
            else
            {
                staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                // IR A LOS
                scene = "S4controladorValoracion";
                Invoke("Load", 0.3f);
            }

        }
        else if (currentStage.Equals("PosturographyLoS"))
        {
            int actualPos = gameStageList.IndexOf("PosturographyLoS");
            if (gameStageList[actualPos + 1].Equals("S3estadisticasUsuario"))
            {
                staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                posturographyManager.ClosePosturographyValoration();
                scene = gameStageList[actualPos + 1];
                Invoke("Load", 0.3f);
            }
            else
            {
                staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                // IR A RWS
                scene = "S4controladorValoracion";
                Invoke("Load", 0.3f);
            }
        }
        else if (currentStage.Equals("PosturographyRWS"))
        {
            int actualPos = gameStageList.IndexOf("PosturographyRWS");
            // RWS is treated as the last test: the stage becomes the next list entry, but the
            // scene loaded is always S3estadisticasUsuario.
            staticDataScript.currentGameScene = gameStageList[actualPos + 1];
            Debug.Log("ultima escena 111: " + gameStageList[actualPos + 1]);
            posturographyManager.ClosePosturographyValoration();
            // IR A ESTADISTICAS
            scene = "S3estadisticasUsuario";
            Invoke("Load", 0.3f);
        }
    }
    // Boton continue para avanzar de una prueba a la siguiente guardando los resultados
    public void buttonContinue()
    {
        // The session update for the finished test runs inside its own transaction on a newly
        // opened connection.
        IDbConnection dbConnection = dbconnection.openConection();
        ValorationPosturographyDAO ValorationPosturographyDAO = new ValorationPosturographyDAO(dbConnection);
        int actualSession = staticDataScript.userSession;

        IDbTransaction t = dbConnection.BeginTransaction();

        int actualPos;
        String currentStage = staticDataScript.currentGameScene;
        int actualRWSPos;
        switch (currentStage)
        {
            case "PosturographyRomberg":
                actualPos = gameStageList.IndexOf("PosturographyRomberg");

                Debug.Log("Finished Romberg patient " + currentPatient.id + ": session " + actualSession);
                // The second argument identifies the test: 0 Romberg, 1 LoS, 2 RWS. These are the
                // same codes that the Finish methods pass to setExerciseDone.
                ValorationPosturographyDAO.updateSession(actualSession, 0, currentPatient.id);

                // IndexOf returns −1 when Romberg is not in the list, which would make the next
                // index 0.
                if (gameStageList[actualPos + 1].Equals("S3estadisticasUsuario"))
                {
                    staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                    posturographyManager.ClosePosturographyValoration();
                    scene = gameStageList[actualPos + 1];
                    Invoke("Load", 0.3f);
                }
                else
                {
                    staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                    // IR A LOS
                    scene = "S4controladorValoracion";
                    Invoke("Load", 0.3f);
                }
                break;
            case "PosturographyLoS":
                actualPos = gameStageList.IndexOf("PosturographyLoS");

                Debug.Log("Finished Los patient " + currentPatient.id + ": session " + actualSession);
                ValorationPosturographyDAO.updateSession(actualSession, 1, currentPatient.id);

                int actualLoSNumber = posturographyManager.numberLos;
                // Cargo esto por si hace RWS
                posturographyManager.setLosValuesToRWS(actualLoSNumber);

                if (gameStageList[actualPos + 1].Equals("S3estadisticasUsuario"))
                {
                    staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                    posturographyManager.ClosePosturographyValoration();
                    scene = gameStageList[actualPos + 1];
                    Invoke("Load", 0.3f);
                }
                else
                {
                    staticDataScript.currentGameScene = gameStageList[actualPos + 1];
                    // IR A RWS
                    scene = "S4controladorValoracion";
                    Invoke("Load", 0.3f);
                }
                break;
            case "PosturographyRWS":
                actualRWSPos = gameStageList.IndexOf("PosturographyRWS");

                Debug.Log("Finished RWS patient " + currentPatient.id + ": session " + actualSession);
                ValorationPosturographyDAO.updateSession(actualSession, 2, currentPatient.id);
                posturographyManager.ClosePosturographyValoration();
                // Sets the stage to the entry after RWS, while the scene loaded is the statistics
                // screen.
                staticDataScript.currentGameScene = gameStageList[actualRWSPos + 1];
                scene = "S3estadisticasUsuario";
                Invoke("Load", 0.3f);
                break;
        }
        // Because scene loading is deferred by Invoke, the commit and close run in this same call,
        // before the new scene starts.
        t.Commit();
        dbConnection.Close();
    }
    #endregion

    #region Show Warning Min Reps

    // si se pulsa continuar -> abrir un PopUp con info
    public void openWarning()
    {
        // Shown instead of advancing; the user stays on the Romberg stage.
        PanelWarningLess3.SetActive(true);
    }

    #endregion Show Warning Min Reps


    #region Romberg
    // activa el boton continuar segun las repeticiones romberg
    public void rombergColorReps(Boolean setContinue)
    {
        // Entries stay 0 unless all four Rep texts are numeric. A single "-" makes every variant
        // count as not done, which leaves the button in its current state.
        int[] rombergValues = new int[4];
        if (Romberg01Rep.text != "-" && Romberg02Rep.text != "-" && Romberg03Rep.text != "-" && Romberg04Rep.text != "-")
        {
            rombergValues[0] = int.Parse(Romberg01Rep.text);
            rombergValues[1] = int.Parse(Romberg02Rep.text);
            rombergValues[2] = int.Parse(Romberg03Rep.text);
            rombergValues[3] = int.Parse(Romberg04Rep.text);
        }
        // With setContinue false nothing else happens; the parsed values are discarded.
        if (setContinue)
        {
            // At least one variant must have a repetition before continue is enabled.
            if (rombergValues[0] > 0 || rombergValues[1] > 0 || rombergValues[2] > 0 || rombergValues[3] > 0)
            {
                continueButton.interactable = true;
                Boolean repsLess3 = false;

                // Listeners are cleared first, so repeated calls after each accept or reject do
                // not pile up handlers.
                continueButton.onClick.RemoveAllListeners();

                foreach (int rep in rombergValues)
                {
                    // Zero means the variant was not performed and is allowed. Only 1 or 2
                    // repetitions trigger the warning. Example: {3,0,2,0} wires openWarning;
                    // {3,0,0,4} wires buttonContinue.
                    if (rep > 0 && rep < 3)
                    {
                        continueButton.onClick.AddListener(openWarning);
                        repsLess3 = true;
                        break;
                    }
                }
                if (!repsLess3)
                {
                    continueButton.onClick.AddListener(buttonContinue);
                }
            }
        }
    }




    /// <summary>
    /// Each of the four variant launchers stores the version on the manager before loading.
    /// printRombergResult and buttonAceptRomberg read that version when this screen returns.
    /// </summary>
    public void LoadSceneRomber01()
    {
        posturographyManager.versionRomberg = 1;
        posturographyManager.LoadSceneRomberg(1);
    }
    public void LoadSceneRomber02()
    {
        posturographyManager.versionRomberg = 2;
        posturographyManager.LoadSceneRomberg(2);
    }
    public void LoadSceneRomber03()
    {
        posturographyManager.versionRomberg = 3;
        posturographyManager.LoadSceneRomberg(3);
    }
    public void LoadSceneRomber04()
    {
        posturographyManager.versionRomberg = 4;
        posturographyManager.LoadSceneRomberg(4);
    }

    /// <summary>
    /// Passes the version to the test scene through ScenesLoader options, as a string under the key
    /// "version".
    /// </summary>
    public void LoadSceneRomberg(int version)
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add("version", version.ToString());
        ScenesLoader.Load("PosturographyRomberg", options);
    }

    /// <summary>
    /// Creates a fresh record for the patient, fills the chosen variant with the new measurement
    /// and the other three Romberg sections, LoS and RWS with default valorations, then marks
    /// exercise 0 as done.
    /// </summary>
    public void FinishRomberg(int tipoEjercicio, float rep, string rawData)
    {
        IDbConnection dbConnection = dbconnection.openConection();
        ValorationPosturographyDAO ValorationPosturographyDAO = new ValorationPosturographyDAO(dbConnection);

        IDbTransaction t = dbConnection.BeginTransaction();
        Debug.Log("Patient " + currentPatient.id);
        // Registro de la informacion de valoraciones del paciente
        int generalValorationId = ValorationPosturographyDAO.addPatientRegister(
            currentPatient.id,
            DateTime.Now.ToString("dd-MM-yyyy-HH-mm"),
            currentPatient.height,
            currentPatient.weight,
            posturographyManager.GetFinalNotes()
        );

        // Rellenar las valoracioens de romberg preenchidas y el resto a 0;
        RombergValoration newValoracionRomberg = new RombergValoration(
            rep,
            posturographyManager.resultMaxExcursionAnteposteriorAux,
            posturographyManager.resultMaxExcursionMediolateralAux,
            posturographyManager.speedAux,
            posturographyManager.CoPPercentageAux
        );


        // Each case writes all four Romberg rows exactly once, with only tipoEjercicio's row
        // holding real data. A value outside 1–4 writes no Romberg rows at all.
        switch (tipoEjercicio)
        {
            case 1:
                ValorationPosturographyDAO.addRomberg02Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg03Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg04Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg01Register(generalValorationId, newValoracionRomberg);
                break;
            case 2:
                ValorationPosturographyDAO.addRomberg01Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg03Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg04Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg02Register(generalValorationId, newValoracionRomberg);
                break;
            case 3:
                ValorationPosturographyDAO.addRomberg02Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg01Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg04Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg03Register(generalValorationId, newValoracionRomberg);
                break;
            case 4:
                ValorationPosturographyDAO.addRomberg02Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg03Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg01Register(generalValorationId, new RombergValoration());
                ValorationPosturographyDAO.addRomberg04Register(generalValorationId, newValoracionRomberg);
                break;
        }
        // Unlike FinishLos and FinishRws, this record does not carry over the manager's current
        // LoS and RWS values.
        ValorationPosturographyDAO.addLoSRegister(generalValorationId, new LoSValoration());
        ValorationPosturographyDAO.addRWSRegister(generalValorationId, new RWSValoration());

        ValorationPosturographyDAO.setRawData(rawData, generalValorationId);
        ValorationPosturographyDAO.setSession(staticDataScript.userSession, generalValorationId);

        // marck as done
        ValorationPosturographyDAO.setExerciseDone(0, generalValorationId);

        // The CSV is written only after the database commit. An exception in the DAO calls
        // therefore leaves no file behind.
        t.Commit();
        dbConnection.Close();
        // Produces labels Romberg01 to Romberg04 from the variant number.
        saveXyCSV(rawData, generalValorationId, "Romberg0" + tipoEjercicio);
        Debug.Log("Register Romberg Created");

    }

    /// <summary>
    /// Snapshots every section the manager currently holds (all four Romberg variants, LoS and RWS)
    /// into a new record, then marks exercise 1 as done. Each accepted LoS run therefore yields one
    /// complete record.
    /// </summary>
    public void FinishLos(string rawData)
    {
        IDbConnection dbConnection = dbconnection.openConection();
        ValorationPosturographyDAO ValorationPosturographyDAO = new ValorationPosturographyDAO(dbConnection);

        IDbTransaction t = dbConnection.BeginTransaction();
        Debug.Log("Patient " + currentPatient.id);
        // Registro de la informacion de valoraciones del paciente
        int generalValorationId = ValorationPosturographyDAO.addPatientRegister(
            currentPatient.id,
            DateTime.Now.ToString("dd-MM-yyyy-HH-mm"),
            currentPatient.height,
            currentPatient.weight,
            posturographyManager.GetFinalNotes()
        );

        // Rellenar las valoraciones con los valores actuales
        ValorationPosturographyDAO.addRomberg01Register(generalValorationId, posturographyManager.GetRombergValoration(1));
        ValorationPosturographyDAO.addRomberg02Register(generalValorationId, posturographyManager.GetRombergValoration(2));
        ValorationPosturographyDAO.addRomberg03Register(generalValorationId, posturographyManager.GetRombergValoration(3));
        ValorationPosturographyDAO.addRomberg04Register(generalValorationId, posturographyManager.GetRombergValoration(4));

        // GetLoSValoration returns the latest run; the averages in listOldLos are not stored here.
        ValorationPosturographyDAO.addLoSRegister(generalValorationId, posturographyManager.GetLoSValoration());
        ValorationPosturographyDAO.addRWSRegister(generalValorationId, posturographyManager.GetRWSValoration());

        ValorationPosturographyDAO.setRawData(rawData, generalValorationId);
        ValorationPosturographyDAO.setSession(staticDataScript.userSession, generalValorationId);

        // marck as done
        ValorationPosturographyDAO.setExerciseDone(1, generalValorationId);

        t.Commit();
        dbConnection.Close();
        // The file name uses the label "LoS" and the id of the record just committed.
        saveXyCSV(rawData, generalValorationId, "LoS");
        Debug.Log("Register Los Created");

    }

    /// <summary>
    /// Same flow as FinishLos, but flags exercise 2. No patient log line is written here.
    /// </summary>
    public void FinishRws(string rawData)
    {
        IDbConnection dbConnection = dbconnection.openConection();
        ValorationPosturographyDAO ValorationPosturographyDAO = new ValorationPosturographyDAO(dbConnection);

        IDbTransaction t = dbConnection.BeginTransaction();

        // Registro de la informacion de valoraciones del paciente
        int generalValorationId = ValorationPosturographyDAO.addPatientRegister(
            currentPatient.id,
            DateTime.Now.ToString("dd-MM-yyyy-HH-mm"),
            currentPatient.height,
            currentPatient.weight,
            posturographyManager.GetFinalNotes()
        );

        // Rellenar las valoraciones con los valores actuales
        ValorationPosturographyDAO.addRomberg01Register(generalValorationId, posturographyManager.GetRombergValoration(1));
        ValorationPosturographyDAO.addRomberg02Register(generalValorationId, posturographyManager.GetRombergValoration(2));
        ValorationPosturographyDAO.addRomberg03Register(generalValorationId, posturographyManager.GetRombergValoration(3));
        ValorationPosturographyDAO.addRomberg04Register(generalValorationId, posturographyManager.GetRombergValoration(4));

        ValorationPosturographyDAO.addLoSRegister(generalValorationId, posturographyManager.GetLoSValoration());
        // GetRWSValoration supplies the run just accepted. chargeOldRws has already added it to
        // the sums before this call.
        ValorationPosturographyDAO.addRWSRegister(generalValorationId, posturographyManager.GetRWSValoration());

        ValorationPosturographyDAO.setRawData(rawData, generalValorationId);
        ValorationPosturographyDAO.setSession(staticDataScript.userSession, generalValorationId);

        // marck as done
        ValorationPosturographyDAO.setExerciseDone(2, generalValorationId);

        t.Commit();
        dbConnection.Close();
        // The file name uses the label "RWS" and the id of the record just committed.
        saveXyCSV(rawData, generalValorationId, "RWS");
        Debug.Log("Register Rws Created");
    }

    // Recibe un vector 2D y lo traduce en un csv con los datos

    public string printXyCSV(List<Vector2> listVector, List<double> listTime)
    {
        // Semicolon-separated, header first. ToString with a format uses the current culture, so
        // the decimal mark may be a comma; the semicolon keeps the columns apart in that case.
        string csv = string.Format("{0};{1};{2}\n", "TimeStamp", "X", "Y");
        // listTime is indexed by the same i, so it must hold at least as many entries as
        // listVector. Example row: time 1.5, x −2.25, y 0.1 gives "1.500;-2.250;0.100".
        for (int i = 0; i < listVector.Count; i++)
        {
            csv = csv + string.Format("{0};{1};{2}\n", listTime[i].ToString("0.000"), listVector[i].x.ToString("0.000"), listVector[i].y.ToString("0.000"));
        }
        return csv;
    }
    /// <summary>
    /// Directory.CreateDirectory also creates any missing parent folders, so the returned folder
    /// always exists when the call returns normally.
    /// </summary>
    private String getPathXY()
    {
        string parentXYPath = "C:/NRHB/Downloads/Posturography/wiiData";
        if (!Directory.Exists(parentXYPath))
        {
            Directory.CreateDirectory(parentXYPath);
        }
        return parentXYPath;
    }

    // Si se ha pedido en S3empezarJuego, guarda el csv del registro en la carpeta de datos crudos
    private void saveXyCSV(string rawData, int generalValorationId, string test)
    {
        // When saveXandY is false, no file is written and the raw data survives only in the
        // database.
        if (staticDataScript.saveXandY)
        {
            // The name is patientId_session_valorationId_test.csv, e.g. 7_3_42_LoS.csv. An
            // existing file of that name is overwritten.
            File.WriteAllText(getPathXY() + "/" + currentPatient.id + "_" + staticDataScript.userSession + "_" + generalValorationId + "_" + test + ".csv", rawData);
        }
    }

    #endregion Romberg

    #region Drawing and Setting Results Romberg

    /// <summary>
    /// Rebuilds all three result tables from the manager, and enables continue for the current
    /// stage if results already exist for it.
    /// </summary>
    private void PrintPosturographyValues()
    {
        Debug.Log("PrintPosturographyValues");
        RombergValoration romberg01 = posturographyManager.GetRombergValoration(1);
        RombergValoration romberg02 = posturographyManager.GetRombergValoration(2);
        RombergValoration romberg03 = posturographyManager.GetRombergValoration(3);
        RombergValoration romberg04 = posturographyManager.GetRombergValoration(4);
        Romberg01Rep.text = romberg01.repetitions.ToString();
        Romberg02Rep.text = romberg02.repetitions.ToString();
        Romberg03Rep.text = romberg03.repetitions.ToString();
        Romberg04Rep.text = romberg04.repetitions.ToString();

        // "0.0" rounds to one decimal, e.g. 3.46 shows as "3.5".
        Romberg01Anteposterior.text = romberg01.rombergAnteposterior.ToString("0.0");
        Romberg02Anteposterior.text = romberg02.rombergAnteposterior.ToString("0.0");
        Romberg03Anteposterior.text = romberg03.rombergAnteposterior.ToString("0.0");
        Romberg04Anteposterior.text = romberg04.rombergAnteposterior.ToString("0.0");

        Romberg01Mediolateral.text = romberg01.rombergMediolateral.ToString("0.0");
        Romberg02Mediolateral.text = romberg02.rombergMediolateral.ToString("0.0");
        Romberg03Mediolateral.text = romberg03.rombergMediolateral.ToString("0.0");
        Romberg04Mediolateral.text = romberg04.rombergMediolateral.ToString("0.0");

        Romberg01Velocidad.text = romberg01.rombergVelmedia.ToString("0.0");
        Romberg02Velocidad.text = romberg02.rombergVelmedia.ToString("0.0");
        Romberg03Velocidad.text = romberg03.rombergVelmedia.ToString("0.0");
        Romberg04Velocidad.text = romberg04.rombergVelmedia.ToString("0.0");

        // Any variant with repetitions is enough, but continue is enabled only while the Romberg
        // stage is current.
        if (romberg01.repetitions > 0 || romberg02.repetitions > 0 || romberg03.repetitions > 0 || romberg04.repetitions > 0)
        {
            if (staticDataScript.currentGameScene == "PosturographyRomberg")
            {
                continueButton.interactable = true;
            }
        }

        // Board coordinates are converted to chart coordinates by the ratio of chart size to
        // WBBCharacteristics size.
        float widthGraphicRomberg = chartStep01.GetComponent<RectTransform>().rect.width;
        float heightGraphicRomberg = chartStep01.GetComponent<RectTransform>().rect.height;
        if (romberg01.repetitions > 0)
        {
            Romberg01CoP.SetActive(true);
            // Example: chart width 400 and WBBCharacteristics.width 40 give a factor of 10, so a
            // mean x of 2.5 sets the anchored x to 25. anchoredPosition is relative to the
            // marker's anchor, so (0,0) sits on it.
            Romberg01CoP.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(
                romberg01.rombergPosMedia.x * (widthGraphicRomberg / WBBCharacteristics.width),
                romberg01.rombergPosMedia.y * (heightGraphicRomberg / WBBCharacteristics.height)
            );
        }
        else
        {
            Romberg01CoP.SetActive(false);
        }

        if (romberg02.repetitions > 0)
        {
            Romberg02CoP.SetActive(true);
            Romberg02CoP.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(
                romberg02.rombergPosMedia.x * (widthGraphicRomberg / WBBCharacteristics.width),
                romberg02.rombergPosMedia.y * (heightGraphicRomberg / WBBCharacteristics.height)
            );
        }
        else
        {
            Romberg02CoP.SetActive(false);
        }

        if (romberg03.repetitions > 0)
        {
            Romberg03CoP.SetActive(true);
            Romberg03CoP.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(
                romberg03.rombergPosMedia.x * (widthGraphicRomberg / WBBCharacteristics.width),
                romberg03.rombergPosMedia.y * (heightGraphicRomberg / WBBCharacteristics.height)
            );

        }
        else
        {
            Romberg03CoP.SetActive(false);
        }

        if (romberg04.repetitions > 0)
        {
            Romberg04CoP.SetActive(true);
            Romberg04CoP.GetComponent<RectTransform>().anchoredPosition =
            new Vector2(
                romberg04.rombergPosMedia.x * (widthGraphicRomberg / WBBCharacteristics.width),
                romberg04.rombergPosMedia.y * (heightGraphicRomberg / WBBCharacteristics.height)
            );

        }
        else
        {
            Romberg04CoP.SetActive(false);
        }

        LoSValoration Los = posturographyManager.GetLoSValoration();

        // Valores CON esta medicion de los
        printLosOld();
        LosRepetitions.text = posturographyManager.numberLos.ToString();
        LoS0Reaction.text = Los.reactionTimeArray[0].ToString("0.0");
        LoS0MaxDistance.text = Los.maxDistanceArray[0].ToString("0.0");
        // Direction time is a fraction shown as a whole percent, e.g. 0.834 becomes "83 %".
        LoS0Direction.text = (Los.directionTimeArray[0] * 100).ToString("0") + " %";
        LoS45Reaction.text = Los.reactionTimeArray[1].ToString("0.0");
        LoS45MaxDistance.text = Los.maxDistanceArray[1].ToString("0.0");
        LoS45Direction.text = (Los.directionTimeArray[1] * 100).ToString("0") + " %";
        LoS90Reaction.text = Los.reactionTimeArray[2].ToString("0.0");
        LoS90MaxDistance.text = Los.maxDistanceArray[2].ToString("0.0");
        LoS90Direction.text = (Los.directionTimeArray[2] * 100).ToString("0") + " %";
        LoS135Reaction.text = Los.reactionTimeArray[3].ToString("0.0");
        LoS135MaxDistance.text = Los.maxDistanceArray[3].ToString("0.0");
        LoS135Direction.text = (Los.directionTimeArray[3] * 100).ToString("0") + " %";

        LoS180Reaction.text = Los.reactionTimeArray[4].ToString("0.0");
        LoS180MaxDistance.text = Los.maxDistanceArray[4].ToString("0.0");
        LoS180Direction.text = (Los.directionTimeArray[4] * 100).ToString("0") + " %";
        LoS225Reaction.text = Los.reactionTimeArray[5].ToString("0.0");
        LoS225MaxDistance.text = Los.maxDistanceArray[5].ToString("0.0");
        LoS225Direction.text = (Los.directionTimeArray[5] * 100).ToString("0") + " %";
        LoS270Reaction.text = Los.reactionTimeArray[6].ToString("0.0");
        LoS270MaxDistance.text = Los.maxDistanceArray[6].ToString("0.0");
        LoS270Direction.text = (Los.directionTimeArray[6] * 100).ToString("0") + " %";
        LoS315Reaction.text = Los.reactionTimeArray[7].ToString("0.0");
        LoS315MaxDistance.text = Los.maxDistanceArray[7].ToString("0.0");
        LoS315Direction.text = (Los.directionTimeArray[7] * 100).ToString("0") + " %";

        // Accepted LoS history in the 0° sums enables continue, but only on the LoS stage.
        if (posturographyManager.listOldLos[0] > 0 || posturographyManager.listOldLos[1] > 0 || posturographyManager.listOldLos[2] > 0)
        {
            if (staticDataScript.currentGameScene == "PosturographyLoS")
            {
                continueButton.interactable = true;
            }
        }

        // RWS
        RWSValoration Rws = posturographyManager.GetRWSValoration();
        // Display order is slow, medium, fast for each axis, matching indexes 0–2 horizontal and
        // 3–5 vertical.
        RWSHorizontalDirectionalControlSlow.text = (Rws.directionControlArray[0] * 100).ToString("0") + " %";
        RWSHorizontalDirectionalControlMedium.text = (Rws.directionControlArray[1] * 100).ToString("0") + " %";
        RWSHorizontalDirectionalControlFast.text = (Rws.directionControlArray[2] * 100).ToString("0") + " %";
        RWSVerticalDirectionalControlSlow.text = (Rws.directionControlArray[3] * 100).ToString("0") + " %";
        RWSVerticalDirectionalControlMedium.text = (Rws.directionControlArray[4] * 100).ToString("0") + " %";
        RWSVerticalDirectionalControlFast.text = (Rws.directionControlArray[5] * 100).ToString("0") + " %";

        // Mirrors the LoS check: the first three RWS sums decide whether continue opens on the RWS
        // stage.
        if (posturographyManager.listOldRws[0] > 0 || posturographyManager.listOldRws[1] > 0 || posturographyManager.listOldRws[2] > 0)
        {
            if (staticDataScript.currentGameScene == "PosturographyRWS")
            {
                continueButton.interactable = true;
            }
        }
    }
    // Mete los valores de la valoracion de romberg se muestran para decidir si continue o go back
    public void printRombergResult()
    {

        // Versions 1–4 map to indexes 0–3. A version of 0, set by buttonRejectRomberg or never
        // assigned, gives −1 and the method returns without touching the texts.
        int version = posturographyManager.versionRomberg - 1; // versiones 1 posicio 0

        if (version < 0)
        {
            return;
        }
        // GetComponent<TMP_Text> on a TMP_Text returns the text component of the same GameObject.
        rombergValoration.GetComponent<TMP_Text>().text = rombergTitles[version].text;
        rombergAnteposterior.GetComponent<TMP_Text>().text = posturographyManager.resultMaxExcursionAnteposteriorAux.ToString("0.0");
        rombergMediolateral.GetComponent<TMP_Text>().text = posturographyManager.resultMaxExcursionMediolateralAux.ToString("0.0");
        rombergVelMedia.GetComponent<TMP_Text>().text = posturographyManager.speedAux.ToString("0.0");

    }
    // Apartado para meter los valores mostrados en el panel de resultados de la prova EN esta prova solo cambia la fila correspondiente 
    // romberg y meter valores por defecto en las demas 
    // Tambien hace el update de la session
    // Y guarda los datos de la prova en formato csv
    public void buttonAceptRomberg()
    {
        // Must be 1–4. It indexes rombergReps at version − 1 and selects the Romberg row
        // FinishRomberg fills.
        int version = posturographyManager.versionRomberg;
        // The pending result is first stored as this variant's values, so PrintPosturographyValues
        // below shows it.
        posturographyManager.SetRombergValues(version, posturographyManager.resultMaxExcursionAnteposteriorAux, posturographyManager.resultMaxExcursionMediolateralAux, posturographyManager.speedAux, posturographyManager.CoPPercentageAux);
        rombergResult.SetActive(false);

        // The raw CSV is built from the manager's last recorded samples and timestamps.
        FinishRomberg(
            version,
            posturographyManager.rombergReps[version - 1],
            printXyCSV(posturographyManager.listVector, posturographyManager.listTime)
        );
        continueButton.interactable = true;


        // The table is refreshed before rombergColorReps parses the Rep texts, so the repetition
        // count just saved is taken into account.
        PrintPosturographyValues();
        rombergColorReps(true);
    }

    // Le das reject y se ponen los valores por defecto
    public void buttonRejectRomberg()
    {
        rombergResult.SetActive(false);

        // Zeroing the anteposterior excursion is what stops Start from reopening the result panel.
        // Zeroing the version makes printRombergResult return early.
        posturographyManager.resultMaxExcursionAnteposteriorAux = 0f;
        posturographyManager.resultMaxExcursionMediolateralAux = 0f;
        posturographyManager.speedAux = 0f;
        posturographyManager.CoPPercentageAux = new Vector2(0f, 0f);
        posturographyManager.versionRomberg = 0;

        // Rebuilds the continue listener from the unchanged repetitions.
        rombergColorReps(true);
    }
    #endregion Drawing and Setting Results Romberg

    #region Drawing and Setting Results LOS

    // Cuando se pulsa el aceptar 
    public void buttonAcceptLos()
    {
        // The counter and sums are updated before the chart is drawn and the record saved, so both
        // include this run.
        chargeOldLos(1);
        drawLosGraphicEz(GraphicLOS);
        losResult.SetActive(false);
        panelLosNew.SetActive(false);
        continueButton.interactable = true;
        FinishLos(printXyCSV(posturographyManager.listVector, posturographyManager.listTime));
    }

    // cuando se pulsa el rechazar
    public void buttonRejectLos()
    {
        // Nothing is added to the sums, so the chart is drawn from the earlier accepted runs only.
        drawLosGraphicEz(GraphicLOS);
        losResult.SetActive(false);
    }

    // cambiar los valores de medias
    public void chargeOldLos(int version)
    {
        // Version 1 adds the current run; any other value only reprints the averages.
        if (version == 1)
        {
            // numberLos is the divisor for every average, so it is incremented together with the
            // sums.
            int newNum = posturographyManager.numberLos + 1;
            posturographyManager.numberLos = newNum;
            LosRepetitions.text = posturographyManager.numberLos.ToString();
            Debug.Log("!!!!numero de valoraciones hechas: " + newNum);
            LoSValoration Los = posturographyManager.GetLoSValoration();

            // listOldLos holds one triplet per direction at index 3·k: reaction time, max
            // distance, and direction time × 100. Example: 90° is k = 2, so its entries are 6, 7
            // and 8. Scaling by 100 here lets the average print directly as a percent.
            posturographyManager.listOldLos[0] = posturographyManager.listOldLos[0] + Los.reactionTimeArray[0];
            posturographyManager.listOldLos[1] = posturographyManager.listOldLos[1] + Los.maxDistanceArray[0];
            posturographyManager.listOldLos[2] = posturographyManager.listOldLos[2] + Los.directionTimeArray[0] * 100;

            posturographyManager.listOldLos[3] = posturographyManager.listOldLos[3] + Los.reactionTimeArray[1];
            posturographyManager.listOldLos[4] = posturographyManager.listOldLos[4] + Los.maxDistanceArray[1];
            posturographyManager.listOldLos[5] = posturographyManager.listOldLos[5] + Los.directionTimeArray[1] * 100;

            posturographyManager.listOldLos[6] = posturographyManager.listOldLos[6] + Los.reactionTimeArray[2];
            posturographyManager.listOldLos[7] = posturographyManager.listOldLos[7] + Los.maxDistanceArray[2];
            posturographyManager.listOldLos[8] = posturographyManager.listOldLos[8] + Los.directionTimeArray[2] * 100;

            posturographyManager.listOldLos[9] = posturographyManager.listOldLos[9] + Los.reactionTimeArray[3];
            posturographyManager.listOldLos[10] = posturographyManager.listOldLos[10] + Los.maxDistanceArray[3];
            posturographyManager.listOldLos[11] = posturographyManager.listOldLos[11] + Los.directionTimeArray[3] * 100;

            posturographyManager.listOldLos[12] = posturographyManager.listOldLos[12] + Los.reactionTimeArray[4];
            posturographyManager.listOldLos[13] = posturographyManager.listOldLos[13] + Los.maxDistanceArray[4];
            posturographyManager.listOldLos[14] = posturographyManager.listOldLos[14] + Los.directionTimeArray[4] * 100;

            posturographyManager.listOldLos[15] = posturographyManager.listOldLos[15] + Los.reactionTimeArray[5];
            posturographyManager.listOldLos[16] = posturographyManager.listOldLos[16] + Los.maxDistanceArray[5];
            posturographyManager.listOldLos[17] = posturographyManager.listOldLos[17] + Los.directionTimeArray[5] * 100;

            posturographyManager.listOldLos[18] = posturographyManager.listOldLos[18] + Los.reactionTimeArray[6];
            posturographyManager.listOldLos[19] = posturographyManager.listOldLos[19] + Los.maxDistanceArray[6];
            posturographyManager.listOldLos[20] = posturographyManager.listOldLos[20] + Los.directionTimeArray[6] * 100;

            posturographyManager.listOldLos[21] = posturographyManager.listOldLos[21] + Los.reactionTimeArray[7];
            posturographyManager.listOldLos[22] = posturographyManager.listOldLos[22] + Los.maxDistanceArray[7];
            posturographyManager.listOldLos[23] = posturographyManager.listOldLos[23] + Los.directionTimeArray[7] * 100;

            // Apartado de medias de distancia de cada eje (top-bot, left-right)
            posturographyManager.LoSVerticalTop += Los.maxDistancePixelsArray[0];
            posturographyManager.LoSVerticalBottom += Los.maxDistancePixelsArray[4];
            posturographyManager.LoSHorizontalLeft += Los.maxDistancePixelsArray[6];
            posturographyManager.LoSHorizontalRight += Los.maxDistancePixelsArray[2];

            printLosOld();
        }
        else
        {
            printLosOld();
        }

    }


    public void printLosOld()
    {
        // Divisor for every average below.
        int numeroLos = posturographyManager.numberLos;
        // The order must follow listOldLos: three entries per direction, from 0° through 315°.
        TMP_Text[] row1 = new TMP_Text[24]{
            LoS0ReactionOld, LoS0MaxDistanceOld, LoS0DirectionOld,
            LoS45ReactionOld, LoS45MaxDistanceOld, LoS45DirectionOld,
            LoS90ReactionOld, LoS90MaxDistanceOld, LoS90DirectionOld,
            LoS135ReactionOld, LoS135MaxDistanceOld, LoS135DirectionOld,
            LoS180ReactionOld, LoS180MaxDistanceOld, LoS180DirectionOld,
            LoS225ReactionOld, LoS225MaxDistanceOld, LoS225DirectionOld,
            LoS270ReactionOld, LoS270MaxDistanceOld, LoS270DirectionOld,
            LoS315ReactionOld, LoS315MaxDistanceOld, LoS315DirectionOld,
        };


        // With no accepted runs the texts keep their previous content, and no division by zero
        // happens.
        if (numeroLos > 0)
        {
            // counterAux cycles 1, 2, 3 through each triplet. The first two entries get one
            // decimal and the third gets a percent. Example: i = 5 is the 45° direction entry,
            // printed as e.g. "72 %". Sum 12.0 over 3 runs prints "4.0".
            int counterAux = 0;
            for (int i = 0; i < row1.Length; i++)
            {
                counterAux++;
                if (counterAux < 3)
                {
                    row1[i].text = (posturographyManager.listOldLos[i] / numeroLos).ToString("0.0");
                }
                else
                {
                    row1[i].text = (posturographyManager.listOldLos[i] / numeroLos).ToString("0") + " %";
                    counterAux = 0;
                }

            }
        }
    }


    #endregion Drawing and Setting Results LOS

    #region Drawing and Setting Results RWS
    // Cuando se pulsa el aceptar 
    public void buttonAcceptRws()
    {
        // Same order as the LoS accept: the sums first, then the chart, then the database record.
        chargeOldRws(1);
        drawRwsGraphicEz(posturographyManager, RWSCharData);
        rwsResult.SetActive(false);
        panelRwsNew.SetActive(false);
        continueButton.interactable = true;
        FinishRws(printXyCSV(posturographyManager.listVector, posturographyManager.listTime));
    }

    // cuando se pulsa el rechazar
    public void buttonRejectRws()
    {
        // The chart is redrawn from unchanged sums, and the new-result panel is hidden.
        drawRwsGraphicEz(posturographyManager, RWSCharData);
        panelRwsNew.SetActive(false);
    }

    /// <summary>
    /// Fills the first series with the average maximum distance per direction, rebuilds the chart,
    /// then tilts it and hides its point markers.
    /// </summary>
    public void drawLosGraphicEz(ChartUtil.ChartData chartData)
    {
        // With zero accepted runs the data is left as it is; only the rebuild and styling run.
        int numLos = posturographyManager.numberLos;
        List<float> listaMedia = new List<float>();
        if (numLos > 0)
        {
            // Entries 1, 4, …, 22 are the max-distance slots of the eight triplets, i.e. index 3·k
            // + 1.
            listaMedia.Add(posturographyManager.listOldLos[1] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[4] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[7] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[10] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[13] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[16] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[19] / numLos);
            listaMedia.Add(posturographyManager.listOldLos[22] / numLos);

            Debug.Log("Charset: " + chartData.series[0].data.Count + ", dataList: " + listaMedia.Count);
            // The loop runs to the series' point count while listaMedia has eight values, so the
            // series must have at most eight points.
            for (int i = 0; i < chartData.series[0].data.Count; i++)
            {
                chartData.series[0].data[i].value = listaMedia[i];
            }
        }

        // assign updated chart instance to TM.gameObject;
        chartData.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        // Rotation is reset to zero just above, so the chart is rebuilt unrotated. setGrpahicEz
        // reapplies the tilt afterwards.
        chartData.gameObject.GetComponent<ChartUtil.Chart>().UpdateChart();
        setGrpahicEz(chartData);
    }
    private void setGrpahicEz(ChartUtil.ChartData chartData)
    {
        // Tilts the whole chart by 21.5° around the screen axis.
        chartData.gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 21.5f);
        // Moves the first child of the first child to sibling position 1. In UI hierarchies, later
        // siblings draw on top, so this changes the draw order.
        chartData.gameObject.transform.GetChild(0).GetChild(0).SetSiblingIndex(1);

        // Transform.Find returns null when a name is missing, so the Content and DataRect children
        // must exist.
        var chartDataRect = chartData.gameObject.transform.Find("Content").Find("DataRect");
        // The last child is a label and is skipped. Every other child must contain a "Point"
        // object, which is hidden.
        for (int i = 0; i < chartDataRect.childCount - 1; i++) // one less for ignore label
        {
            chartDataRect.GetChild(i).Find("Point").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Language 0 sets English labels and 1 sets Spanish; any other value leaves the chart labels
    /// as they were.
    /// </summary>
    public void setLanguageGraphicRWS(ChartUtil.ChartData chartData)
    {
        switch (MultilanguageManager.multilanguageManager.currentLen)
        {
            case 0:
                chartData.categories[0] = "Low";
                chartData.categories[1] = "Medium";
                chartData.categories[2] = "Fast";
                chartData.series[0].name = "Mediolateral axis";
                chartData.series[1].name = "Antero-posterior axis";
                break;
            case 1:
                chartData.categories[0] = "Lento";
                chartData.categories[1] = "Medio";
                chartData.categories[2] = "Rápido";
                chartData.series[0].name = "Eje mediolateral";
                chartData.series[1].name = "Eje anterioposterior";
                break;
        }
    }




    /// <summary>
    /// Takes the manager as a parameter, which shadows the field. Averages the six RWS sums as
    /// percentages and writes them into two series of three points.
    /// </summary>
    public void drawRwsGraphicEz(PosturographyManager posturographyManager, ChartUtil.ChartData chartData)
    {
        // put the sample to ChartUtil sample data
        int numRws = posturographyManager.numberRws;
        // These stay 0 when there are no accepted runs, which hides every bar below.
        float value1 = 0, value2 = 0, value3 = 0, value4 = 0, value5 = 0, value6 = 0;
        if (numRws > 0)
        {
            // The sums hold fractions, so ×100 / count gives the average percent. Example: a sum
            // of 1.6 over 2 runs gives 80.
            value1 = posturographyManager.listOldRws[0] * 100 / numRws;
            value2 = posturographyManager.listOldRws[1] * 100 / numRws;
            value3 = posturographyManager.listOldRws[2] * 100 / numRws;
            value4 = posturographyManager.listOldRws[3] * 100 / numRws;
            value5 = posturographyManager.listOldRws[4] * 100 / numRws;
            value6 = posturographyManager.listOldRws[5] * 100 / numRws;
        }

        float[] values = new float[6]
        {
            value1,value2,value3,value4,value5,value6
        };

        // Values 0–2 go to series 0 (mediolateral) and 3–5 to series 1 at index i − 3. A value of
        // exactly zero is hidden rather than drawn.
        for (int i = 0; i < values.Length; i++)
        {
            if (i < 3)
            {
                chartData.series[0].data[i].value = values[i];
                chartData.series[0].data[i].show = !(values[i] == 0);
            }
            else
            {
                chartData.series[1].data[i - 3].value = values[i];
                chartData.series[1].data[i - 3].show = !(values[i] == 0);
            }
        }
        // assign updated chart instance to TM.gameObject;
        chartData.gameObject.GetComponent<ChartUtil.Chart>().UpdateChart();
    }

    // cambiar los valores de medias
    public void chargeOldRws(int version)
    {
        // Version 1 counts and adds the current run; any other value only reprints the averages.
        if (version == 1)
        {
            int newNum = posturographyManager.numberRws + 1;
            posturographyManager.numberRws = newNum;
            RWSValoration Rws = posturographyManager.GetRWSValoration();

            // Unlike the LoS direction entries, these sums keep raw fractions. The ×100 is applied
            // when printing and drawing.
            posturographyManager.listOldRws[0] = posturographyManager.listOldRws[0] + Rws.directionControlArray[0];
            posturographyManager.listOldRws[1] = posturographyManager.listOldRws[1] + Rws.directionControlArray[1];
            posturographyManager.listOldRws[2] = posturographyManager.listOldRws[2] + Rws.directionControlArray[2];

            posturographyManager.listOldRws[3] = posturographyManager.listOldRws[3] + Rws.directionControlArray[3];
            posturographyManager.listOldRws[4] = posturographyManager.listOldRws[4] + Rws.directionControlArray[4];
            posturographyManager.listOldRws[5] = posturographyManager.listOldRws[5] + Rws.directionControlArray[5];

            printRWSOld();
        }
        else
        {
            printRWSOld();
        }

    }


    public void printRWSOld()
    {
        int numeroRws = posturographyManager.numberRws;
        // The count is written even when it is zero; the averages are not.
        RWSRepetitions.text = posturographyManager.numberRws.ToString();

        if (numeroRws > 0)
        {
            // Example: a sum of 1.5 over 2 runs gives 0.75 × 100, shown as "75 %".
            RWSHorizontalDirectionalControlSlowOld.text = (posturographyManager.listOldRws[0] / numeroRws * 100).ToString("0") + " %";
            RWSHorizontalDirectionalControlMediumOld.text = (posturographyManager.listOldRws[1] / numeroRws * 100).ToString("0") + " %";
            RWSHorizontalDirectionalControlFastOld.text = (posturographyManager.listOldRws[2] / numeroRws * 100).ToString("0") + " %";
            RWSVerticalDirectionalControlSlowOld.text = (posturographyManager.listOldRws[3] / numeroRws * 100).ToString("0") + " %";
            RWSVerticalDirectionalControlMediumOld.text = (posturographyManager.listOldRws[4] / numeroRws * 100).ToString("0") + " %";
            RWSVerticalDirectionalControlFastOld.text = (posturographyManager.listOldRws[5] / numeroRws * 100).ToString("0") + " %";
        }
    }
    #endregion Drawing and Setting Results RWS
}
