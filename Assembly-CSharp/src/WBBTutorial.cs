/*
 * Runs a state machine that has the user restart the balance board before a timed start. Nothing
 * happens until Initialize sets running. After that, each Update checks the board through
 * WBBManager and moves between states, showing a Spanish or English message chosen in Start. An
 * online board starts a countdown and then a restart. Once the board is back, the user must stand
 * on it with a weight of at least 20. Staying on it for the given duration invokes FinishEvent and
 * deactivates the object. Losing the board or the weight at a later step sends the machine back to
 * the start.
 */
using UnityEngine.Events;
using UnityEngine;

public class WBBTutorial : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// 0 selects the Spanish texts and 1 the English ones; with any other value the switches below
    /// show nothing.
    /// </summary>
    public int language = 0;

    public GameObject Notifications;

    // CALLBACKS
    [Header("Callback")]
    public UnityEvent FinishEvent;

    /// <summary>
    /// Only the switch in Update drives these states. Wait4Userdown is handled as a no-op, and no
    /// transition leads into it.
    /// </summary>
    private enum wbbtutorialStates
    {

        // "InitializingHardware" Estado que indica que está inicializando el Hardware de la Wii Balance Board.
        InitializingHardware = 0,
        // "Warning4Reset" Estado en el que, si no se sube nadie durante un tiempo, se inicia el
        // reinicio de la Wii Balance Board.
        Warning4Reset,
        // "Wait4Userdown" Estado donde espera que el usuario se baje de la Wii Balance Board.
        Wait4Userdown,
        // "Restarting" Donde espera a que se inicie la Wii Balance Board.
        Restarting,
        // "Wait4StandUp" Espera a que el usuario se suba a la Wii Balance Board.
        Wait4StandUp,
        // "Starting" estado donde permanece un tiempo hasta que finaliza el tutorial de la Wii Balance Board
        Starting
    }
    [SerializeField]
    private wbbtutorialStates state = wbbtutorialStates.InitializingHardware;
    private WBBManager wbbManager;
    private float duration;
    private bool eyesClosed;
    /// <summary>
    /// Seconds the board must stay online in Warning4Reset before ResetWii is called.
    /// </summary>
    private float timeToDown = 5.0f;
    private bool running = false;
    private string notification_tutorialText = string.Empty;
    private string notification_wbboff = "Wii Balance Board desconectada";
    private string notification_wbbdown = "No se suba a la Wii Balance Board";
    private string notification_wbbrestarting = "Iniciando Wii Balance Board";
    private string notification_wbbup = "Colóquese sobre la Wii Balance Board para continuar";
    private string notification_wbbstarting = "Iniciando...";

    private string notification_wbboff_english = "Wii Balance Board disconnected";
    private string notification_wbbdown_english = "Don't get on the Wii Balance Board";
    private string notification_wbbrestarting_english = "Starting Wii Balance Board";
    private string notification_wbbup_english = "Stand on the Wii Balance Board to continue";
    private string notification_wbbstarting_english = "Starting...";
    #endregion

    #region Private Fields
    /// <summary>
    /// Working countdown copies. They are reloaded from duration and timeToDown on every frame
    /// spent in InitializingHardware, so returning there restarts both timers.
    /// </summary>
    private float _duration;
    private float _timeToDown;
    #endregion

    #region Safe Methods
    private void Start()
    {
        // Maps currentLen 0 to language 1 (English texts) and any other value to 0 (Spanish).
        if (MultilanguageManager.multilanguageManager.currentLen == 0)
        {
            language = 1;
        }
        else
        {
            language = 0;
        }
    }

    private void Update()
    {
        if (!running)
        {
            return;
        }
        // Máquina de estados
        switch (state)
        {
            case wbbtutorialStates.InitializingHardware:
                _timeToDown = timeToDown;
                _duration = duration;
                // Any online board moves on, loaded or not; the message asks the user to keep off
                // it during the reset countdown.
                if (wbbManager.IsWbbOnline())
                {
                    state = wbbtutorialStates.Warning4Reset;
                    switch (language)
                    {
                        case 0:
                            ShowNotification(notification_wbbdown);
                            break;
                        case 1:
                            ShowNotification(notification_wbbdown_english);
                            break;
                    }
                }
                else
                {
                    switch (language)
                    {
                        case 0:
                            ShowNotification(notification_wbboff);
                            break;
                        case 1:
                            ShowNotification(notification_wbboff_english);
                            break;
                    }
                }
                break;
            case wbbtutorialStates.Warning4Reset:
                if (wbbManager.IsWbbOnline())
                {
                    // With the default 5 s at 60 fps, about 300 frames pass before the restart.
                    // Going offline first sends the machine back, which reloads the timer.
                    _timeToDown -= Time.deltaTime;
                    if (_timeToDown <= 0)
                    {
                        // Reconectando la Wii Balance Board.
                        wbbManager.ResetWii();
                        // ResetWii runs synchronously: it kills the board process, waits until the
                        // board reports offline and relaunches it, so this frame stalls until
                        // then.
                        state = wbbtutorialStates.Restarting;
                    }
                }
                else
                {
                    state = wbbtutorialStates.InitializingHardware;
                }

                break;
            case wbbtutorialStates.Restarting:
                // Waits with the previous message still visible until the relaunched board reports
                // online.
                if (wbbManager.IsWbbOnline() && wbbManager.IsWbbOnline())
                {
                    state = wbbtutorialStates.Wait4StandUp;
                }
                break;
            case wbbtutorialStates.Wait4StandUp:
                // A weight of exactly 20 counts as standing here, and Starting drops back only
                // below 20, so the two checks agree at the boundary.
                if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() >= 20f)
                {
                    state = wbbtutorialStates.Starting;
                    switch (language)
                    {
                        case 0:
                            ShowNotification(notification_wbbstarting);
                            break;
                        case 1:
                            ShowNotification(notification_wbbstarting_english);
                            break;
                    }
                }
                else if (wbbManager.IsWbbOnline())
                {
                    switch (language)
                    {
                        case 0:
                            ShowNotification(notification_wbbup);
                            break;
                        case 1:
                            ShowNotification(notification_wbbup_english);
                            break;
                    }
                }
                else
                {
                    state = wbbtutorialStates.InitializingHardware;
                }
                break;
            case wbbtutorialStates.Starting:
                // Stepping off or losing the board returns to InitializingHardware. That reloads
                // _duration and, if the board is still online, runs the reset countdown and the
                // restart again.
                if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() < 20f)
                {
                    state = wbbtutorialStates.InitializingHardware;
                }
                else if (!wbbManager.IsWbbOnline())
                {
                    state = wbbtutorialStates.InitializingHardware;
                }
                else
                {
                    _duration -= Time.deltaTime;
                    // Deactivating the object stops Update, so the event fires on this frame and
                    // not again while the object is inactive.
                    if (_duration <= 0)
                    {
                        // Ejecutar todos los métodos del evento FinishEvent.
                        FinishEvent.Invoke();

                        // Cerrando la escena actual.
                        gameObject.SetActive(false);
                    }
                }
                break;
            case wbbtutorialStates.Wait4Userdown:
                break;
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Must be called before anything runs, since Update returns early until running is true; it
    /// also resets both working timers.
    /// </summary>
    public void Initialize(WBBManager tutorialWBBManager, float tutorialDuration, string tutorialText)
    {
        wbbManager = tutorialWBBManager;
        duration = tutorialDuration;
        _duration = duration;
        _timeToDown = timeToDown;
        notification_tutorialText = tutorialText;
        running = true;
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Requires Notifications to carry a TMP_Text component; the message stays visible until
    /// another replaces it.
    /// </summary>
    private void ShowNotification(string text)
    {
        Notifications.GetComponent<TMPro.TMP_Text>().text = text;
        Notifications.SetActive(true);
    }
    #endregion
}
