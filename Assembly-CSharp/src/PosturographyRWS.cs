/*
 * Runs a rhythmic weight-shift exercise. A target dot sweeps between the horizontal stability
 * limits and then between the vertical ones, and the board's centre of pressure is drawn as a
 * second dot. Update drives a state machine that sits in Tutorial until GameStart switches it to a
 * countdown. Each running state records changed CoP readings with their board time stamps and sums
 * the CoP path length. At every speed change and at the end of each axis, the share of that path
 * which moved toward the target is stored in directionalControl. Finished passes the ratios and
 * raw samples to PosturographyManager, and a board fault or a low weight switches to Error.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PosturographyRWS : MonoBehaviour
{
    /// <summary>
    /// The normal order is Tutorial, Initializing, RunningSideToSide, BackToCenterHorizontal,
    /// RunningUpToDown, Finished, Closing. Each running state and the horizontal return can branch
    /// to Error.
    /// </summary>
    private enum ExerciseStatus
    {
        None,
        Tutorial,
        Initializing,
        RunningSideToSide,
        BackToCenterHorizontal,
        RunningUpToDown,
        BackToCenterVertical,
        Finished,
        Closing,
        Error
    }

    #region Variables managers

    [Header("Managers")]
    [SerializeField] private PosturographyTutorial Tutorial;
    private WBBManager wbbManager;
    [SerializeField] private PosturographyManager postuManager;
    /// <summary>
    /// Holds CoP samples paired index-for-index with listVectorTimeStamp, across both axes; they
    /// are handed to postuManager.setListVector in Finished.
    /// </summary>
    private List<Vector2> listVectorAux = new List<Vector2>();
    private List<double> listVectorTimeStamp = new List<double>();

    #endregion

    #region Inspector variables

    [Header("Exercises Options")]
    [SerializeField] private GameObject Timer;
    [SerializeField] private GameObject Notifications;
    [SerializeField] private GameObject RWSCoP;
    [SerializeField] private GameObject Sound;
    [SerializeField] private GameObject SoundTimer;
    [SerializeField] private GameObject TargetPosition;
    [SerializeField] private GameObject ArrowsBackToCenter;
    [SerializeField] private GameObject LeftPanel;
    [SerializeField] private GameObject RightPanel;
    [SerializeField] private GameObject TopPanel;
    [SerializeField] private GameObject BottomPanel;

    [SerializeField] private float TutorialDuration = 10f;
    [SerializeField] private float ExerciseInitializationDuration = 3f;
    /// <summary>
    /// Seconds spent at each speed level before moving to the next; with three levels each axis
    /// lasts about three times this.
    /// </summary>
    [SerializeField] private float ExerciseDurationByVelocity = 10f;
    /// <summary>
    /// Seconds for one full sweep of the target from one limit to the other at each speed level,
    /// indexed by CurrentSpeed, so smaller values mean faster movement.
    /// </summary>
    [SerializeField] private float[] TargetSpeeds = new float[] { 3.0f, 2.0f, 1.0f };
    [SerializeField] private float ExerciseDurationBackToCenter = 3f;

    [Header("Configuration")]
    [SerializeField] private GameObject Canvas;
    [SerializeField] private GameObject Exercise;

    /// <summary>
    /// Index into TargetSpeeds; the horizontal pass starts from the serialized value, and
    /// ResetTempValues sets it to 0 before the vertical pass.
    /// </summary>
    [SerializeField] private int CurrentSpeed;

    /// <summary>
    /// One ratio per axis and speed level, indexed by currentPhase, horizontal phases first;
    /// starting at speed 0 with three speeds fills indices 0-2 horizontally and 3-5 vertically.
    /// </summary>
    private float[] directionalControl = new float[6];

    /// <summary>
    /// CoP dot position from the previous frame; each frame's step is measured from here.
    /// </summary>
    private Vector2 _oldPositionPixels = Vector2.zero;
    private Vector2 _posCoPPixels = Vector2.zero;
    /// <summary>
    /// Last CoP added to the sample lists; a new sample is stored only when getCoP returns a
    /// different value, so a held reading is not duplicated.
    /// </summary>
    public Vector2 vectorAux;
    /// <summary>
    /// True until the first leg of an axis ends; that leg starts at the centre and so runs on half
    /// the sweep time.
    /// </summary>
    private bool _startingMovement = true;
    /// <summary>
    /// _oldTargetPositionPixels and _targetPositionPixels are the endpoints of the current leg, and
    /// _currentDotPositionPixels lies between them.
    /// </summary>
    private Vector3 _targetPositionPixels = Vector3.zero;
    private Vector3 _oldTargetPositionPixels = Vector3.zero;
    private Vector3 _currentDotPositionPixels = Vector3.zero;

    private ExerciseStatus currentState;
    private float initializationCountdown;
    private float exerciseCountdownBackToCenter;

    private float canvasWidth;
    private float canvasHeight;

    /// <summary>
    /// distanceToTarget collects only the CoP steps judged to move toward the target, and
    /// distanceTotal collects every step; their ratio is stored when a phase ends.
    /// </summary>
    private float distanceToTarget;
    private float distanceTotal;

    private int currentPhase;

    #endregion

    #region Margins variables

    /// <summary>
    /// Each limit is half of the manager's stability limit, or 0.75 × 0.5 of the canvas size; a
    /// 1920-wide canvas gives 720 px.
    /// </summary>
    private float maxHoriztonalLeftValueLoS;
    private float maxVerticalTopValueLoS;

    private float maxHoriztonalRightValueLoS;
    private float maxVerticalBottomValueLoS;

    /// <summary>
    /// Lerp fraction along the current leg, advanced by deltaTime / _targetTime; reaching 1 ends
    /// the leg.
    /// </summary>
    private float _timeDisplacement = 0.0f;
    private float _targetTime = 0.0f;
    /// <summary>
    /// Seconds spent at the current speed level.
    /// </summary>
    private float _exerciseTime = 0.0f;

    private double _oldDistance = 0;
    private double _newDistance = 0;
    private double _dotDistance = 0;

    private double _oldTargetDistance = 0;
    private double _newTargetDistance = 0;

    #endregion

    private string TutorialText = "Intente seguir el punto rojo.";
    private float WeightLimitError;

    #region multilanguage

    private string errorText;
    private string finishText;

    #endregion

    #region UnityMethods

    /// <summary>
    /// Sets the starting state and loads both countdowns from the serialized durations.
    /// </summary>
    private void Awake()
    {
        currentState = ExerciseStatus.Tutorial;
        initializationCountdown = ExerciseInitializationDuration;
        exerciseCountdownBackToCenter = ExerciseDurationBackToCenter;


    }

    /// <summary>
    /// The board manager is found by object name and reset whenever its state is not 0.
    /// </summary>
    private void Start()
    {
        wbbManager = GameObject.Find("WiiBalanceBoardManager").GetComponent<WBBManager>();
        //Para asegurarse de que esta inicializada
        if( wbbManager.getWiiState() != 0 ){
            wbbManager.ResetWii();
        }


        // Index 0 is the tutorial text, 1 the error text and 2 the finish text.
        string[] Texts = MultilanguageManager.multilanguageManager.setTextsPosturographyLoS("PosturographyRWS");
        TutorialText = Texts[0];
        errorText = Texts[1];
        finishText = Texts[2];


        // Get Canvas Dimensions
        canvasWidth = Canvas.GetComponent<RectTransform>().rect.width;
        canvasHeight = Canvas.GetComponent<RectTransform>().rect.height;

        // Get parameters setting by Manager
        postuManager = FindObjectOfType<PosturographyManager>();
        postuManager.ClearRWSSValues();
        WeightLimitError = postuManager.WeightLimitError;

        // With the manager's limit the target moves between half-limits; the canvas fallback for a
        // 1080-high canvas gives 1080 × 0.75 × 0.5 = 405 px.
        if (postuManager == null) { maxHoriztonalLeftValueLoS = canvasWidth * 0.75f * 0.5f; }
        else { maxHoriztonalLeftValueLoS = postuManager.GetLoSHorizontalLeft() * 0.5f; }

        if (postuManager == null) { maxHoriztonalRightValueLoS = canvasWidth * 0.75f * 0.5f; }
        else { maxHoriztonalRightValueLoS = postuManager.GetLoSHorizontalRight() * 0.5f; }

        if (postuManager == null) { maxVerticalBottomValueLoS = canvasHeight * 0.75f * 0.5f; }
        else { maxVerticalBottomValueLoS = postuManager.GetLoSVerticalBottom() * 0.5f; }

        if (postuManager == null) { maxVerticalTopValueLoS = canvasHeight * 0.75f * 0.5f; }
        else { maxVerticalTopValueLoS = postuManager.GetLoSVerticalTop() * 0.5f; }

        // The tutorial gets the board manager, its duration and the localized text.
        Tutorial.Initialize(wbbManager, TutorialDuration, TutorialText);
    }

    /// <summary>
    /// Each frame runs only the branch for the current state, and state changes take effect on the
    /// next frame.
    /// </summary>
    private void Update()
    {
        switch (currentState)
        {
            case ExerciseStatus.Tutorial:
                break;

            case ExerciseStatus.Initializing:

                //Limpiar listas de timestamp y vectors
                postuManager.listVector.Clear();
                // Both manager lists are cleared on every countdown frame, so nothing recorded
                // before the exercise begins reaches the manager.
                postuManager.listTime.Clear();

                //Countdown and show exercise initialization duration
                initializationCountdown -= Time.deltaTime;
                // The "0" format rounds the countdown, so 2.4 s shows as "2".
                Timer.GetComponent<TextMeshProUGUI>().text = initializationCountdown.ToString("0");

                SoundTimer.SetActive(true);

                // CoP dot
                _posCoPPixels.x = 0;
                // The dot is reset to the centre each frame and moved only while the weight is
                // above the threshold.
                _posCoPPixels.y = 0;

                //Validación plataforma
                if (wbbManager.getWbbWeight() > WeightLimitError)
                {

                    // The vertical range is 0 to 0, which keeps the dot on the horizontal line
                    // within ±0.75 of the canvas width.
                    _posCoPPixels = wbbManager.getCoPinRange(-(canvasWidth * 0.75f), canvasWidth * 0.75f, 0f, 0f);
                }

                RWSCoP.GetComponent<RectTransform>().anchoredPosition = new Vector2(_posCoPPixels.x, _posCoPPixels.y);

                //StartCountdown
                if (initializationCountdown <= 0)
                {
                    //Changing values for initialization status
                    SoundTimer.SetActive(false);

                    //Hide notification panel
                    Notifications.transform.parent.gameObject.SetActive(false);

                    // Deactivate countdown timer
                    Timer.transform.parent.gameObject.SetActive(false);

                    //Changed State to Running Side to Side
                    currentState = ExerciseStatus.RunningSideToSide;

                    //Play Sound
                    Sound.SetActive(false);
                    // Disabling first makes the re-enable restart the sound object even when it is
                    // already active.
                    Sound.SetActive(true);

                    //Setting the target speed
                    _targetTime = TargetSpeeds[CurrentSpeed] / 2.0f;

                    // Panels of RightLeft
                    LeftPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-maxHoriztonalLeftValueLoS, 0);
                    // The panels mark the half-limits, with the left one at negative x; the first
                    // target is the right limit.
                    RightPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(maxHoriztonalRightValueLoS, 0);

                    LeftPanel.SetActive(true);
                    RightPanel.SetActive(true);

                    // Target dot position
                    _targetPositionPixels = new Vector3(maxHoriztonalRightValueLoS, 0, 0);
                }
                break;

            case ExerciseStatus.RunningSideToSide:
                // The Closing check cannot fail inside this case, so a board fault always moves
                // the state to Error and ends this frame.
                if (!isWWBOk() && currentState != ExerciseStatus.Closing)
                {
                    ShowNotification(errorText);
                    currentState = ExerciseStatus.Error;
                    break;
                }

                // Samples are taken before the drawing code, so a frame that passes the board
                // check records its reading first.
                if (vectorAux != wbbManager.getCoP())
                {

                    listVectorTimeStamp.Add(wbbManager.getTime());
                    listVectorAux.Add(wbbManager.getCoP());

                    vectorAux = wbbManager.getCoP();


                }

                // CoP dot
                _posCoPPixels = Vector2.zero;

                // Passing isWWBOk already means the weight is above the threshold, so this check
                // always holds in this state.
                if (wbbManager.getWbbWeight() > WeightLimitError)
                {
                    _posCoPPixels = wbbManager.getCoPinRange(-(canvasWidth * 0.75f), canvasWidth * 0.75f, 0f, 0f);
                }

                RWSCoP.GetComponent<RectTransform>().anchoredPosition = new Vector2(_posCoPPixels.x, _posCoPPixels.y);


                //Change the value of the speed depends on the target speed
                _timeDisplacement += Time.deltaTime / _targetTime;

                // Current dot position
                _currentDotPositionPixels = Vector3.Lerp(_oldTargetPositionPixels,
                                                        _targetPositionPixels,
                                                        _timeDisplacement);
                // Vector3.Lerp clamps the fraction to 1, so on the frame it passes 1 the dot sits
                // exactly on the limit before the leg flips below.
                TargetPosition.GetComponent<RectTransform>().anchoredPosition = _currentDotPositionPixels;

                // Get distance
                _oldDistance = Vector2.Distance(_oldPositionPixels, _currentDotPositionPixels);
                // _oldDistance and _newDistance compare the previous and current CoP against the
                // moving dot; the target distances compare them against the leg's endpoint.
                _newDistance = Vector2.Distance(_posCoPPixels, _currentDotPositionPixels);

                _oldTargetDistance = Vector2.Distance(_oldPositionPixels, _targetPositionPixels);
                _newTargetDistance = Vector2.Distance(_posCoPPixels, _targetPositionPixels);

                // ACUMULATE DISTANCE
                if (_oldDistance >= _newDistance && _oldTargetDistance > _newTargetDistance)
                {
                    // A step counts as toward the target only if the CoP got no farther from the
                    // dot and strictly closer to the endpoint. With the CoP moving from x=100 to
                    // 120, the dot at 150 and the endpoint at 300, both sums grow by 20 px.
                    float distanceValue = Vector2.Distance(_oldPositionPixels, _posCoPPixels);
                    distanceToTarget += distanceValue;
                    distanceTotal += distanceValue;
                }
                else
                {
                    // Any other step, including one of zero length, adds only to the total.
                    distanceTotal += Vector2.Distance(_oldPositionPixels, _posCoPPixels);
                }

                // Change the direction movement
                if (_timeDisplacement >= 1.0f)
                {
                    // After the half-length first leg the full sweep time applies; with 3.0 s,
                    // centre to right takes 1.5 s and each later sweep takes 3 s.
                    if (_startingMovement)
                    {
                        _targetTime = TargetSpeeds[CurrentSpeed];
                        _startingMovement = false;
                    }

                    _oldTargetPositionPixels = _targetPositionPixels;
                    // The target x is only ever set to one of the two limits, so the exact
                    // comparison picks the opposite side.
                    if (_targetPositionPixels.x == -maxHoriztonalLeftValueLoS) { _targetPositionPixels.x = maxHoriztonalRightValueLoS; }
                    else { _targetPositionPixels.x = -maxHoriztonalLeftValueLoS; }

                    // Any fraction past 1 is discarded, so the next leg starts exactly at the
                    // limit just reached.
                    _timeDisplacement = 0.0f;
                }

                _exerciseTime += Time.deltaTime;

                // Check if the time to change speed
                if (_exerciseTime >= ExerciseDurationByVelocity && CurrentSpeed < TargetSpeeds.Length - 1)
                {
                    // The speed rises in the middle of the current leg, because _timeDisplacement
                    // keeps its value and only the rate changes.
                    _exerciseTime = 0.0f;

                    CurrentSpeed++;
                    _targetTime = TargetSpeeds[CurrentSpeed];

                    // The phase ends with a ratio such as 450 px toward the target out of 600 px
                    // in total, giving 0.75.
                    directionalControl[currentPhase] = distanceToTarget / distanceTotal;
                    Debug.Log(currentPhase);
                    Debug.Log(directionalControl[currentPhase]);
                    currentPhase++;
                    distanceToTarget = 0.0f;
                    distanceTotal = 0.0f;
                }

                // Saved after the distance sums so that the next frame measures its step from
                // here.
                _oldPositionPixels = _posCoPPixels;

                // On the frame the previous block moves to the last speed it resets _exerciseTime,
                // so this block waits a full period at that speed before ending the axis.
                if (_exerciseTime >= ExerciseDurationByVelocity && CurrentSpeed == TargetSpeeds.Length - 1)
                {
                    //Visual config
                    LeftPanel.SetActive(false);
                    RightPanel.SetActive(false);
                    TargetPosition.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

                    //changed state
                    currentState = ExerciseStatus.BackToCenterHorizontal;

                    directionalControl[currentPhase] = distanceToTarget / distanceTotal;
                    Debug.Log(currentPhase);
                    Debug.Log(directionalControl[currentPhase]);
                    currentPhase++;
                    distanceToTarget = 0.0f;
                    distanceTotal = 0.0f;
                }
                break;

            // The CoP is still sampled during this pause, but no distances are summed and no
            // target moves.
            case ExerciseStatus.BackToCenterHorizontal:
                if (!isWWBOk() && currentState != ExerciseStatus.Closing)
                {
                    ShowNotification(errorText);
                    currentState = ExerciseStatus.Error;
                    break;
                }

                if (vectorAux != wbbManager.getCoP())
                {

                    listVectorTimeStamp.Add(wbbManager.getTime());
                    listVectorAux.Add(wbbManager.getCoP());

                    vectorAux = wbbManager.getCoP();
                }
                // Display the CoP
                if (wbbManager.getWbbWeight() > WeightLimitError)
                {
                    // Here the CoP is drawn on the vertical axis with x fixed at 0. _posCoPPixels
                    // is not reset first, so it keeps its last value whenever this branch is
                    // skipped.
                    _posCoPPixels = wbbManager.getCoPinRange(0, 0, -(canvasHeight * 0.75f), canvasHeight * 0.75f);
                }
                RWSCoP.GetComponent<RectTransform>().anchoredPosition = new Vector2(_posCoPPixels.x, _posCoPPixels.y);

                _currentDotPositionPixels = Vector3.zero;

                //Countdown and show exercise finalization duration
                exerciseCountdownBackToCenter -= Time.deltaTime;

                // When the pause ends, the countdown is restored to its full duration and the
                // vertical pass is set up.
                if (exerciseCountdownBackToCenter <= 0)
                {
                    #region change to Vertical State

                    //Back back the timerBackToCenter to original state
                    exerciseCountdownBackToCenter = ExerciseDurationBackToCenter;

                    //Changing to state to running up to down position
                    currentState = ExerciseStatus.RunningUpToDown;

                    // CoP dot
                    _posCoPPixels.x = 0;
                    _posCoPPixels.y = 0;

                    // This must run before the speed and target are set below, because it zeroes
                    // them and sets CurrentSpeed to 0; currentPhase keeps counting, so vertical
                    // ratios follow the horizontal ones.
                    ResetTempValues();

                    //Setting the target speed
                    _targetTime = TargetSpeeds[CurrentSpeed] / 2.0f;

                    // Panels of UpDown
                    BottomPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -maxVerticalBottomValueLoS);
                    // Unlike the horizontal pass, the first leg goes from the centre down to the
                    // bottom limit.
                    TopPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, maxVerticalTopValueLoS);

                    TopPanel.SetActive(true);
                    BottomPanel.SetActive(true);

                    // Target dot position
                    _targetPositionPixels = new Vector3(0, -maxVerticalBottomValueLoS, 0);
                    #endregion
                }
                break;

            // Mirrors RunningSideToSide on the y axis: the same sampling, distance rules, speed
            // steps and ratio storage, with the CoP limited to ±0.75 of the canvas height.
            case ExerciseStatus.RunningUpToDown:

                if (!isWWBOk() && currentState != ExerciseStatus.Closing)
                {
                    ShowNotification(errorText);
                    currentState = ExerciseStatus.Error;
                    break;
                }

                if (vectorAux != wbbManager.getCoP())
                {

                    listVectorTimeStamp.Add(wbbManager.getTime());
                    listVectorAux.Add(wbbManager.getCoP());

                    vectorAux = wbbManager.getCoP();
                }
                // CoP dot
                _posCoPPixels = Vector2.zero;

                if (wbbManager.getWbbWeight() > WeightLimitError)
                {
                    _posCoPPixels = wbbManager.getCoPinRange(0, 0, -(canvasHeight * 0.75f), canvasHeight * 0.75f);
                }
                RWSCoP.GetComponent<RectTransform>().anchoredPosition = new Vector2(_posCoPPixels.x, _posCoPPixels.y);

                //Change the value of the speed depends on the target speed
                _timeDisplacement += Time.deltaTime / _targetTime;

                // Current dot position
                _currentDotPositionPixels = Vector3.Lerp(_oldTargetPositionPixels,
                                                            _targetPositionPixels,
                                                            _timeDisplacement);
                TargetPosition.GetComponent<RectTransform>().anchoredPosition = _currentDotPositionPixels;

                // Get distance
                _oldDistance = Vector2.Distance(_oldPositionPixels, _currentDotPositionPixels);
                _newDistance = Vector2.Distance(_posCoPPixels, _currentDotPositionPixels);

                _oldTargetDistance = Vector2.Distance(_oldPositionPixels, _targetPositionPixels);
                _newTargetDistance = Vector2.Distance(_posCoPPixels, _targetPositionPixels);

                // ACUMULATE DISTANCE
                if (_oldDistance >= _newDistance && _oldTargetDistance > _newTargetDistance)
                {
                    float distanceValue = Vector2.Distance(_oldPositionPixels, _posCoPPixels);
                    distanceToTarget += distanceValue;
                    distanceTotal += distanceValue;
                }
                else
                {
                    distanceTotal += Vector2.Distance(_oldPositionPixels, _posCoPPixels);
                }

                // Change the direction movement
                if (_timeDisplacement >= 1.0f)
                {
                    if (_startingMovement)
                    {
                        _targetTime = TargetSpeeds[CurrentSpeed];
                        _startingMovement = false;
                    }

                    _oldTargetPositionPixels = _targetPositionPixels;
                    // The y value alternates between the bottom and top half-limits in the same
                    // way the x value did.
                    if (_targetPositionPixels.y == -maxVerticalBottomValueLoS) { _targetPositionPixels.y = maxVerticalTopValueLoS; }
                    else { _targetPositionPixels.y = -maxVerticalBottomValueLoS; }

                    _timeDisplacement = 0.0f;
                }

                _exerciseTime += Time.deltaTime;

                // Check if the time to change speed
                if (_exerciseTime >= ExerciseDurationByVelocity && CurrentSpeed < TargetSpeeds.Length - 1)
                {
                    _exerciseTime = 0.0f;

                    CurrentSpeed++;
                    _targetTime = TargetSpeeds[CurrentSpeed];

                    directionalControl[currentPhase] = distanceToTarget / distanceTotal;
                    Debug.Log(currentPhase);
                    Debug.Log(directionalControl[currentPhase]);
                    currentPhase++;
                    distanceToTarget = 0.0f;
                    distanceTotal = 0.0f;
                }

                _oldPositionPixels = _posCoPPixels;

                // Ending the vertical axis goes straight to Finished, so no pause follows it.
                if (_exerciseTime >= ExerciseDurationByVelocity && CurrentSpeed == TargetSpeeds.Length - 1)
                {
                    //Visual Config
                    BottomPanel.SetActive(false);
                    TopPanel.SetActive(false);
                    TargetPosition.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);

                    //Changed state
                    currentState = ExerciseStatus.Finished;

                    directionalControl[currentPhase] = distanceToTarget / distanceTotal;
                    Debug.Log(currentPhase);
                    Debug.Log(directionalControl[currentPhase]);
                    currentPhase++;
                    distanceToTarget = 0.0f;
                    distanceTotal = 0.0f;

                }

                break;

            case ExerciseStatus.BackToCenterVertical:
                break;

            // Runs for one frame: it hands over the raw samples and the ratios, hides the CoP dot
            // and moves to Closing.
            case ExerciseStatus.Finished:

                Debug.Log("Finished Posturography RWS");

                // Store HighRes data
                postuManager.setListVector(listVectorAux, listVectorTimeStamp);

                //Deactiate CoP ball
                RWSCoP.SetActive(false);

                // Store data in manager
                if (postuManager != null)
                {
                    postuManager.SetRWSValues(directionalControl);
                }

                currentState = ExerciseStatus.Closing;
                break;

            case ExerciseStatus.Closing:
                ScenesLoader.Load("S4controladorValoracion");

                break;
            // The exercise view is hidden and the scene changes on any key press; nothing from the
            // aborted run is passed to the manager.
            case ExerciseStatus.Error:
                Exercise.SetActive(false);
                if (Input.anyKey)
                {
                    ScenesLoader.Load("S4controladorValoracion");
                }

                break;
        }
    }

    /// <summary>
    /// Lets the board manager release the board when the application quits.
    /// </summary>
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
        // Update does nothing in the Tutorial state, so the exercise waits until this is called.
        currentState = ExerciseStatus.Initializing;
        Debug.Log("Initializing Posturography LoS");
    }

    /// <summary>
    /// Shows the notifications.
    /// </summary>
    /// <param name="text">Text.</param>
    private void ShowNotification(string text)
    {
        // The text is set on the notification object and its parent panel is shown; the
        // countdown's end hides that same parent.
        Notifications.GetComponent<TMP_Text>().text = text;
        Notifications.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Determines whether this instance is WWB ok.
    /// </summary>
    /// <returns><c>true</c> if this instance is WWB ok; otherwise, <c>false</c>.</returns>
    private bool isWWBOk()
    {
        // Returns true only when the board is online and the weight is strictly above the
        // threshold; a weight exactly equal to it reaches the final false.
        if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() > WeightLimitError)
        {
            return true;
        }else if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() < WeightLimitError)
        {
            return false;
        }else if (!wbbManager.IsWbbOnline())
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Prints the stabilty limits.
    /// </summary>
    private void PrintStabiltyLimits()
    {
    }

    /// <summary>
    /// Clears the motion state of one axis. The distance sums, currentPhase, directionalControl and
    /// the sample lists are left as they are, so results build up across both axes.
    /// </summary>
    private void ResetTempValues()
    {
        CurrentSpeed = 0;
        _posCoPPixels = Vector2.zero;

        _oldPositionPixels = Vector2.zero;
        _posCoPPixels = Vector2.zero;

        _startingMovement = true;
        _timeDisplacement = 0.0f;
        _targetTime = 0.0f;

        _targetPositionPixels = Vector3.zero;
        _oldTargetPositionPixels = Vector3.zero;
        _currentDotPositionPixels = Vector3.zero;

        _exerciseTime = 0.0f;
        _oldDistance = 0;
        _newDistance = 0;
        _dotDistance = 0;
    }
}
