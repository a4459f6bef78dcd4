using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Session state lives in static fields, so it survives scene loads and is shared by every
/// instance.
/// </summary>
public class staticDataScript : MonoBehaviour
{
    //lenguaje actual
    public static int MainLanguage;
    //setting inicial de textos
    [SerializeField] private MultilanguageText[] TextsToChange;
    private static int idUser;
    private static string nameUser;
    //datos estaticos para mantener al paciente logueado en la sesion actual, tambien se usa para saber que clinico ha iniciado sesion y asi hacerlo 
    //clinico de la sesion del paciente en concreto
    private static Patient patientActive; //se usa para saber qué paciente logeado está jugando ahora mismo
    public static int userSession; //saber si la sesion es de paciente o clinico, 0=PACIENTE , 1=CLINICO 
    public static List<string> gameScenes;
    public static string currentGameScene; //se usa guardar la escena ahora mismo para despues hacer un restart de la escena, por ejemplo cuando le das a repetir sesion tras terminar la actual
    public static bool saveXandY; //para saber si tenemos que guardar o no en las sesiones los archivo x e y dle eyetracking

    public void Awake()
    {
        // Keeps this object and its serialized texts alive across scene changes.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update() {
        
    }

    public static void setNameUser(string n)
    {
        nameUser = n;
    }
    
    public static string getNameUser()
    {
        return nameUser;
    }
    
    public static void setidUser(int i)
    {
        idUser = i;
    }
    
    public static int getidUser()
    {
        return idUser;
    }

    public static Patient getPatientActive()
    {
        return patientActive;
    }

    public static void setPatientActive(Patient patient)
    {
        patientActive = patient;
    }

    /// <summary>
    /// getPatientActive returns null after this until a patient is set again.
    /// </summary>
    public static void setPatientEmptyActive()
    {
        patientActive = null;
    }

    /// <summary>
    /// Clears the signed-in user and scene data, but MainLanguage and userSession keep their
    /// values.
    /// </summary>
    public static void resetValues()
    {
        idUser = 0;
        nameUser = null;
        patientActive = null;
        gameScenes = null;
        currentGameScene = null;
        saveXandY = false;
    }
}
