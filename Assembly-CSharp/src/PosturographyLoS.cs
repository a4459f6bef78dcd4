using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the limits of stability exercise: one target at a time in eight directions, k = 0 to 7
/// at 45·k degrees clockwise from forward (0 forward, 2 right, 4 back, 6 left), with a return to
/// the centre between them. For each direction it measures the reaction time, the largest
/// excursion toward the target in cm and on the canvas, and the share of the path that went toward
/// it, and hands them to PosturographyManager.SetLoSValues.
/// </summary>
public class PosturographyLoS : MonoBehaviour
{
    /// <summary>
    /// States advance Tutorial, Initializing, then RunningDirection and BackToCenter once per
    /// direction, Finished, Closing. Error is entered from any running state on a board fault.
    /// </summary>
    private enum ExerciseStatus
    {
        None,
        Tutorial,
        Initializing,
        RunningDirection,
        BackToCenter,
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

    #endregion

    #region Inspector variables

    [Header("Exercises Options")]
    [SerializeField] private GameObject Timer;
    [SerializeField] private GameObject Notifications;
    [SerializeField] private GameObject LoSCoP;
    [SerializeField] private GameObject Sound;
    [SerializeField] private GameObject SoundTimer;
    [SerializeField] private GameObject TargetPosition;
    [SerializeField] private GameObject ArrowsBackToCenter;

    [SerializeField] private float TutorialDuration = 10f;
    [SerializeField] private float ExerciseInitializationDuration = 3f;
    [SerializeField] private float ExerciseDurationByDirection = 6f;
    [SerializeField] private float ExerciseDurationBackToCenter = 2f;
    /// <summary>
    /// CoP displacement toward the target, in cm, that counts as the start of the reaction.
    /// </summary>
    [SerializeField] private float ReactionThreshold = 1f;

    [Header("Configuration")]
    [SerializeField] private GameObject Canvas;
    [SerializeField] private GameObject Exercise;

    #endregion

    #region Results variables

    private float[] reactionTimeArray = new float[8];
    private float[] maxDistanceArray = new float[8];
    private float[] maxDistancePixelsArray = new float[8];
    private float[] directionTimeArray = new float[8];

    #endregion

    private ExerciseStatus currentState;
    private float initializationCountdown;
    private float exerciseCountdown;

    private float canvasWidth;
    private float canvasHeight;

    private int currentDirection;
    private Vector2 _direction;
    private Vector2 _startPositionCm;
    private Vector2 _targetPositionPixels;
    private Vector2 _oldPositionPixels;
    private Vector2 _posCoPPixels;
    private bool _reacted;
    private float _directionTime;

    /// <summary>
    /// Path length of the CoP toward the target and in total, for the direction score.
    /// </summary>
    private float distanceToTarget;
    private float distanceTotal;

    public Vector2 vectorAux;

    private string TutorialText = "Inclínese hacia cada objetivo lo más que pueda sin mover los pies.";
    private float WeightLimitError;

    #region multilanguage

    private string errorText;
    private string finishText;

    #endregion

    #region UnityMethods

    private void Awake()
    {
        currentState = ExerciseStatus.Tutorial;
        initializationCountdown = ExerciseInitializationDuration;
    }

    private void Start()
    {
        wbbManager = GameObject.Find("WiiBalanceBoardManager").GetComponent<WBBManager>();
        //Para asegurarse de que esta inicializada
        if (wbbManager.getWiiState() != 0)
        {
            wbbManager.ResetWii();
        }

        // 0 tutorial, 1 error, 2 finalización
        string[] Texts = MultilanguageManager.multilanguageManager.setTextsPosturographyLoS("PosturographyLoS");
        TutorialText = Texts[0];
        errorText = Texts[1];
        finishText = Texts[2];

        // Get Canvas Dimensions
        canvasWidth = Canvas.GetComponent<RectTransform>().rect.width;
        canvasHeight = Canvas.GetComponent<RectTransform>().rect.height;

        postuManager = FindObjectOfType<PosturographyManager>();
        postuManager.ClearLoSValues();
        WeightLimitError = postuManager.WeightLimitError;

        Tutorial.Initialize(wbbManager, TutorialDuration, TutorialText);
    }

    private void Update()
    {
        switch (currentState)
        {
            case ExerciseStatus.Tutorial:
                break;

            case ExerciseStatus.Initializing:
                //Limpiar listas de timestamp y vectors
                postuManager.listVector.Clear();
                postuManager.listTime.Clear();

                initializationCountdown -= Time.deltaTime;
                Timer.GetComponent<TextMeshProUGUI>().text = initializationCountdown.ToString("0");
                SoundTimer.SetActive(true);

                UpdateCoP();

                if (initializationCountdown <= 0)
                {
                    SoundTimer.SetActive(false);
                    Notifications.transform.parent.gameObject.SetActive(false);
                    Timer.transform.parent.gameObject.SetActive(false);

                    Sound.SetActive(false);
                    Sound.SetActive(true);

                    StartDirection(0);
                }
                break;

            case ExerciseStatus.RunningDirection:
                if (!TrackCoP())
                {
                    break;
                }

                _directionTime += Time.deltaTime;
                exerciseCountdown -= Time.deltaTime;

                // Excursion toward the target, from the centre of the board
                Vector2 positionCm = wbbManager.getCoP();
                float excursionCm = Dot(positionCm, _direction);
                if (excursionCm > maxDistanceArray[currentDirection])
                {
                    maxDistanceArray[currentDirection] = excursionCm;
                }
                float excursionPixels = Dot(_posCoPPixels, _direction);
                if (excursionPixels > maxDistancePixelsArray[currentDirection])
                {
                    maxDistancePixelsArray[currentDirection] = excursionPixels;
                }

                // Reaction: the CoP starts toward the target from where it stood when it appeared
                if (!_reacted && Dot(positionCm - _startPositionCm, _direction) >= ReactionThreshold)
                {
                    _reacted = true;
                    reactionTimeArray[currentDirection] = _directionTime;
                }

                // ACUMULATE DISTANCE, as the RWS phases score it
                float step = Vector2.Distance(_oldPositionPixels, _posCoPPixels);
                if (Vector2.Distance(_posCoPPixels, _targetPositionPixels) < Vector2.Distance(_oldPositionPixels, _targetPositionPixels))
                {
                    distanceToTarget += step;
                }
                distanceTotal += step;
                _oldPositionPixels = _posCoPPixels;

                if (exerciseCountdown <= 0)
                {
                    if (!_reacted)
                    {
                        reactionTimeArray[currentDirection] = ExerciseDurationByDirection;
                    }
                    directionTimeArray[currentDirection] = distanceTotal > 0 ? distanceToTarget / distanceTotal : 0f;
                    Debug.Log("LoS " + (currentDirection * 45) + ": " + reactionTimeArray[currentDirection] + " s, "
                        + maxDistanceArray[currentDirection] + " cm, " + directionTimeArray[currentDirection]);

                    TargetPosition.SetActive(false);
                    ArrowsBackToCenter.SetActive(true);
                    exerciseCountdown = ExerciseDurationBackToCenter;
                    currentState = ExerciseStatus.BackToCenter;
                }
                break;

            case ExerciseStatus.BackToCenter:
                if (!TrackCoP())
                {
                    break;
                }

                exerciseCountdown -= Time.deltaTime;
                if (exerciseCountdown <= 0)
                {
                    ArrowsBackToCenter.SetActive(false);
                    if (currentDirection < 7)
                    {
                        StartDirection(currentDirection + 1);
                    }
                    else
                    {
                        currentState = ExerciseStatus.Finished;
                    }
                }
                break;

            case ExerciseStatus.Finished:
                Debug.Log("Finished Posturography LoS");

                // Store HighRes data
                postuManager.setListVector(listVectorAux, listVectorTimeStamp);

                LoSCoP.SetActive(false);
                ShowNotification(finishText);

                postuManager.SetLoSValues(reactionTimeArray, maxDistanceArray, maxDistancePixelsArray, directionTimeArray);

                currentState = ExerciseStatus.Closing;
                break;

            case ExerciseStatus.Closing:
                ScenesLoader.Load("S4controladorValoracion");
                break;

            case ExerciseStatus.Error:
                Exercise.SetActive(false);
                if (Input.anyKey)
                {
                    ScenesLoader.Load("S4controladorValoracion");
                }
                break;
        }
    }

    private void OnApplicationQuit()
    {
        wbbManager.Destroy();
    }

    #endregion

    /// <summary>
    /// StartExercise
    /// </summary>
    public void GameStart()
    {
        currentState = ExerciseStatus.Initializing;
        Debug.Log("Initializing Posturography LoS");
    }

    /// <summary>
    /// Shows the target of direction k, at 45·k degrees clockwise from forward.
    /// </summary>
    private void StartDirection(int k)
    {
        currentDirection = k;
        float angle = k * 45f * Mathf.Deg2Rad;
        _direction = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
        _targetPositionPixels = new Vector2(_direction.x * canvasWidth * 0.75f * 0.5f, _direction.y * canvasHeight * 0.75f * 0.5f);
        TargetPosition.GetComponent<RectTransform>().anchoredPosition = _targetPositionPixels;
        TargetPosition.SetActive(true);

        _startPositionCm = wbbManager.getCoP();
        _oldPositionPixels = _posCoPPixels;
        _reacted = false;
        _directionTime = 0f;
        distanceToTarget = 0f;
        distanceTotal = 0f;
        exerciseCountdown = ExerciseDurationByDirection;
        currentState = ExerciseStatus.RunningDirection;
    }

    /// <summary>
    /// Places the CoP dot on the canvas, mapped as the RWS exercise maps it. Below the weight limit
    /// the dot stays at the centre.
    /// </summary>
    private void UpdateCoP()
    {
        _posCoPPixels = Vector2.zero;
        if (wbbManager.getWbbWeight() > WeightLimitError)
        {
            _posCoPPixels = wbbManager.getCoPinRange(-(canvasWidth * 0.75f), canvasWidth * 0.75f, -(canvasHeight * 0.75f), canvasHeight * 0.75f);
        }
        LoSCoP.GetComponent<RectTransform>().anchoredPosition = _posCoPPixels;
    }

    /// <summary>
    /// On a board fault shows the error and returns false. Otherwise logs the sample, only when the
    /// CoP value changes, and moves the CoP dot.
    /// </summary>
    private bool TrackCoP()
    {
        if (!isWWBOk())
        {
            ShowNotification(errorText);
            currentState = ExerciseStatus.Error;
            return false;
        }
        if (vectorAux != wbbManager.getCoP())
        {
            listVectorTimeStamp.Add(wbbManager.getTime());
            listVectorAux.Add(wbbManager.getCoP());
            vectorAux = wbbManager.getCoP();
        }
        UpdateCoP();
        return true;
    }

    private static float Dot(Vector2 a, Vector2 b)
    {
        return a.x * b.x + a.y * b.y;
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
    /// Determines whether this instance is WWB ok.
    /// </summary>
    /// <returns><c>true</c> if this instance is WWB ok; otherwise, <c>false</c>.</returns>
    private bool isWWBOk()
    {
        return wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() > WeightLimitError;
    }
}
