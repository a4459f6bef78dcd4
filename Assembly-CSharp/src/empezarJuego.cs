/*
 * Test-selection screen for the active patient, with Romberg, LoS and RWS toggles kept consistent
 * so that RWS is never left on without LoS. On start, the chosen tests become a list of scene
 * names, a new numbered session is written to the database, and the list and session number are
 * stored in staticDataScript. The assessment controller scene then loads after a short delay.
 * Popups show a validation error, the raw-data folder when X/Y saving is switched on, and help
 * texts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using TMPro;

public class empezarJuego : MonoBehaviour
{
    /// <summary>
    /// Read once in Start; setUserSession needs it both to look up the last session and to supply
    /// the patient id for the new one.
    /// </summary>
    private Patient patientActive;
    private string scene;

    public Toggle los;
    public Toggle ronberg;
    public Toggle rws;
    public Toggle selectAll;
    public Toggle selectXY;
    public Button startTest;

    //valoraciones a realizar
    public List<string> gameStageList;

    //POPUP de error
    public GameObject dialog;
    public Text textDialog;

    //POPUP de datos salvados
    public GameObject dialogRawData;
    public TMP_Text textRawData;

    //sesion
    public int newUserSession;

    //textos en pantalla
    public TMP_Text[] texts;

   

    // Use this for initialization
    void Start()
    {
        // All three assessments start selected, which satisfies the rule that RWS needs LoS.
        los.isOn = true;
        ronberg.isOn = true;
        rws.isOn = true;
        patientActive = staticDataScript.getPatientActive();
        dialog.SetActive(false);

        MultilanguageManager.multilanguageManager.setTexts(texts);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Turning LoS off also turns RWS off, because RWS cannot run without LoS.
    /// </summary>
    public void toggleLos()
    {
        if (!los.isOn)
        {
            rws.isOn = false;
        }
    }

    /// <summary>
    /// Turning RWS on forces LoS on, for the same reason.
    /// </summary>
    public void toggleRWS()
    {
        if (rws.isOn)
        {
            los.isOn = true;
            rws.isOn = true;
        }
    }

    public void buttonSelectAll()
    {
        if (selectAll.isOn)
        {
            ronberg.isOn = true;
            los.isOn = true;
            rws.isOn = true;
        }
        //deseleccionar todos
        else
        {
            ronberg.isOn = false;
            los.isOn = false;
            rws.isOn = false;
        }
    }

    /// <summary>
    /// The flag is shared through staticDataScript; switching it on also opens the popup that shows
    /// where raw files go.
    /// </summary>
    public void buttonXandY()
    {
        if (selectXY.isOn)
        {
            staticDataScript.saveXandY = true;
            setTextXY();
        }
        else
        {
            staticDataScript.saveXandY = false;
        }
    }

    public void buttonAcceptDialog()
    {
        dialog.SetActive(false);
    }

    /// <summary>
    /// If RWS is on without LoS, an error is shown in the language chosen by MainLanguage and no
    /// test is added. Otherwise the selected tests are appended in the fixed order Romberg, LoS,
    /// RWS.
    /// </summary>
    public void buttonComenzarTest()
    {
        int language = staticDataScript.MainLanguage;

        if (rws.isOn && !los.isOn)
        {
            dialog.SetActive(true);
            switch (language)
            {
                case 0:
                    textDialog.text = "La valoración de posturografica RWS debe realizarse junto a la valoracion LoS";
                    break;
                case 1:
                    textDialog.text = "The RWS posturographic assessment should be performed in conjunction with the LoS assessment";
                    break;
            }
        }
        else
        {
            // This order matters, because sceneCharge makes element 0 the first scene to run.
            if (ronberg.isOn)
            {
                gameStageList.Add("PosturographyRomberg");
            }
            if (los.isOn)
            {
                gameStageList.Add("PosturographyLoS");
            }
            if (rws.isOn)
            {
                gameStageList.Add("PosturographyRWS");
            }
        }              


        // This runs in both branches; it either starts the tests or, with nothing queued, shows
        // the 'select one' message.
        sceneCharge();
        
    }

    
    /// <summary>
    /// Called by name through Invoke, so renaming it silently stops the scene change.
    /// </summary>
    private void Load()
    {
        SceneManager.LoadScene(scene);

    }

    

    /// <summary>
    /// With Romberg and LoS chosen, the list becomes PosturographyRomberg, PosturographyLoS,
    /// S3estadisticasUsuario, and the current scene is PosturographyRomberg.
    /// </summary>
    private void sceneCharge()
    {
        int currentLen = MultilanguageManager.multilanguageManager.currentLen;

        if (gameStageList.Count > 0)
        {
            // The session row is created before any scene change, so each accepted start gets a
            // new session number.
            setUserSession();
            gameStageList.Add("S3estadisticasUsuario");
            Debug.Log("game list" + gameStageList.Count);
            staticDataScript.currentGameScene = gameStageList[0];
            // The same list object is handed over, not a copy.
            staticDataScript.gameScenes = gameStageList;
            scene = "S4controladorValoracion";
            // A second press before the scene changes would queue the tests and the session again.
            startTest.interactable = false;
            
            Invoke("Load", 0.30f);
        }
        else
        {
            // An empty list shows an error whose text is chosen by currentLen.
            dialog.SetActive(true);
            switch (currentLen)
            {
                case 0:
                    textDialog.text = "Select one valoration";
                    break;
                case 1:
                    textDialog.text = "Seleccion alguna valoración";
                    break;

            }


        }

       

    }

    /// <summary>
    /// If the patient's last session is 4, the new session is 5; it is stored in
    /// staticDataScript.userSession and inserted for the patient's id.
    /// </summary>
    public void setUserSession()
    {
        IDbConnection databaseConnection = dbconnection.openConection();

        ValorationPosturographyDAO valorationDao = new ValorationPosturographyDAO(databaseConnection);
        int userSession = valorationDao.userLastSession(patientActive);

        newUserSession = userSession + 1;
        staticDataScript.userSession = newUserSession;

        valorationDao.createSession(newUserSession, patientActive.id);

        Debug.Log("Session new: " + newUserSession);

        databaseConnection.Close();
    }

    /// <summary>
    /// The folder shown sits inside the tree that gameStart creates at startup.
    /// </summary>
    public void setTextXY()
    {
        dialogRawData.SetActive(true);
        int currentLen = MultilanguageManager.multilanguageManager.currentLen;
        string direccion = "C:/NRHB/Downloads/Posturography/" + "wiiData";

        switch (currentLen)
        {
            case 0:
                textRawData.text = "Raw data files will be stored in: " + direccion;
                break;
            case 1:
                textRawData.text = "La información se almacenará en: " + direccion;
                break;

        }




    }

    /// <summary>
    /// Index i picks a pair of help strings, ayuda[9+2i] and ayuda[10+2i], and writes them into
    /// texts[9] and texts[10]. For example, i = 1 gives ayuda[11] and ayuda[12]; any i other than
    /// 0, 1 or 2 changes nothing.
    /// </summary>
    public void setTextHelp(int i)
    {


        string[] ayuda = MultilanguageManager.multilanguageManager.getTexts("S3empezarJuego");

        switch (i)
        {
            case 0:
                texts[9].text = ayuda[9];
                texts[10].text = ayuda[10];
                break;
            case 1:
                texts[9].text = ayuda[11];
                texts[10].text = ayuda[12];
                break;
            case 2:
                texts[9].text = ayuda[13];
                texts[10].text = ayuda[14];
                break;

        }


    }

}
