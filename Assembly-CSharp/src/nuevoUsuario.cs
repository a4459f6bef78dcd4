/*
 * Form for creating a patient: it fills the day and year dropdowns, shortens the day list to fit
 * the chosen month and leap year, and checks the fields. Only when every check passes does it
 * insert the patient and move on to the user search scene. The form values are copied into static
 * string fields, which stay set after this screen closes. Alert icons mark each failed field and
 * are all hidden again by onChangeDrop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UnityEngine.SceneManagement;

public class nuevoUsuario : MonoBehaviour
{
    /// <summary>
    /// A fresh connection is opened and closed around each query and insert.
    /// </summary>
    IDbConnection dbconn;

    private string scene;

    public Text[] tTextos;
    public Dropdown[] dDropdowns;

    public TMP_Dropdown ddDia;
    public TMP_Dropdown ddMes;
    public TMP_Dropdown ddAnyo;
    public TMP_Dropdown ddSexo;
    public TMP_InputField campoNombre;
    public TMP_InputField campoObervaciones;
    public TMP_InputField campoAltura;
    public TMP_InputField campoPeso;
    public TMP_InputField campoPatologia;
    /// <summary>
    /// These static fields hold the last values read from the form.
    /// </summary>
    public static string nombreUsuario = "";

    public static string sexoUsuario = "";

    public static string patologia = "";

    public static string observaciones = "";

    public static string altura = "";

    public static string peso = "";

    

    public static string diaNac = "";

    public static string mesNac = "";

    public static string anyoNac = "";


    

    private string formatDia = "";
    private string formatMes = "";
    private string anioText = "";

    public static string mes = "";

    public Image imgAlertNombre;
    public Image imgAlertSexo;
    public Image imgAlertFecha;
    public Image imgAlertPatologia;
    public Image imgAlertPeso;
    public Image imgAlertAltura;
    public TMP_Text alertNombreText;



    private bool visuales;
    private bool vestibulares;
    private bool articulares;
    private bool cerebrales;
    private bool activo;

    private Patient paciente;

    


    //textos en pantalla
    public TMP_Text[] texts;

    void Start()
    {
       

        // The dropdowns are looked up by object name, replacing whatever was set in the inspector.
        ddDia = GameObject.Find("DropDia").GetComponent<TMP_Dropdown>();
        ddAnyo = GameObject.Find("DropAnio").GetComponent<TMP_Dropdown>();


        imgAlertNombre.enabled = false;
        imgAlertSexo.enabled = false;
        imgAlertFecha.enabled = false;
        imgAlertPatologia.enabled = false;
        imgAlertPeso.enabled = false;
        imgAlertAltura.enabled = false;

        // The options are cleared before setTextsCreateUser; the entries added below come after
        // whatever that call adds, so index 0 is not a day or a year.
        ddDia.ClearOptions();
        ddAnyo.ClearOptions();
        ddSexo.ClearOptions();

        MultilanguageManager.multilanguageManager.setTextsCreateUser(texts, ddDia, ddMes, ddAnyo, ddSexo, 2);

        // Days 1 to 31 are shown until a month and year pick a shorter list.
        for (int i = 1; i <= 31; i++)
        {

            ddDia.options.Add(new TMP_Dropdown.OptionData(i.ToString()));



        }

        // Years run from the current year down to 1900, newest first.
        for (int i = DateTime.Now.Year; i >= 1900; i--)
        {

            ddAnyo.options.Add(new TMP_Dropdown.OptionData(i.ToString()));

        }






    }

    void Update()
    {
        // Escape leaves the form without saving and returns to the login scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            SceneManager.LoadScene("S1login");

        }

       
    }

    /// <summary>
    /// The month dropdown's index is read as the month number, so 2 means February.
    /// </summary>
    public void dateChange()
    {

        int mes = ddMes.value;
        int anio = ddAnyo.value;
        

        // No day list is rebuilt while the year is still at index 0.
        if (anio != 0)
        {
            int anioValor = int.Parse(ddAnyo.options[anio].text);

            if (mes == 2 && anio != 0)
            {
                clearDay();

                // The Gregorian rule applies: 2024 and 2000 get 29 days, but 1900, which divides
                // by 100 and not by 400, gets 28.
                if (((anioValor % 4 == 0) && (anioValor % 100 != 0)) || (anioValor % 400 == 0))
                {

                    for (int i = 1; i <= 29; i++)
                    {

                        ddDia.options.Add(new TMP_Dropdown.OptionData(i.ToString()));


                    }


                }

                //si no lo es
                else
                {

                    for (int i = 1; i <= 28; i++)
                    {

                        ddDia.options.Add(new TMP_Dropdown.OptionData(i.ToString()));


                    }


                }


            }
            else if (mes == 4 || mes == 6 || mes == 9 || mes == 11)
            {
                // April, June, September and November get 30 days; every other month gets 31.
                clearDay();
                for (int i = 1; i <= 30; i++)
                {

                    ddDia.options.Add(new TMP_Dropdown.OptionData(i.ToString()));


                }


            }
            else
            {
                clearDay();
                for (int i = 1; i <= 31; i++)
                {

                    ddDia.options.Add(new TMP_Dropdown.OptionData(i.ToString()));


                }
            }
        }


    }

    /// <summary>
    /// The selection is reset to index 0 so it cannot point past the end of a shorter day list.
    /// The 'not chosen' entry stays first, so a day's index stays its number.
    /// </summary>
    public void clearDay()
    {
        TMP_Dropdown.OptionData noDay = ddDia.options[0];
        ddDia.ClearOptions();
        ddDia.options.Add(noDay);
        ddDia.value = 0;

    }

    /// <summary>
    /// Returns true only if no check failed, even though the local is named badValue. Each failed
    /// check turns on its alert icon, and all checks run, so several alerts can show at once.
    /// </summary>
    public bool validateValues()
    {
        int dia = ddDia.GetComponent<TMP_Dropdown>().value;
        int mes = ddMes.GetComponent<TMP_Dropdown>().value;
        int anyo = ddAnyo.GetComponent<TMP_Dropdown>().value;
        int sexo = ddSexo.GetComponent<TMP_Dropdown>().value;
        nombreUsuario = campoNombre.GetComponent<TMP_InputField>().text;
        observaciones = campoObervaciones.GetComponent<TMP_InputField>().text;
        altura = campoAltura.GetComponent<TMP_InputField>().text;
        peso = campoPeso.GetComponent<TMP_InputField>().text;
        patologia = campoPatologia.GetComponent<TMP_InputField>().text;
        
        Debug.Log("nombre" + nombreUsuario + " " + altura + " " + peso + " dia " + dia + " mes " + mes + " año " + anyo + " sexo " + sexo+" patologia "+patologia );
        //mira si ya hay un paciente con ese nombre

        bool existe = patientIsInBD(nombreUsuario);
        // The database lookup runs before the name is checked for being blank.
        bool badValue = true;

        

        // Index 0 of sex, day, month or year means nothing has been chosen.
        if (sexo == 0)
        {
            badValue = false;
            imgAlertSexo.enabled = true;
        }

        if (dia == 0 || mes == 0 || anyo == 0)
        {
            badValue = false;
            imgAlertFecha.enabled = true;
        }

        // Height and weight are stored as whole numbers; an empty field is stored as 0.
        int numero;
        if (altura != "" && !int.TryParse(altura, out numero))
        {
            badValue = false;
            imgAlertAltura.enabled = true;
        }

        if (peso != "" && !int.TryParse(peso, out numero))
        {
            badValue = false;
            imgAlertPeso.enabled = true;
        }

        // A blank or single-space name is refused; only a non-blank name is checked for
        // duplicates.
        if (nombreUsuario.Equals("") || nombreUsuario.Equals(" ") || nombreUsuario == null)
        {
            badValue = false;
            imgAlertNombre.enabled = true;
        }
        else
        {
            if (existe == true)
            {
                badValue = false;
                alertNombreText.text = "El usuario ya existe";
                alertNombreText.enabled = true;
                

            }
        }


        return badValue;
    }

    /// <summary>
    /// The parameter is the result of validateValues; when it is false, nothing is written.
    /// </summary>
    public void insertPatient(bool goodValue)
    {

        if (goodValue == true)
        {
            // The dropdown index is used as the number, so day 5 becomes "05" and month 11 becomes
            // "11".
            if (ddDia.value < 10)
            {
                formatDia = "0" + ddDia.value;
            }
            else
            {
                formatDia = ddDia.value.ToString();
            }

            if (ddMes.GetComponent<TMP_Dropdown>().value < 10)
            {
                formatMes = "0" + ddMes.value;
            }
            else
            {

                formatMes = ddMes.value.ToString();
            }


            // The year is read from the option text, because year indexes count down from the
            // current year.
            int valorAnio = ddAnyo.GetComponent<TMP_Dropdown>().value;

            anioText = ddAnyo.options[valorAnio].text;

            int sexo = ddSexo.GetComponent<TMP_Dropdown>().value;

            // The sex index goes to the Patient, and its option text goes into the static field.
            sexoUsuario = ddSexo.options[sexo].text;
            patologia = campoPatologia.GetComponent<TMP_InputField>().text;

            nombreUsuario = campoNombre.GetComponent<TMP_InputField>().text;
            observaciones = campoObervaciones.GetComponent<TMP_InputField>().text;
            altura = campoAltura.GetComponent<TMP_InputField>().text;
            peso = campoPeso.GetComponent<TMP_InputField>().text;

            // An empty height or weight is stored as 0; validateValues has refused any other
            // non-integer text.
            if (altura == "")
            {
                altura = "0";
            }

            if (peso == "")
            {
                peso = "0";
            }

            // The earlier integer check keeps these conversions from failing.
            int alturaInt = Convert.ToInt32(altura);
            int pesoInt = Convert.ToInt32(peso);


            activo = true;

            // The date is stored as text, day/month/year, for example 05/11/1990.
            string fecha = formatDia + "/" + formatMes + "/" + anioText;

            paciente = new Patient(nombreUsuario, fecha, sexo, patologia, alturaInt, pesoInt, observaciones, activo);

            dbconn = dbconnection.openConection();
            PatientDAO pacienteDB = new PatientDAO(dbconn);
            pacienteDB.addPatient(paciente);
            dbconn.Close();
            // The search scene is loaded only after the insert and the close.
            BuscarUsuario();

        }

    }

    /// <summary>
    /// Any edit hides every alert, including the duplicate-name text.
    /// </summary>
    public void onChangeDrop()
    {
        alertNombreText.enabled = false;
        imgAlertNombre.enabled = false;
        imgAlertSexo.enabled = false;
        imgAlertFecha.enabled = false;
        imgAlertPatologia.enabled = false;
        imgAlertPeso.enabled = false;
        imgAlertAltura.enabled = false;


    }


private void Load()
    {

        SceneManager.LoadScene(scene);

    }

    /// <summary>
    /// Load is called by name after 0.30 s, so renaming Load stops the scene change.
    /// </summary>
    public void BuscarUsuario()
    {
        scene = "S2buscarUsuario";

        Invoke("Load", 0.30f);

    }

    public void buttonInsertPatient()
    {
        bool b = validateValues();

        insertPatient(b);
        
    }

    /// <summary>
    /// Returns true if getByName finds at least one patient with this name.
    /// </summary>
    public bool patientIsInBD(string name)
    {
        Debug.Log("paciente encontrado?" + name);

        bool b = false;

        dbconn = dbconnection.openConection();
        PatientDAO pacienteDB = new PatientDAO(dbconn);
        List<Patient> devuelve = pacienteDB.getByName( name);
        dbconn.Close();

        if (devuelve.Count > 0)
        {
            b = true;

        }



        return b;



    }



}
