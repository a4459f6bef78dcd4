/*
 * Opens connections to one SQLite file under the persistent data path. The first time a given path
 * is opened in this run, it creates the Patient, Session and ValorationPosturography tables if
 * they are absent, and has the three reference DAOs create theirs on the same connection. The path
 * remembered in schemaReady keeps later openings from running the CREATE statements again. That
 * memory resets only when the process restarts or the data path changes. TableExists opens its own
 * connection to the same file, uses it for one query and disposes it.
 */
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// Opens the program's SQLite file, My_Database.sqlite in the persistent data path (the file
/// configuracionBD also opens). The first opening of a file creates the tables the DAOs read and
/// write, with the columns in the order they read them, and seeds the reference tables.
/// </summary>
public static class dbconnection
{
    private const string fileName = "My_Database.sqlite";

    // Fichero cuyo esquema ya está creado en esta ejecución
    private static string schemaReady;

    /// <summary>
    /// IF NOT EXISTS makes each statement harmless on a file whose tables already exist, so running
    /// them after a restart leaves the stored rows in place.
    /// </summary>
    private const string createPatient = "CREATE TABLE IF NOT EXISTS Patient (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, birthdate TEXT, "
        + "gender INTEGER, pathology TEXT, height INTEGER, weight INTEGER, description TEXT, active INTEGER)";

    // rombergFinished, LOSFinished y RWSFinished son las columnas 2 a 4 que lee isPreviousSession
    private const string createSession = "CREATE TABLE IF NOT EXISTS Session (idSession INTEGER, patientid INTEGER, "
        + "rombergFinished INTEGER DEFAULT 0, LOSFinished INTEGER DEFAULT 0, RWSFinished INTEGER DEFAULT 0, date TEXT, comments TEXT DEFAULT '')";

    /// <summary>
    /// Every measurement column defaults to 0 and every text to '', so a row inserted with only
    /// patientid and date reads back zeros rather than NULLs for the tests not run.
    /// </summary>
    private const string createValoration = "CREATE TABLE IF NOT EXISTS ValorationPosturography (id INTEGER PRIMARY KEY AUTOINCREMENT, patientid INTEGER, date TEXT, height INTEGER DEFAULT 0, weight INTEGER DEFAULT 0, notes TEXT DEFAULT '', "
        + "romberg01reps INTEGER DEFAULT 0, romberg02reps INTEGER DEFAULT 0, "
        + "romberg03reps INTEGER DEFAULT 0, romberg04reps INTEGER DEFAULT 0, "
        + "romberg01antepos REAL DEFAULT 0, romberg02antepos REAL DEFAULT 0, "
        + "romberg03antepos REAL DEFAULT 0, romberg04antepos REAL DEFAULT 0, "
        + "romberg01medio REAL DEFAULT 0, romberg02medio REAL DEFAULT 0, "
        + "romberg03medio REAL DEFAULT 0, romberg04medio REAL DEFAULT 0, "
        + "romberg01speed REAL DEFAULT 0, romberg02speed REAL DEFAULT 0, "
        + "romberg03speed REAL DEFAULT 0, romberg04speed REAL DEFAULT 0, romberg01copx REAL DEFAULT 0, "
        + "romberg01copy REAL DEFAULT 0, romberg02copx REAL DEFAULT 0, romberg02copy REAL DEFAULT 0, "
        + "romberg03copx REAL DEFAULT 0, romberg03copy REAL DEFAULT 0, romberg04copx REAL DEFAULT 0, "
        + "romberg04copy REAL DEFAULT 0, los0reaction REAL DEFAULT 0, los45reaction REAL DEFAULT 0, "
        + "los90reaction REAL DEFAULT 0, los135reaction REAL DEFAULT 0, los180reaction REAL DEFAULT 0, "
        + "los225reaction REAL DEFAULT 0, los270reaction REAL DEFAULT 0, "
        + "los315reaction REAL DEFAULT 0, los0max REAL DEFAULT 0, los45max REAL DEFAULT 0, "
        + "los90max REAL DEFAULT 0, los135max REAL DEFAULT 0, los180max REAL DEFAULT 0, "
        + "los225max REAL DEFAULT 0, los270max REAL DEFAULT 0, los315max REAL DEFAULT 0, "
        + "los0control REAL DEFAULT 0, los45control REAL DEFAULT 0, los90control REAL DEFAULT 0, "
        + "los135control REAL DEFAULT 0, los180control REAL DEFAULT 0, los225control REAL DEFAULT 0, "
        + "los270control REAL DEFAULT 0, los315control REAL DEFAULT 0, rwslatslow REAL DEFAULT 0, "
        + "rwslatmed REAL DEFAULT 0, rwslatfast REAL DEFAULT 0, rwsvertslow REAL DEFAULT 0, "
        + "rwsvertmed REAL DEFAULT 0, rwsvertfast REAL DEFAULT 0, "
        + "exercise INTEGER DEFAULT 0, session INTEGER DEFAULT 0, rawData TEXT DEFAULT '')";

    private static string path()
    {
        // Built on every call rather than cached, so it always follows the current
        // Application.persistentDataPath.
        return "URI=file:" + Application.persistentDataPath + "/" + fileName;
    }

    public static IDbConnection openConection()
    {
        IDbConnection dbconn = new SqliteConnection(path());
        // Opened before the schema check, because the CREATE commands and the DAOs' createTable
        // run on this same connection.
        dbconn.Open();

        if (schemaReady != path())
        {
            // The patient, session and valoration tables come before the reference tables; if any
            // statement throws, schemaReady stays unchanged and the next call tries the whole
            // setup again.
            foreach (string create in new string[] { createPatient, createSession, createValoration })
            {
                IDbCommand dbcmd = dbconn.CreateCommand();
                dbcmd.CommandText = create;
                dbcmd.ExecuteNonQuery();
            }
            new AgeRangeDAO(dbconn).createTable();
            new ValorationPosturographyReferenceDAO(dbconn).createTable();
            new ValorationPosturographyReferenceDesvDAO(dbconn).createTable();
            schemaReady = path();
        }
        // The connection is returned open, and the caller owns it and closes it.
        return dbconn;
    }

    public static bool TableExists(string tableName)
    {
        using (IDbConnection dbconn = new SqliteConnection(path()))
        {
            dbconn.Open();
            IDbCommand dbcmd = dbconn.CreateCommand();
            // sqlite_master lists the file's tables; the $name parameter keeps the table name out
            // of the SQL text, and count(*) yields 0 or 1 since table names are unique.
            dbcmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
            IDbDataParameter param = dbcmd.CreateParameter();
            param.DbType = DbType.String;
            param.ParameterName = "name";
            param.Value = tableName;
            dbcmd.Parameters.Add(param);
            // ExecuteScalar gives the count as a 64-bit integer, hence the conversion; this check
            // never goes through openConection, so it never creates the schema.
            return System.Convert.ToInt32(dbcmd.ExecuteScalar()) > 0;
        }
    }
}
