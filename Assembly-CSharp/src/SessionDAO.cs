/*
 * Records sessions keyed by a session id and a patient id. addSession inserts the row stamped with
 * the current local time, and addComment and updateSession later change that same row. Both
 * updates match on the two ids together, so a call made before addSession, or with a mismatched
 * pair, changes no row. Each method disposes its command after running it.
 */
using Mono.Data.Sqlite;
using System.Data;
using System;
using UnityEngine;

public class SessionDAO {

    private IDbConnection dbcon;

    public SessionDAO(IDbConnection dbcon) {
        this.dbcon = dbcon;
    }

    //ADD SESSION
    public void addSession(int idPatient,int idSession ) {
        IDbCommand dbInsert = dbcon.CreateCommand();

        string sqlQuery = "INSERT INTO Session (idSession, patientid, date) VALUES ($idSession, $idPatient ,$date )";

        dbInsert.CommandText = sqlQuery;


        IDbDataParameter newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.Int32;
        newPar.ParameterName = "idSession";
        newPar.Value = idSession;
        dbInsert.Parameters.Add(newPar);
      
        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.Int32;
        newPar.ParameterName = "idPatient";
        newPar.Value = idPatient;
        dbInsert.Parameters.Add(newPar);

        newPar = dbInsert.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "date";
        // The time is stored as day/month/year hour:minute text with no seconds or time zone.
        // Because the day comes first, these strings do not sort chronologically.
        newPar.Value = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
        dbInsert.Parameters.Add(newPar);




        dbInsert.ExecuteNonQuery();
        dbInsert.Dispose();


    }

    public void addComment(int idPatient, int idSession, string comments) {
        IDbCommand dbupdate = dbcon.CreateCommand();
        //using 'named params'
        string sqlQuery = "UPDATE Session SET comments = $comments WHERE idSession = $idSession AND patientid=$idPatient";
        dbupdate.CommandText = sqlQuery;

        IDbDataParameter newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.Int32;
        newPar.ParameterName = "idSession";
        newPar.Value = idSession;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.Int32;
        newPar.ParameterName = "idPatient";
        newPar.Value = idPatient;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "comments";
        newPar.Value = comments;
        dbupdate.Parameters.Add(newPar);

        dbupdate.ExecuteNonQuery();
        dbupdate.Dispose();
    }

    public void updateSession(int exercise, int idSession, int idPatient) {
        IDbCommand dbupdate = dbcon.CreateCommand();
        string exerciseName = "";
        // Maps the exercise code to its completion-flag column: 0 is rombergFinished, 1 is
        // LOSFinished and 2 is RWSFinished.
        switch (exercise) {
            case 0: exerciseName = "rombergFinished"; break;
            case 1: exerciseName = "LOSFinished"; break;
            case 2: exerciseName = "RWSFinished"; break;
        }
        // The column name is spliced into the SQL text because parameters can bind only values,
        // not identifiers. Setting a flag that is already 1 leaves it unchanged.
        dbupdate.CommandText = "UPDATE Session SET "+ exerciseName + " = 1 WHERE idSession = $idSession AND patientid=$idPatient";

        IDbDataParameter newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.Int32;
        newPar.ParameterName = "idSession";
        newPar.Value = idSession;
        dbupdate.Parameters.Add(newPar);

        newPar = dbupdate.CreateParameter();
        newPar.DbType = DbType.Int32;
        newPar.ParameterName = "idPatient";
        newPar.Value = idPatient;
        dbupdate.Parameters.Add(newPar);

        dbupdate.ExecuteNonQuery();
        dbupdate.Dispose();
    }
}
