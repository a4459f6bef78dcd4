/*
 * Runs a timed quiet-standing balance test in one of four versions read from the scene parameters,
 * which choose the tutorial text and whether a fixation point is shown. Update drives a state
 * machine that GameStart moves from the tutorial into a countdown. While Running, each frame
 * records new time-stamped CoP samples, adds to the CoP path length, tracks the largest absolute x
 * and y and sums positions. Finished turns these into a mean speed and a mean CoP and hands them,
 * with the raw samples, to PosturographyManager. Closing then loads the next scene with
 * parameters, and a board fault leads to Error.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class PosturographyRomberg : MonoBehaviour
{
    /// <summary>
    /// The normal order is Tutorial, Initializing, Running, Finished, Closing, with Error reachable
    /// from Running.
    /// </summary>
    private enum ExerciseStatus
    {
        None,
        Tutorial,
        Initializing,
        Running,
        Finished,
        Closing,
        Error
    }

    #region Variables managers

    [Header("Managers")]
    [SerializeField] private PosturographyTutorial Tutorial;
    private WBBManager wbbManager;
    [SerializeField] private PosturographyManager postuManager;
    private List<Vector2> listVectorAux = new List<Vector2>();
    private List<double> listVectorTimeStamp = new List<double>();
    /// <summary>
    /// Last board time stamp stored; a sample is added only when the board time changes, so one
    /// reading is not recorded twice.
    /// </summary>
    public double timeAux;

    #endregion

    #region Inspector variables

    [Header("Exercises Options")]
    [SerializeField] private GameObject Timer;
    [SerializeField] private GameObject Notifications;
    [SerializeField] private GameObject NotificationsTutorial;
    [SerializeField] private GameObject Point;
    [SerializeField] private GameObject Sound;
    [SerializeField] private GameObject SoundTimer;
    [SerializeField] private float TutorialDuration = 10f;
    [SerializeField] private float ExerciseInitializationDuration = 4f;
    /// <summary>
    /// Length of the measurement in seconds, also the divisor for the mean speed.
    /// </summary>
    [SerializeField] private float ExerciseDuration = 30f;

    [Header("Configuration")]
    [SerializeField] private GameObject Exercise;

    /// <summary>
    /// Versions 1 and 3 show the fixation point and 2 and 4 hide it; 1 stays in place when no
    /// usable parameter is given.
    /// </summary>
    private int version = 1;

    private ExerciseStatus currentState;
    float initializationCountdown;

    private float exerciseCountdown;
    private bool eyesClosed;
    /// <summary>
    /// Counts Running frames; it skips the first distance step and divides the position sums for
    /// the mean.
    /// </summary>
    private float ticksCount;

    /// <summary>
    /// Largest absolute y and x of the CoP seen during Running, in the units getCoP returns.
    /// </summary>
    private float resultMaxExcursionAnteposterior;
    private float resultMaxExcursionMediolateral;

    private Vector2 oldPositionCm = Vector2.zero;

    private float oldPositionX;
    private float oldPositionY;
    private float totalDistance;
    private float speed;

    /// <summary>
    /// Sum of the CoP rescaled to the range -1..1 on both axes, one term per Running frame.
    /// </summary>
    private Vector2 totalPosNorm = new Vector2(0, 0);

    private float totalPosXCm;
    private float totalPosYCm;

    #endregion

    #region Multilanguage

    private string TutorialText_eyesOpen = "Mantengase erguido con los ojos abiertos.";
    private string TutorialText_eyesClosed = "Mantengase erguido con los ojos cerrados.";
    private string TutorialText_eyesOpen_foam = "Mantengase erguido con los ojos cerrados.";
    private string TutorialText_eyesClosed_foam = "Mantengase erguido con los ojos cerrados.";
    private string errorText;
    private string finishText;
    private string resetText;
    #endregion

    private float WeightLimitError;

    #region UnityMethods

    /// <summary>
    /// Indexes 0-3 are the four tutorial texts, 4 the error text, 5 the finish text and 6 the reset
    /// text.
    /// </summary>
    private void Awake()
    {

        string[] Texts = MultilanguageManager.multilanguageManager.setTextsPosturographyLoS("PosturographyRomberg");
        TutorialText_eyesOpen = Texts[0];
        TutorialText_eyesClosed = Texts[1];
        TutorialText_eyesOpen_foam = Texts[2];
        TutorialText_eyesClosed_foam = Texts[3];
        errorText = Texts[4];
        finishText = Texts[5];
        resetText = Texts[6];
        
        currentState = ExerciseStatus.Tutorial;

        initializationCountdown = ExerciseInitializationDuration;
        exerciseCountdown = ExerciseDuration;
    }

    private void Start()
    {
        wbbManager = GameObject.Find("WiiBalanceBoardManager").GetComponent<WBBManager>();

        //Para asegurarse de que esta inicializada
        if (wbbManager.getWiiState() != 0)
        {
            wbbManager.ResetWii();
        }

        postuManager = FindObjectOfType<PosturographyManager>();

        // Must run before the switch below, since it sets version; a value outside 1-4 matches no
        // case and Tutorial.Initialize is not called.
        GetParameters();


        WeightLimitError = postuManager.WeightLimitError;

        switch (version)
        {
            case 1: Tutorial.Initialize(wbbManager, TutorialDuration, TutorialText_eyesOpen); break;
            case 2: Tutorial.Initialize(wbbManager, TutorialDuration, TutorialText_eyesClosed); break;
            case 3: Tutorial.Initialize(wbbManager, TutorialDuration, TutorialText_eyesOpen_foam); break;
            case 4: Tutorial.Initialize(wbbManager, TutorialDuration, TutorialText_eyesClosed_foam); break;
        }


    }

    private void Update()
    {
        switch (currentState)
        {

            // Unlike the weight-shift exercise, no CoP dot is drawn during this countdown.
            case ExerciseStatus.Initializing:
                //Limpiar listas de timestamp y vectors
                postuManager.listVector.Clear();
                postuManager.listTime.Clear();

                SoundTimer.SetActive(true);

                //Countdown and show exercise initialization duration
                initializationCountdown -= Time.deltaTime;
                Timer.GetComponent<TextMeshProUGUI>().text =
                    initializationCountdown.ToString("0");


                //StartCountdown
                if (initializationCountdown <= 0)
                {
                    // The manager's previous Romberg values are cleared only once, as Running
                    // begins.
                    SoundTimer.SetActive(false);

                    //Para limpiar los valores anteriores del array de la std
                    postuManager.clearRombergVarAux();

                    //If the tutorial finished, changes values
                    Notifications.transform.parent.gameObject.SetActive(false);

                    // Deactivate countdown timer
                    Timer.transform.parent.gameObject.SetActive(false);

                    //Changed State to Running
                    currentState = ExerciseStatus.Running;


                    //Lanza el sonido cuando termina la cuenta atras y comienza la medicion
                    Sound.SetActive(false);
                    Sound.SetActive(true);

                }

                break;

            case ExerciseStatus.Running:
                // Hides the exercise at once as well as switching to Error.
                if (!isWWBOk() && currentState != ExerciseStatus.Closing)
                {
                    ShowNotification(errorText);
                    Exercise.SetActive(false);
                    currentState = ExerciseStatus.Error;
                    break;
                }

                //Countdown and show exercise duration
                exerciseCountdown -= Time.deltaTime;

                if (timeAux != wbbManager.getTime())
                {

                    listVectorTimeStamp.Add(wbbManager.getTime());
                    listVectorAux.Add(wbbManager.getCoP());

                    timeAux = wbbManager.getTime();
                }

                #region Metricas

                Vector2 currentPositionCm = wbbManager.getCoP();

                // oldPositionCm starts at zero, so skipping the first frame avoids adding the
                // distance from the origin; a first CoP of (1.2, -0.5) would otherwise add 1.3.
                if (ticksCount > 0) { totalDistance += Vector2.Distance(currentPositionCm, oldPositionCm); }

                oldPositionCm = currentPositionCm;
                oldPositionX = currentPositionCm.x;
                oldPositionY = currentPositionCm.y;


                //Calcula cual es el valor maximo de puntos de presion
                if (Math.Abs(currentPositionCm.y) > resultMaxExcursionAnteposterior)
                {
                    resultMaxExcursionAnteposterior = Math.Abs(currentPositionCm.y);
                }

                if (Math.Abs(currentPositionCm.x) > resultMaxExcursionMediolateral)
                {
                    resultMaxExcursionMediolateral = Math.Abs(currentPositionCm.x);
                }

                // Running sums for the mean CoP, one term per frame.
                totalPosXCm += currentPositionCm.x;
                totalPosYCm += currentPositionCm.y;

                totalPosNorm += wbbManager.getCoPinRange(-1f, 1f, -1f, 1f);

                //Añade a la variable el valor del tick
                ticksCount++;

                #endregion
                // Ends the measurement when the countdown reaches zero, replaying the sound as it
                // does at the start.
                if (exerciseCountdown <= 0)
                {
                    Notifications.transform.parent.gameObject.SetActive(false);
                    Sound.SetActive(false);
                    Sound.SetActive(true);
                    currentState = ExerciseStatus.Finished;
                }

                break;

            // The mean speed uses the nominal duration, not the measured frames: a path of 45 over
            // 30 s gives 1.5 per second. The mean CoP divides the sums by ticksCount.
            case ExerciseStatus.Finished:
                Debug.Log("Finished Posturography Romberg");

                //Calcula la velocidad media
                speed = totalDistance / ExerciseDuration;

                //Calcula el cop medio
                Vector2 meanCoP = new Vector2(totalPosXCm / ticksCount,
                totalPosYCm / ticksCount);

                // Store data in manager
                if (postuManager != null)
                {
                    postuManager.setRombergVarAux(version, resultMaxExcursionAnteposterior,
                    resultMaxExcursionMediolateral, speed, meanCoP);

                    // Store HighRes data
                    postuManager.setListVector(listVectorAux, listVectorTimeStamp);
                }

                // Closing begins 2 s later through changeToClosing.
                Invoke("changeToClosing", 2);

                break;

            case ExerciseStatus.Closing:
                // The next scene receives "posturography" set to "True" and "step" set to "1".
                Dictionary<string, string> mensaje = new Dictionary<string, string>();
                mensaje.Add("posturography", true.ToString());
                mensaje.Add("step", 1.ToString());


                ScenesLoader.Load("S4controladorValoracion", mensaje);

                break;
            // The same parameters as Closing are passed once a key is pressed; no results are
            // stored.
            case ExerciseStatus.Error:
                Exercise.SetActive(false);
                if (Input.anyKey)
                {
                    //Add value to check if comes from posturography;
                    Dictionary<string, string> mensajeError = new Dictionary<string, string>();
                    mensajeError.Add("posturography", true.ToString());
                    mensajeError.Add("step", 1.ToString());

                    ScenesLoader.Load("S4controladorValoracion", mensajeError);
                }
                break;

        }
    }

    private void changeToClosing()
    {
        this.currentState = ExerciseStatus.Closing;
    }

    private void OnApplicationQuit()
    {
        wbbManager.Destroy();
    }

    #endregion

    /// <summary>
    /// Verifies if there are paramets stored
    /// </summary>
    public void GetParameters()
    {
        // Any exception is logged and leaves version and eyesClosed as they were.
        try
        {
            // Keeps the default of 1 when the parameter is missing or not numeric.
            if (Int32.TryParse(ScenesLoader.getParam("version"), out _))
            {
                version = int.Parse(ScenesLoader.getParam("version"));
            }

            // An eyes-open version shows the fixation point; any other value, not only 2 or 4,
            // hides it.
            if (version == 1 || version == 3)
            {
                eyesClosed = false;
                Point.SetActive(true);
            }
            else
            {
                eyesClosed = true;
                Point.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }


    /// <summary>
    /// StartExercise
    /// </summary>
    public void GameStart()
    {
        currentState = ExerciseStatus.Initializing;
        Debug.Log("Initializing Posturography Romberg");
    }

    /// <summary>
    /// Shows the notifications.
    /// </summary>
    /// <param name="text">Text.</param>
    private void ShowNotification(string text)
    {
        Notifications.GetComponent<TMP_Text>().text = text;
        Notifications.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows notifications of tutorial phase
    /// </summary>
    /// <param name="text">text</param>
    private void ShowNotificationTutorial(string text)
    {
        NotificationsTutorial.GetComponent<Text>().text = text;
        NotificationsTutorial.SetActive(true);
    }

    /// <summary>
    /// Determines whether this instance is WWB ok.
    /// </summary>
    /// <returns><c>true</c> if this instance is WWB ok; otherwise, <c>false</c>.</returns>
    private bool isWWBOk()
    {
        // Same test as in the weight-shift exercise: the board must be online with a weight
        // strictly above the threshold.
        if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() > WeightLimitError)
        {
            return true;
        }
        else if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() < WeightLimitError)
        {
            return false;
        }
        else if (!wbbManager.IsWbbOnline())
        {
            return false;
        }
        return false;
    }


}
