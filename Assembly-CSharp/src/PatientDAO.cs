/*
 * Stores, changes and reads patient rows in the Patient table through an IDbConnection given at
 * construction, and each method creates its own command on it. Writes bind the fields of a Patient
 * as named $ parameters. Reads turn each row back into a Patient, taking the first eight columns
 * by position and active by name. The list methods either include or leave out inactive rows, and
 * two of them filter on part of the name. No method opens, closes or begins a transaction on the
 * connection, so the caller must keep it open across calls.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System;
using UnityEngine;

/// <summary>
/// Data access for the Patient table; patients are soft-deleted by clearing active, and
/// hard-deleted only through delete.
/// </summary>
public class PatientDAO {

    /// <summary>
    /// Set once in the constructor and used by every method to create its commands; it must already
    /// be open when any method runs, or executing a command throws.
    /// </summary>
    private IDbConnection dbcon;

    public PatientDAO(IDbConnection dbcon) {
        this.dbcon = dbcon;
    }

    /// <summary>
    /// Sends one INSERT with eight named parameters; each ParameterName is the placeholder's name
    /// without its $ sign, so renaming a column means changing both the SQL text and the matching
    /// parameter.
    /// </summary>
    public void addPatient(Patient patient) {
        IDbCommand dbInsert = dbcon.CreateCommand();
        // id is left out, so the database assigns it; the id on the passed Patient is ignored
        // here.
        string sqlQuery = "INSERT INTO Patient (name, birthdate, gender, pathology, height, weight, description, active) VALUES ($name, $birthdate, $gender, $pathology, $height, $weight, $description, $active)";
        dbInsert.CommandText = sqlQuery;

        IDbDataParameter newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "name";
        newPar.Value = patient.name;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "birthdate";
        // No format check happens here; the read methods return this column through ToString, so
        // whatever text is stored comes back unchanged.
        newPar.Value = patient.birthdate;
        dbInsert.Parameters.Add(newPar);



        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "gender";
        newPar.Value = patient.gender;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "pathology";
        newPar.Value = patient.pathology;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "height";
        newPar.Value = patient.height;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "weight";
        newPar.Value = patient.weight;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "description";
        newPar.Value = patient.description;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        // active is bound as a boolean, and the queries for active patients compare it against 1.
        newPar.DbType = DbType.Boolean;
        newPar.ParameterName = "active";
        newPar.Value = patient.active;
        dbInsert.Parameters.Add(newPar);

        // Runs outside any explicit transaction, so SQLite commits the row at once; a failing
        // statement throws here and nothing is inserted.
        dbInsert.ExecuteNonQuery();
    }

    /// <summary>
    /// Overwrites every listed column of the matching row with the Patient's current values, so any
    /// field left unset on the object is written as well; because active is included, an update can
    /// also reactivate or deactivate a patient.
    /// </summary>
    public void update(Patient patient) {
        IDbCommand dbupdate = dbcon.CreateCommand();
        //using 'named params'
        string sqlQuery = "UPDATE Patient SET name = $name, birthdate = $birthdate, gender = $gender, pathology = $pathology, height = $height, weight = $weight, description = $description, active = $active WHERE id = $id";
        dbupdate.CommandText = sqlQuery;

        IDbDataParameter newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "name";
        newPar.Value = patient.name;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "birthdate";
        newPar.Value = patient.birthdate;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "gender";
        newPar.Value = patient.gender;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "pathology";
        newPar.Value = patient.pathology;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "height";
        newPar.Value = patient.height;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "weight";
        newPar.Value = patient.weight;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "description";
        newPar.Value = patient.description;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "id";
        newPar.Value = patient.id;
        // Matching is by id only; when no row has that id the update changes nothing and raises no
        // error.
        dbupdate.Parameters.Add(newPar);

        // Binding is by name, so adding active after id still fills its own placeholder; the order
        // of the Parameters.Add calls has no effect.
        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.Boolean;
        newPar.ParameterName = "active";
        newPar.Value = patient.active;
        dbupdate.Parameters.Add(newPar);

        dbupdate.ExecuteNonQuery();
    }


    /// <summary>
    /// Removes the row for good, unlike setActiveFalse, which keeps it.
    /// </summary>
    public void delete(Patient patient) {

        IDbCommand dbCmd = dbcon.CreateCommand();

        // Only the id of the passed Patient is used; all of its other fields are ignored.
        dbCmd.CommandText = "DELETE FROM Patient WHERE id = $id";
        string sqlQuery = "DELETE FROM Patient where id = $id";
        // The logged text is a separate string from CommandText, and only CommandText is executed,
        // so editing one does not change the other.
        Debug.Log("query " + sqlQuery);

        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "id";
        newPar.Value = patient.id;
        
        dbCmd.Parameters.Add(newPar);
        dbCmd.ExecuteNonQuery();
    }

    public Patient getOne(int id) {


        IDbCommand dbCmd = dbcon.CreateCommand();
        string sqlQuery = "SELECT * FROM Patient WHERE id = $id";

        dbCmd.CommandText = sqlQuery;
        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "id";
        newPar.Value = id;
        dbCmd.Parameters.Add(newPar);

        // The using block disposes the reader on both return paths. A match returns a Patient that
        // carries the id argument instead of column 0; for a matched row the two are equal.
        using (IDataReader reader = dbCmd.ExecuteReader()) {

            // Returns null when no patient has this id; the connection stays open.
            if (!reader.Read()) {
                return null;
            }

            // Reads by column position, so the Patient table must keep the order id, name, birthdate,
            // gender, pathology, height, weight, description, with active found by name.
            return new Patient(id, reader[1].ToString(), reader[2].ToString(), reader.GetInt32(3), reader[4].ToString(), reader.GetInt32(5), reader.GetInt32(6), reader[7].ToString(), reader.GetBoolean(reader.GetOrdinal("active")));
        }
    
    }

    /// <summary>
    /// ORDER BY name uses SQLite's default binary collation, so uppercase sorts before lowercase:
    /// "Zoe" comes before "ana".
    /// </summary>
    public List<Patient> getAll() {

        List<Patient> listResults = new List<Patient>();

        IDbCommand dbCmd = dbcon.CreateCommand();
        // Returns inactive patients as well; getAllActives leaves them out.
        string sqlQuery = "SELECT * FROM Patient ORDER BY name ASC";
        
        dbCmd.CommandText = sqlQuery;
        // Every row is copied into the list before returning, and the reader is closed only after
        // the loop ends.
        IDataReader reader = dbCmd.ExecuteReader();

        while (reader.Read()) {
            // Rows map as in getOne, except that the id is read from column 0.
            Patient patient = new Patient(reader.GetInt32(0), 
                                        reader[1].ToString(), 
                                        reader[2].ToString(), 
                                        reader.GetInt32(3), 
                                        reader[4].ToString(), 
                                        reader.GetInt32(5), 
                                        reader.GetInt32(6),
                                        reader[7].ToString(), 
                                        reader.GetBoolean(reader.GetOrdinal("active")));

            listResults.Add(patient);

        }
        reader.Close();

        return listResults;
    }

    /// <summary>
    /// Includes inactive patients and has no ORDER BY. SQLite's LIKE ignores case for ASCII letters
    /// by default, so "AN" also finds "Juan". A % or _ inside nombre acts as a wildcard rather than
    /// a literal character.
    /// </summary>
    public List<Patient> getByName(string nombre) {

        List<Patient> listResults = new List<Patient>();

        IDbCommand dbCmd = dbcon.CreateCommand();
        // Builds the pattern '%' || nombre || '%' so the name matches anywhere, for example "an"
        // finds "Juan" and "Ana".
        string sqlQuery = "SELECT * FROM Patient WHERE name LIKE '%' || $nombre || '%' ";

        dbCmd.CommandText = sqlQuery;
        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "nombre";
        // A null search becomes the empty string, giving the pattern '%%', which matches every row
        // with a non-null name.
        newPar.Value = nombre ?? "";
        dbCmd.Parameters.Add(newPar);

        IDataReader reader = dbCmd.ExecuteReader();

        while (reader.Read()) {
            Patient patient = new Patient(reader.GetInt32(0),
                                        reader[1].ToString(),
                                        reader[2].ToString(),
                                        reader.GetInt32(3),
                                        reader[4].ToString(),
                                        reader.GetInt32(5),
                                        reader.GetInt32(6),
                                        reader[7].ToString(),
                                        reader.GetBoolean(reader.GetOrdinal("active")));

            listResults.Add(patient);

        }
        reader.Close();

        return listResults;
    }
    public List<Patient> getByNameActives(string nombre) {

        List<Patient> listResults = new List<Patient>();

        IDbCommand dbCmd = dbcon.CreateCommand();
        // Same substring match as getByName, limited to active patients and with no ORDER BY.
        string sqlQuery = "SELECT * FROM Patient WHERE name LIKE '%' || $nombre || '%' AND active = 1";

        dbCmd.CommandText = sqlQuery;
        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "nombre";
        // Handles null as getByName does, so a null or empty search lists every active patient
        // whose name is not null.
        newPar.Value = nombre ?? "";
        dbCmd.Parameters.Add(newPar);

        IDataReader reader = dbCmd.ExecuteReader();

        while (reader.Read()) {
            Patient patient = new Patient(reader.GetInt32(0),
                                        reader[1].ToString(),
                                        reader[2].ToString(),
                                        reader.GetInt32(3),
                                        reader[4].ToString(),
                                        reader.GetInt32(5),
                                        reader.GetInt32(6),
                                        reader[7].ToString(),
                                        reader.GetBoolean(reader.GetOrdinal("active")));

            listResults.Add(patient);

        }
        reader.Close();

        return listResults;
    }

    //SET ACTIVE FALSE
    public void setActiveFalse(Patient patient) {
      
        // Matches by id only. Neither the passed Patient's other fields nor its own active value
        // are read or changed here, so that in-memory object still reports its old active value.
        IDbCommand dbCmd = dbcon.CreateCommand();

        // Soft delete: the row stays, so sessions that point at this patient still resolve.
        dbCmd.CommandText = "UPDATE Patient SET active = 0 WHERE id = $id";
        // This string is only a log label; the SQL that runs is the CommandText set above.
        string sqlQuery = "set Patient active false";
        Debug.Log("query " + sqlQuery);

        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "id";
        newPar.Value = patient.id;

        dbCmd.Parameters.Add(newPar);
        dbCmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Only patients with active = 1, sorted by name.
    /// </summary>
    public List<Patient> getAllActives() {

        List<Patient> listResults = new List<Patient>();

        IDbCommand dbCmd = dbcon.CreateCommand();
        // A patient deactivated by setActiveFalse drops out of this list, and one saved again
        // through update with active true comes back.
        string sqlQuery = "SELECT * FROM Patient WHERE active = 1 ORDER BY name ASC";

        dbCmd.CommandText = sqlQuery;
        IDataReader reader = dbCmd.ExecuteReader();

        while (reader.Read()) {
            Patient patient = new Patient(reader.GetInt32(0),
                                        reader[1].ToString(),
                                        reader[2].ToString(),
                                        reader.GetInt32(3),
                                        reader[4].ToString(),
                                        reader.GetInt32(5),
                                        reader.GetInt32(6),
                                        reader[7].ToString(),
                                        reader.GetBoolean(reader.GetOrdinal("active")));

            listResults.Add(patient);
       
        }
        // Closing the reader releases the statement, while the connection stays open for the
        // caller's next call.
        reader.Close();

        return listResults;
    }
}
