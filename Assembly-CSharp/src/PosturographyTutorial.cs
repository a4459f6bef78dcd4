/*
 * Shows a timed tutorial that counts down only while the balance board is online and loaded above
 * a weight limit, then invokes FinishEvent and hides itself. Start loads localized messages and
 * reads the limit from the PosturographyManager object. Initialize supplies the board manager,
 * duration and text, and must run before the first Update. Each frame isWWBOk picks the message,
 * and a pending reset pauses the countdown.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class PosturographyTutorial : MonoBehaviour
{
    #region Fields
    public GameObject Notifications;
    public TMP_Text ButtonReset;

    // CALLBACKS
    [Header("Callback")]
    public UnityEvent FinishEvent;
    #endregion
    #region Private Fields
    private WBBManager wbbManager;
    private float duration;
    private bool eyesClosed;
    private float WeightLimitError;
    public bool reset;
    #endregion

    private void Start()
    {
        // The array is read by position: 0 board off, 1 step on, 2 reconnecting, 3 reset button
        // label.
        string[] notifications = MultilanguageManager.multilanguageManager.setTextsPosturographyLoS("PosturographyTutorial");
        notification_wbboff = notifications[0];
        notification_wbbup = notifications[1];
        notification_reset = notifications[2];
        ButtonReset.text = notifications[3];
        WeightLimitError = GameObject.Find("PosturographyManager").GetComponent<PosturographyManager>().WeightLimitError;
    }

    private void Update()
    {
        if (!isWWBOk())
        {
            return;
        }

        if (duration == 0f)
        {
            return;
        }

        duration -= Time.deltaTime;
        if (duration <= 0f)
        {
            // Ejecutar todos los métodos del evento FinishEvent.
            FinishEvent.Invoke();

            // Cerrando la escena actual.
            gameObject.SetActive(false);
        }
    }

    public void Initialize(WBBManager tutorialWBBManager, float tutorialDuration, string tutorialText)
    {
        wbbManager = tutorialWBBManager;
        duration = tutorialDuration;

        isWWBOk();
        notification_tutorialText = tutorialText;
    }

    /// <summary>
    /// The checks run in order: pending reset, online above the limit, online below it, offline. An
    /// online board weighing exactly the limit matches none of them, so it hides the notification
    /// and returns true.
    /// </summary>
    private bool isWWBOk()
    {
        if(reset)
        {
            ShowNotification(notification_reset);
            return false;
        }else if (wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() > WeightLimitError)
        {
            ShowNotification(notification_tutorialText);
            return true;
        }else if(wbbManager.IsWbbOnline() && wbbManager.getWbbWeight() < WeightLimitError)
        {
            ShowNotification(notification_wbbup);
            return false;
        }else if(!wbbManager.IsWbbOnline())
        {
            ShowNotification(notification_wbboff);
            return false;
        }
        Notifications.SetActive(false);
        return true;
    }

    private void ResetThread()
    {
        // Reconectando la Wii Balance Board.
        wbbManager.ResetWii();
        reset = false;
    }

    /// <summary>
    /// ResetThread runs five seconds later on the main thread through Invoke, and ResetWii waits
    /// there until the board reports offline.
    /// </summary>
    public void ResetWiiBB()
    {
        reset = true;
        Invoke("ResetThread", 5);
        
    }

    private void ShowNotification(string text)
    {
        Notifications.GetComponent<TMP_Text>().text = text;
        Notifications.SetActive(true);
    }

    /// <summary>
    /// Spanish defaults; Start replaces the first three.
    /// </summary>
    private string notification_tutorialText = string.Empty;
    private string notification_wbboff = "Wii Balance Board desconectada";
    private string notification_wbbup = "Colóquese sobre la Wii Balance Board para continuar";
    private string notification_reset = "Reconectando, bájese de la plataforma";
    private string notification_reset_button= "Reiniciar plataforma";
}
