using System.Collections.Generic;
using System.Data;
using UnityEngine;
using TMPro;

using UnityEngine.SceneManagement;

public class buscarUsuario : MonoBehaviour
{
    IDbConnection dbconn;

    private string scene;

    public TMP_InputField campoNombre;
    public TMP_Dropdown ddPacientes;

    //textos en pantalla
    public TMP_Text[] texts;

    private List<Patient> pacientes = new List<Patient>();

    void Start()
    {
        MultilanguageManager.multilanguageManager.setTexts(texts);

        buscarPaciente();
    }

    /// <summary>
    /// Lists the active patients whose name holds the typed text; an empty text lists them all.
    /// </summary>
    public void buscarPaciente()
    {
        dbconn = dbconnection.openConection();
        PatientDAO pacienteDB = new PatientDAO(dbconn);
        pacientes = pacienteDB.getByNameActives(campoNombre.text);
        dbconn.Close();

        ddPacientes.ClearOptions();
        foreach (Patient paciente in pacientes)
        {
            ddPacientes.options.Add(new TMP_Dropdown.OptionData(paciente.name + " " + paciente.birthdate));
        }
    }

    /// <summary>
    /// The patient chosen in the list becomes the active one, and the test choice screen opens.
    /// </summary>
    public void seleccionarPaciente()
    {
        if (pacientes.Count == 0)
        {
            return;
        }

        staticDataScript.setPatientActive(pacientes[ddPacientes.value]);
        scene = "S3empezarJuego";
        Invoke("Load", 0.30f);
    }

    private void Load()
    {
        SceneManager.LoadScene(scene);
    }
}
