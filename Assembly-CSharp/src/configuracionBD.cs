/*
 * A Unity component that, when its Start runs, opens My_Database.sqlite in the app's persistent
 * data folder. It makes sure a usuarios table exists, logs all six columns of every stored user to
 * the console, and closes the connection. createUser inserts one usuarios row using bound
 * parameters, which addParameter builds, and opens and closes its own connection for that insert.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Data;
using UnityEngine.UI;

public class configuracionBD : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //CONEXION PARA CREAR LA BASE DE DATOS
        IDbConnection dbconn;
        // The same path and file name are built again in createUser; both must match for the two
        // methods to share one database.
        dbconn = new SqliteConnection("URI=file:" + Application.persistentDataPath + "/" + "My_Database.sqlite");
        dbconn.Open();

        IDbCommand dbcmd;
        IDataReader reader;

        //Crea la tabla solo si no existe
        dbcmd = dbconn.CreateCommand();
        // IF NOT EXISTS lets this run on every start without an error, and without touching rows
        // already stored once the table exists.
        string q_createTable = "CREATE TABLE IF NOT EXISTS usuarios (id INTEGER PRIMARY KEY AUTOINCREMENT, nombre VARCHAR, sexo VARCHAR, fecha_nacimiento VARCHAR, patologia VARCHAR, observaciones VARCHAR)";
        dbcmd.CommandText = q_createTable;
        dbcmd.ExecuteNonQuery();

    //OBTENER USUARIO

        dbcmd = dbconn.CreateCommand();
        string sqlQuery = "SELECT * FROM usuarios";
        dbcmd.CommandText = sqlQuery;
        reader = dbcmd.ExecuteReader();


        // Columns are read by position 0 to 5 in the CREATE order above, so reordering that column
        // list changes what each log line shows.
        while (reader.Read())
        {

            Debug.Log("id: " + reader[0].ToString());
            Debug.Log("nombre: " + reader[1].ToString());
            Debug.Log("sexo: " + reader[2].ToString());
            Debug.Log("fecha_nacimiento: " + reader[3].ToString());
            Debug.Log("patologia: " + reader[4].ToString());
            Debug.Log("observaciones: " + reader[5].ToString());
        }
        reader.Close();

        //CERRAR CONECCION

        dbconn.Close();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Inserts one usuarios row from the five strings, with id assigned by AUTOINCREMENT.
    /// </summary>
    private void createUser(string nombre, string sexo, string fecha_nacimiento, string patologia, string observaciones)
    {


        // GameObject.Find returns null when no object has the given name, and calling GetComponent
        // on that null throws, so these three objects must exist in the loaded scene.
        Dropdown diaDropdown = GameObject.Find("dropDia").GetComponent<Dropdown>();
        int valueDia = diaDropdown.value;
        Dropdown mesDropdown = GameObject.Find("dropMes").GetComponent<Dropdown>();
        int valueMes = mesDropdown.value;
        Dropdown anioDropdown = GameObject.Find("dropAnio").GetComponent<Dropdown>();
        int valueAnio = anioDropdown.value;

        //CONEXION PARA INSERTAR INFORMACIÓN EN LA BASE DE DATOS
        IDbConnection dbconn;
        dbconn = new SqliteConnection("URI=file:" + Application.persistentDataPath + "/" + "My_Database.sqlite");
        dbconn.Open();

        IDbCommand dbcmd;
        IDataReader reader;

        dbcmd = dbconn.CreateCommand();
        // Each $ placeholder is filled by a bound parameter, so quotes inside the user's text
        // become data rather than SQL.
        string sqlQuery = "INSERT INTO usuarios(nombre,sexo,fecha_nacimiento,patologia,observaciones) Values($nombre,$sexo,$fecha_nacimiento,$patologia,$observaciones)";
        dbcmd.CommandText = sqlQuery;
        addParameter(dbcmd, "nombre", nombre);
        addParameter(dbcmd, "sexo", sexo);
        addParameter(dbcmd, "fecha_nacimiento", fecha_nacimiento);
        addParameter(dbcmd, "patologia", patologia);
        addParameter(dbcmd, "observaciones", observaciones);
        // ExecuteReader runs the INSERT; the reader it returns has no rows and is closed
        // immediately.
        reader = dbcmd.ExecuteReader();
        reader.Close();

        //CERRAR CONECCION

        dbconn.Close();
    }

    /// <summary>
    /// Binds a string value under name as DbType.String and adds it to the command's parameters;
    /// the SQL refers to it as $ followed by that name.
    /// </summary>
    private void addParameter(IDbCommand dbcmd, string name, string value)
    {
        IDbDataParameter param = dbcmd.CreateParameter();
        param.DbType = DbType.String;
        param.ParameterName = name;
        param.Value = value;
        dbcmd.Parameters.Add(param);
    }
}
