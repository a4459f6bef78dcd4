using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Video;
using UnityEngine.UI;

/// <summary>
/// Singleton that survives scene loads and gathers every test result for the current patient until
/// ClosePosturographyValoration resets it.
/// </summary>
public class PosturographyManager : MonoBehaviour
{
    private static PosturographyManager _instance;
    private Patient patient;

    [SerializeField]
    private GameObject ValorationMenu;

    //Variables Los
    private bool LoSFinished;

    //Variables LoS resumen
    public float LoSVerticalTop;
    public float LoSVerticalBottom;
    public float LoSHorizontalLeft;
    public float LoSHorizontalRight;

    //Variables RWS finished
    private bool RWSFinished;

    //Limit weight
    public float WeightLimitError;

    //Variables notas finales
    private string finalNotes = string.Empty;

    //Variables Romberg
    public float[] rombergReps = new float[4];
    private float[] rombergAnteposteriorGlobal = new float[4];
    private float[] rombergMediolateralGlobal = new float[4];
    private float[] rombergVelmediaGlobal = new float[4];    
    /// <summary>
    /// Four slots, one per Romberg variant, indexed by tipoEjercicio - 1.
    /// </summary>
    private Vector2[] rombergMediumCoP = {new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),new Vector2(0, 0) };

    //Variables pruebas LoS
    private float[] reactionTimeArray = new float[8];
    private float[] maxDistanceArray = new float[8];
    private float[] maxDistancePixelsArray = new float[8];
    private float[] directionTimeArray = new float[8];
    public int numberLos;

    // Variables previas Los
    public float[] listOldLos = new float[24];

    // Variables previas RWS
    public float[] listOldRws = new float[6];
    public int numberRws;

    //Variables pruebas RWS
    private float[] directionalControlRWS = new float[6];
    public static PosturographyManager Instance { get { return _instance; } }

    //Variables auxiliares Romberg
    private float[] rombergAnteposteriorTotal = new float[4];
    private float[] rombergMediolateralTotal = new float[4];
    private float[] rombergVelmediaTotal = new float[4];
    private Vector2[] rombergMediumCoPTotal = { new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0) };

    //Variables auxiliares pasar de romberg a rws
    public float resultMaxExcursionAnteposteriorAux { get; set; }
    public float resultMaxExcursionMediolateralAux { get; set; }
    public float speedAux { get; set; }
    public Vector2 CoPPercentageAux { get; set; }
    public int versionRomberg { get; set; }

    //Variables auxiliares pasar de LoS a rws
    public List<Vector2> listVector;
    public List<double> listTime;

    private void Awake()
    {
        // A copy created when a scene reloads destroys itself, so results live in only one
        // instance.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            _instance = this;
        }
    }

    private void Start()
    {
    }
    
    /// <summary>
    /// Set del usuario que se valorará en la posturografía
    /// </summary>
    /// <param name="patient">Usuario.</param>
    public void setPatient(Patient patient)
    {
        Debug.Log("User to valorate posturography " + patient.name);
        this.patient = patient;
    }

    /// <summary>
    /// Getter del usuario que se valorará en la posturografía
    /// </summary>
    /// <returns>Usuario</returns>
    public Patient GetPatient()
    {
        return patient;
    }

    /// <summary>
    /// Reiniciar las pruebas al salir de la valoración
    /// </summary>
    public void ClosePosturographyValoration()
    {
        patient = null;
        ResetValues();
    }

    /// <summary>
    /// The variant reaches the scene as the string parameter "version", which the scene reads back
    /// through ScenesLoader.getParam.
    /// </summary>
    public void LoadSceneRomberg (int version)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("version", version.ToString());
        ScenesLoader.Load("PosturographyRomberg", parameters);
    }

    public void LoadSceneLoS()
    {
        ScenesLoader.Load("PosturographyLoS");
    }

    public void LoadSceneRWS()
    {
        ScenesLoader.Load("PosturographyRWS");
    }

    /// <summary>
    /// Set de los resultados de la prueba de Romberg. Realizando su media.
    /// </summary>
    /// <param name="MaxAntePosterior">Máximo de excursión anteroposterior</param>
    /// <param name="MaxMedioLateral">Máximo de excursión mediolateral</param>
    /// <param name="VelMedia">Velocidad media</param>
    /// <param name="vec">Vector de posición media</param>
    public void SetRombergValues(int tipoEjercicio, float MaxAntePosterior, float MaxMedioLateral, float VelMedia, Vector2 vec)
    {
        // tipoEjercicio must be 1 to 4. Any other value indexes outside the arrays and throws.
        // Example: variant 1 runs of 2.0 and 4.0 give reps 2, total 6.0 and mean 3.0.
        int position = tipoEjercicio - 1;
        rombergReps[position]++;
        rombergAnteposteriorTotal[position] += MaxAntePosterior;
        rombergAnteposteriorGlobal[position] = rombergAnteposteriorTotal[position] / rombergReps[position];
        rombergMediolateralTotal[position] += MaxMedioLateral;
        rombergMediolateralGlobal[position] = rombergMediolateralTotal[position] / rombergReps[position];
        rombergVelmediaTotal[position] += VelMedia;
        rombergVelmediaGlobal[position] = rombergVelmediaTotal[position] / rombergReps[position];
        // The mean centre of pressure is taken per axis over the same repetition count.
        rombergMediumCoPTotal[position] += vec;
        rombergMediumCoP[position].x = rombergMediumCoPTotal[position].x / rombergReps[position];
        rombergMediumCoP[position].y = rombergMediumCoPTotal[position].y / rombergReps[position];
    }

    /// <summary>
    /// Set de los resultados de la prueba de Lead of Stability.
    /// </summary>
    /// <param name="reactionTime">Array con el tiempo de reacción por dirección</param>
    /// <param name="maxDistance">Array con el máximo de distancia recorrida por dirección</param>
    /// <param name="maxDistancePixels">Array con el máxima de distancia recorrida en pixeles por dirección</param>
    /// <param name="directionTime">Array con el tiempo máximo de dirección en dirección</param>
    public void SetLoSValues(float[] reactionTime, float[] maxDistance, float[] maxDistancePixels, float[] directionTime)
    {
        // The caller's arrays are stored by reference, so later changes the caller makes to them
        // show up here.
        LoSFinished = true;
        reactionTimeArray = reactionTime;
        maxDistanceArray = maxDistance;
        maxDistancePixelsArray = maxDistancePixels;
        directionTimeArray = directionTime;
    }

    /// <summary>
    /// Reinicio de los array de prueba de la prueba de LoS
    /// </summary>
    public void ClearLoSValues()
    {
        reactionTimeArray = new float[8];
        maxDistanceArray = new float[8];
        maxDistancePixelsArray = new float[8];
        directionTimeArray = new float[8];
    }

    /// <summary>
    /// Set de los resultados de la prueba de Rythmic Weight Shift.
    /// </summary>
    /// <param name="directionalControl">Array con la desviación media por dirección</param>
    public void SetRWSValues(float[] directionalControl)
    {
        RWSFinished = true;
        directionalControlRWS = directionalControl;
    }

    /// <summary>
    /// Reinicio de los array de prueba de la prueba de RWS
    /// </summary>
    public void ClearRWSSValues()
    {
        directionalControlRWS = new float[6];
    }

    /// <summary>
    /// Set de las notas finales introducidas por el profesional
    /// </summary>
    /// <param name="text">Notas finales</param>
    public void SetFinalNotes (string text)
    {
        Debug.Log(text);
        this.finalNotes = text;
    }

    // Getters Romberg
    public RombergValoration GetRombergValoration(int tipoEjercicio)
    {
        // A type outside 1 to 4 returns an empty valoration with zero repetitions instead of
        // throwing.
        int position = tipoEjercicio - 1;
        if (tipoEjercicio >= 1 && tipoEjercicio <= 4)
        {
            return new RombergValoration(rombergReps[position], rombergAnteposteriorGlobal[position], rombergMediolateralGlobal[position], rombergVelmediaGlobal[position], rombergMediumCoP[position]);
        } else
        {
            return new RombergValoration();
        }
    }

    // Getter LoS
    public LoSValoration GetLoSValoration()
    {
        return new LoSValoration(reactionTimeArray, maxDistanceArray, maxDistancePixelsArray, directionTimeArray);
    }

    // Getter RWS
    public RWSValoration GetRWSValoration ()
    {
        return new RWSValoration(directionalControlRWS);
    }

    /// <summary>
    /// Comprobación de que la prueba de Romberg se ha realizado al menos 3 veces
    /// </summary>
    /// <returns>Mensaje de error</returns>
    public string IsRombergFinished ()
    {
        // Passes as soon as any one variant has 3 repetitions. Example: reps {3, 0, 1, 0} passes,
        // and {2, 2, 2, 2} does not.
        if (rombergReps[0] < 3 && rombergReps[1] < 3 && rombergReps[2] < 3 && rombergReps[3] < 3)
        {
            return "Se han de hacer mínimo 3 repeticiones de un mismo ejercicio";
        } else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Comprobación de que la prueba de Lead of Stability se ha realizado al menos 1 vez
    /// </summary>
    /// <returns>Mensaje de error</returns>
    public string IsLoSFinished()
    {
        if ( !LoSFinished)
        {
            return "Se ha realizar la prueba para continuar";
        }else
        {
            return string.Empty;
        }
    }

    /// <summary>
    ///  Comprobación de que la prueba de RWS se ha realizado al menos 1 vez
    /// </summary>
    /// <returns>Mensaje de error</returns>
    public string IsRWSFinished()
    {
        if (!RWSFinished)
        {
            return "Se ha realizar la prueba para continuar";
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Turns the accumulated LoS sums into per-repetition means. Example: a LoSVerticalTop of 30
    /// with numRep 3 becomes 10. Float division by a numRep of 0 gives infinity or NaN, not an
    /// exception. Each call divides again.
    /// </summary>
    public void setLosValuesToRWS(int numRep)
    {
        LoSVerticalTop = LoSVerticalTop / numRep;
        LoSVerticalBottom = LoSVerticalBottom / numRep;
        LoSHorizontalLeft = LoSHorizontalLeft / numRep;
        LoSHorizontalRight = LoSHorizontalRight / numRep;
    }
    
    // Getter Los valoration
    public float GetLoSVerticalTop()
    {
        return LoSVerticalTop;
    }

    // Getter Los valoration
    public float GetLoSVerticalBottom()
    {
        return LoSVerticalBottom;
    }

    // Getter Los valoration
    public float GetLoSHorizontalLeft()
    {
        return LoSHorizontalLeft;
    }

    // Getter Los valoration
    public float GetLoSHorizontalRight()
    {
        return LoSHorizontalRight;
    }

    // Getter notas finales
    public string GetFinalNotes ()
    {
        return finalNotes;
    }

    /// <summary>
    /// Reset de las variables de posturografía
    /// </summary>
    public void ResetValues()
    {
        rombergReps = new float[4];
        rombergAnteposteriorGlobal = new float[4];
        rombergMediolateralGlobal = new float[4];
        rombergVelmediaGlobal = new float[4];
        rombergMediumCoP = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0) };

        rombergAnteposteriorTotal = new float[4];
        rombergMediolateralTotal = new float[4];
        rombergVelmediaTotal = new float[4];
        rombergMediumCoPTotal = new Vector2[] { new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0) };

        finalNotes = string.Empty;

        numberLos = 0;
        listOldLos = new float[24];
        LoSFinished = false;
        ClearLoSValues();
        LoSVerticalTop = 0f;
        LoSVerticalBottom = 0f;
        LoSHorizontalLeft = 0f;
        LoSHorizontalRight = 0f;

        numberRws = 0;
        listOldRws = new float[6];
        RWSFinished = false;
        ClearRWSSValues();

        clearRombergVarAux();

        // The lists are cleared in place, which also empties the lists the caller passed to
        // setListVector. Both must have been set before a reset.
        listVector.Clear();
        listTime.Clear();
    }

    private IEnumerator LoadSceneAsync(string sceneName, Dictionary<string, string> parameters)
    {
        AsyncOperation sceneAO = ScenesLoader.LoadAsync(sceneName, parameters);

        sceneAO.allowSceneActivation = false;
        while (!sceneAO.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Holds only the latest single Romberg run so a later scene can read it. Unlike
    /// SetRombergValues, this keeps no average.
    /// </summary>
    public void setRombergVarAux(int rombergTest ,float MaxAntePosterior, float MaxMedioLateral, float VelMedia, Vector2 vec)
    {
        resultMaxExcursionAnteposteriorAux = MaxAntePosterior;
        resultMaxExcursionMediolateralAux = MaxMedioLateral;
        speedAux = VelMedia;
        CoPPercentageAux = vec;
        versionRomberg = rombergTest;
       
    }

    public void clearRombergVarAux()
    {
        resultMaxExcursionAnteposteriorAux = 0f;
        resultMaxExcursionMediolateralAux = 0f;
        speedAux = 0f;
        CoPPercentageAux = new Vector2(0, 0);
        // Variants are numbered from 1, so the default is the first variant.
        versionRomberg = 1;
    }
    
    public void setListVector(List<Vector2> list, List<double> time)
    {
        // Stores the caller's lists themselves, not copies.
        listVector = list;
        listTime = time;
    }
}
