/*
 * Creates and seeds a fixed table of age bands, then reads bands back by id, as a full list, or by
 * the band an age falls in. createTable must run before any read on a fresh database, since the
 * reads expect the table and its column order of id, min, max. Each method builds its own command
 * on the shared connection given to the constructor.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
using System;
using UnityEngine;

/// <summary>
/// Data access for the MAgeRanges table; every command runs on the connection handed in, which this
/// class neither opens nor closes.
/// </summary>
public class AgeRangeDAO {

    private IDbConnection dbcon;

    public AgeRangeDAO(IDbConnection dbcon) {
        this.dbcon = dbcon;
    }

    public void createTable() {
        // Returning early when the table is reported present stops repeat calls from re-running
        // the seven inserts, which would clash on the primary keys.
        if (dbconnection.TableExists("MAgeRanges")) { return; }

        //creacion de la tabla
        string sqlQuery = "CREATE TABLE \'MAgeRanges\' ('id' INTEGER, 'min'   INTEGER, 'max'   INTEGER,\tPRIMARY KEY('id'))";
        IDbCommand dbcmd = dbcon.CreateCommand();
        dbcmd.CommandText = sqlQuery;
        dbcmd.ExecuteNonQuery();

        // Each band's max equals the next band's min, so with the half-open lookup in getOneByAge
        // every age from 0 up to 149 lands in exactly one band.
        IDbCommand dbInsert = dbcon.CreateCommand();
        sqlQuery = "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(1, 0, 20);";
        sqlQuery += "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(2, 20, 30);";
        sqlQuery += "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(3, 30, 40);";
        sqlQuery += "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(4, 40, 50);";
        sqlQuery += "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(5, 50, 60);";
        sqlQuery += "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(6, 60, 70);";
        sqlQuery += "INSERT INTO \'MAgeRanges\'(\'id\', \'min\', \'max\') VALUES(7, 70, 150);";

        dbInsert.CommandText = sqlQuery;
        dbInsert.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns null when no band has this id.
    /// </summary>
    public AgeRange getOne(int id) {
        IDbCommand dbCmd = dbcon.CreateCommand();
        string sqlQuery = "SELECT * FROM MAgeRanges WHERE id = $id";

        dbCmd.CommandText = sqlQuery;
        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "id";
        newPar.Value = id;
        dbCmd.Parameters.Add(newPar);

        using (IDataReader reader = dbCmd.ExecuteReader()) {

            //No results
            if (!reader.Read()) {
                return null;
            }

            // Columns are read by position from SELECT *, so index 1 is min and index 2 is max, as
            // laid out in createTable; the id comes from the argument, not the row.
            return new AgeRange(id, reader.GetInt32(1), reader.GetInt32(2));
        }
    }

    public List<AgeRange> getAll() {
        List<AgeRange> listAge = new List<AgeRange>();

        IDbCommand dbCmd = dbcon.CreateCommand();
        string sqlQuery = "SELECT * FROM MAgeRanges";

        dbCmd.CommandText = sqlQuery;
        // No ORDER BY is given, so rows come in whatever order the query yields; an empty table
        // gives an empty list, not null.
        IDataReader reader = dbCmd.ExecuteReader();

        while (reader.Read()) {
            AgeRange age = new AgeRange(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
            listAge.Add(age);

        }
        reader.Close();

        return listAge;
    }

    public AgeRange getOneByAge(int age) {
        IDbCommand dbCmd = dbcon.CreateCommand();
        // Bands are half-open, with min inclusive and max exclusive: age 30 fails band 2 because
        // 30 > 30 is false, and matches band 3 because 30 <= 30 and 40 > 30. Negative ages, and
        // ages of 150 or more, match nothing and return null.
        string sqlQuery = "SELECT * FROM MAgeRanges WHERE MAgeRanges.min <= $age AND MAgeRanges.max > $age";
      
        dbCmd.CommandText = sqlQuery;
        IDbDataParameter newPar = dbCmd.CreateParameter();
        newPar.DbType = DbType.String;
        newPar.ParameterName = "age";
        newPar.Value = age;
        dbCmd.Parameters.Add(newPar);

        using (IDataReader reader = dbCmd.ExecuteReader()) {

            //No results
            if (!reader.Read()) {
                return null;
            }

            return new AgeRange(reader.GetInt32(0), reader.GetInt32(1), reader.GetInt32(2));
        }
    }
    


}
