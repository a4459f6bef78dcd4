/*
 * Creates, seeds and reads the MValorationPosturographyReferenceDesv table through an
 * IDbConnection supplied by the caller. createTable creates the table and inserts seven fixed
 * rows, one for each agerange from 0 to 6, but only when the table is missing. getAll,
 * getOneByRange and getOneValueByRange then read rows back. Each of them maps columns by position,
 * through Convert or a raw index, so all of them depend on the column order set in createTable. No
 * method opens or closes the connection, so the caller must open it before any call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class ValorationPosturographyReferenceDesvDAO
{
    /// <summary>
    /// Shared by every method and owned by the caller; each method creates its own commands on it.
    /// </summary>
    IDbConnection dbcon;
    public ValorationPosturographyReferenceDesvDAO(IDbConnection dbcon)
    {
        this.dbcon = dbcon;
    }

    /// <summary>
    /// Builds the table and seeds it, but only when the table does not exist yet, so the seed
    /// inserts run at most once per database.
    /// </summary>
    public void createTable()
    {
        // The early return stops the INSERTs below from running against an existing table, where
        // the fixed ids 1 to 7 would collide with the primary key and the batch would fail.
        if (dbconnection.TableExists("MValorationPosturographyReferenceDesv"))
        {
            return;
        }

        IDbCommand dbcmd = dbcon.CreateCommand();
        string sql;
        // This column order is the contract for every reader in this class, because they read by
        // position: id is 0, agerange is 1, romberg01antepos is 2, los0reaction is 14, los0max is
        // 22, los0control is 30, rwslatslow is 38 and rwsvertfast is 43.
        sql = "CREATE TABLE IF NOT EXISTS 'MValorationPosturographyReferenceDesv'(" +
                "'id'    INTEGER PRIMARY KEY AUTOINCREMENT," +
                "'agerange'  INTEGER," +
                "'romberg01antepos'  REAL," +
                "'romberg02antepos'  REAL," +
                "'romberg03antepos'  REAL," +
                "'romberg04antepos'  REAL," +
                "'romberg01medio'    REAL," +
                "'romberg02medio'    REAL," +
                "'romberg03medio'    REAL," +
                "'romberg04medio'    REAL," +
                "'romberg01speed'    REAL," +
                "'romberg02speed'    REAL," +
                "'romberg03speed'    REAL," +
                "'romberg04speed'    REAL," +
                "'los0reaction'  REAL," +
                "'los45reaction' REAL," +
                "'los90reaction' REAL," +
                "'los135reaction'    REAL, " +
                " 'los180reaction'    REAL," +
                "'los225reaction'    REAL," +
                "'los270reaction'    REAL," +
                "'los315reaction'    REAL, " +
                " 'los0max'   REAL," +
                "'los45max'  REAL," +
                "'los90max'  REAL," +
                "'los135max' REAL," +
                "'los180max' REAL," +
                "'los225max' REAL," +
                "'los270max' REAL," +
                "'los315max' REAL," +
                "'los0control'   REAL, " +
                " 'los45control'  REAL," +
                "'los90control'   REAL," +
                "'los135control'  REAL," +
                "'los180control'  REAL," +
                "'los225control'  REAL," +
                "'los270control' REAL," +
                "'los315control' REAL," +
                "'rwslatslow'    REAL, " +
                " 'rwslatmed' REAL," +
                "'rwslatfast'    REAL," +
                "'rwsvertslow'   REAL," +
                "'rwsvertmed'    REAL," +
                "'rwsvertfast'   REAL);";

        dbcmd.CommandText = sql;
        dbcmd.ExecuteNonQuery();

        // All seven INSERT statements are joined into one command text and executed together with
        // a single ExecuteNonQuery.
        IDbCommand insertcmd = dbcon.CreateCommand();
        // Each row sets its id explicitly, one above its agerange (id 1 for agerange 0 up to id 7
        // for agerange 6), and lists its values in the table's column order.
        sql = "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(1, 0, 0.82, 1.28, 0.95, 1.25, 1.08, 0.77, 0.67, 0.79, 0.21, 0.26, 0.21, 0.37, 0.29, 0.56, 0.52, 1.42, 0.61, 0.77, 0.15, 1.03, 1.57, 1.67, 1.66, 2.08, 1.15, 1.93, 1.89, 1.9, 17.73, 12.32, 15.03, 25.89, 11.42, 14.85, 26.69, 16.39, 2.34, 3.31, 9.45, 2.35, 1.93, 3.27);";
        sql += "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(2, 1, 0.54, 0.69, 0.5, 0.72, 0.6, 1.09, 0.44, 0.72, 0.09, 0.1, 0.09, 0.15, 0.57, 1.28, 0.33, 1.42, 0.39, 0.9, 0.26, 1.01, 0.94, 1.52, 1.97, 1.69, 1.06, 1.72, 1.46, 1.9, 14.83, 15.55, 19.82, 22.7, 7.63, 17.53, 17.88, 17.38, 2.52, 3.64, 7.69, 1.54, 1.81, 3.75);";
        sql += "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(3, 2, 0.44, 0.73, 0.77, 0.94, 0.3, 0.4, 0.31, 0.39, 0.07, 0.1, 0.09, 0.15, 0.47, 0.65, 0.51, 0.9, 0.66, 1.48, 0.37, 1.39, 1.32, 1.62, 1.9, 1.9, 1.34, 2.39, 2.24, 2.43, 15.03, 11.93, 17.91, 14.97, 12.64, 18.7, 12.84, 19.77, 2.3, 3.32, 6.664, 1.95, 1.78, 3.8);";
        sql += "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(4, 3, 0.29, 0.48, 0.42, 0.58, 0.3, 0.44, 0.29, 0.38, 0.06, 0.11, 0.08, 0.11, 0.45, 0.82, 0.26, 0.67, 0.68, 0.62, 0.44, 0.9, 1.2, 1.97, 1.74, 2.04, 1.41, 1.99, 1.33, 1.99, 15.88, 12.95, 19.41, 17.05, 9.75, 16.12, 16.08, 16.81, 2.54, 3.85, 8.89, 1.42, 1.96, 4.81);";
        sql += "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(5, 4, 0.46, 0.71, 0.46, 0.81, 0.33, 0.32, 0.4, 0.81, 0.1, 0.12, 0.08, 0.13, 0.7, 0.55, 0.53, 0.56, 0.45, 1.26, 0.74, 1.45, 1.46, 1.72, 1.91, 2.22, 1.47, 2.04, 1.55, 1.32, 12.06, 15.08, 17.47, 18.5, 15.95, 16.68, 17.2, 23.58, 2.03, 3.27, 7.74, 1.63, 1.51, 2.83);";
        sql += "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(6, 5, 0.67, 0.82, 0.55, 0.95, 0.73, 0.45, 0.56, 0.84, 0.1, 0.13, 0.1, 0.16, 0.79, 1.3, 0.95, 1.64, 1.42, 0.96, 1.59, 1.68, 1.3, 1.94, 2.11, 1.52, 1.11, 1.97, 2.17, 1.38, 15.66, 21.05, 28.34, 26.14, 11.59, 21.36, 23.14, 26.93, 2.15, 4.37, 8.63, 1.89, 2.38, 3.35);";
        sql += "INSERT INTO 'MValorationPosturographyReferenceDesv'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(7, 6, 0.35, 0.7, 0.53, 0.86, 0.32, 0.68, 0.35, 0.48, 0.07, 0.1, 0.09, 0.16, 0.55, 1.41, 0.47, 0.81, 1.3, 1.13, 0.39, 0.77, 1.19, 2.2, 1.57, 1.88, 1.43, 1.77, 2.17, 1.8, 9.69, 33.68, 10.05, 32.48, 15.56, 17.93, 29.27, 18.75, 2.78, 2.83, 6.63, 2.21, 1.77, 4.41);";
        insertcmd.CommandText = sql;
        insertcmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns one object for each row, in the order SQLite returns them, or an empty list for an
    /// empty table. Unlike the two lookups below, it does not catch exceptions, so they reach the
    /// caller.
    /// </summary>
    public List<ValorationPosturographyReferenceDesv> getAll()
    {
        List<ValorationPosturographyReferenceDesv> mlist = new List<ValorationPosturographyReferenceDesv>();
        IDbCommand dbcmd = dbcon.CreateCommand();
        IDataReader reader;
        // SELECT * works with Convert only while the table keeps the column order from
        // createTable. A column inserted anywhere but the end shifts every later field.
        string sql = "SELECT * FROM MValorationPosturographyReferenceDesv";
        dbcmd.CommandText = sql;
        reader = dbcmd.ExecuteReader();
        while (reader.Read())
        {
            mlist.Add(Convert(reader));
        }
        reader.Close();
        dbcmd.Dispose();
        return mlist;
    }

    /// <summary>
    /// Returns the row for one agerange, or null if no row matches or anything throws, so null
    /// covers both cases. If several rows shared an agerange, only the first one read is returned.
    /// </summary>
    public ValorationPosturographyReferenceDesv getOneByRange(int agerangeid)
    {
        IDbCommand dbcmd = dbcon.CreateCommand();
        // The agerange value is bound through the parameter below instead of being pasted into the
        // SQL text.
        string sql = "SELECT * FROM MValorationPosturographyReferenceDesv WHERE agerange = $agerange";
        dbcmd.CommandText = sql;
        IDbDataParameter param = dbcmd.CreateParameter();
        param.DbType = DbType.Int32;
        param.ParameterName = "agerange";
        param.Value = agerangeid;
        dbcmd.Parameters.Add(param);

        try
        {
            // The using block closes the reader on both return paths, including the early null.
            using (IDataReader reader = dbcmd.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                else
                {
                    return Convert(reader);
                }
            }
        }
        catch (Exception e)
        {
            // Any exception is swallowed here and reported as null, whether it comes from a closed
            // connection, a missing table or a failed conversion.
            return null;
        }
    }

    /// <summary>
    /// Reads one column of the agerange's row by position, so index must follow createTable's
    /// order. For example, 2 gives romberg01antepos, 14 gives los0reaction and 43 gives
    /// rwsvertfast. Returns 0 when no row matches and when anything throws, including an index
    /// outside 0 to 43, so a stored 0 and a failure look the same.
    /// </summary>
    public float getOneValueByRange(int agerangeid, int index)
    {
        IDbCommand dbcmd = dbcon.CreateCommand();
        string sql = "SELECT * FROM MValorationPosturographyReferenceDesv WHERE agerange = $agerange";
        dbcmd.CommandText = sql;
        IDbDataParameter param = dbcmd.CreateParameter();
        param.DbType = DbType.Int32;
        param.ParameterName = "agerange";
        param.Value = agerangeid;
        dbcmd.Parameters.Add(param);
        try
        {
            using (IDataReader reader = dbcmd.ExecuteReader())
            {
                if (!reader.Read())
                {
                    // A missing agerange gives 0 rather than null, because the return type is a
                    // non-nullable float.
                    return 0;
                }
                else
                {
                    // Reads only the first matching row, with index counted from 0 at the id
                    // column.
                    return reader.GetFloat(index);
                }
            }
        }
        catch (Exception e)
        {
            // Every exception collapses to 0, the same value as a missing row.
            return 0;
        }
    }

    /// <summary>
    /// Turns the reader's current row into an object by reading columns 0 to 43 in sequence. The
    /// caller must already have called Read and got true. Object initializer assignments run in the
    /// order written, so ind++ matches column positions only while this list mirrors the table's
    /// column list one for one.
    /// </summary>
    private ValorationPosturographyReferenceDesv Convert(IDataReader reader)
    {
        int ind = 0;
        return new ValorationPosturographyReferenceDesv()
        {
            id = reader.GetInt32(ind++),//With this ind++ we do not need to order the data in database, because we give the data with the column position in the table.
            agerange = reader.GetInt32(ind++),
            romberg01antepos = reader.GetFloat(ind++),
            romberg02antepos = reader.GetFloat(ind++),
            romberg03antepos = reader.GetFloat(ind++),
            romberg04antepos = reader.GetFloat(ind++),
            romberg01medio = reader.GetFloat(ind++),
            romberg02medio = reader.GetFloat(ind++),
            romberg03medio = reader.GetFloat(ind++),
            romberg04medio = reader.GetFloat(ind++),
            romberg01speed = reader.GetFloat(ind++),
            romberg02speed = reader.GetFloat(ind++),
            romberg03speed = reader.GetFloat(ind++),
            romberg04speed = reader.GetFloat(ind++),
            los0reaction = reader.GetFloat(ind++),
            los45reaction = reader.GetFloat(ind++),
            los90reaction = reader.GetFloat(ind++),
            los135reaction = reader.GetFloat(ind++),
            los180reaction = reader.GetFloat(ind++),
            los225reaction = reader.GetFloat(ind++),
            los270reaction = reader.GetFloat(ind++),
            los315reaction = reader.GetFloat(ind++),
            los0max = reader.GetFloat(ind++),
            los45max = reader.GetFloat(ind++),
            los90max = reader.GetFloat(ind++),
            los135max = reader.GetFloat(ind++),
            los180max = reader.GetFloat(ind++),
            los225max = reader.GetFloat(ind++),
            los270max = reader.GetFloat(ind++),
            los315max = reader.GetFloat(ind++),
            los0control = reader.GetFloat(ind++),
            los45control = reader.GetFloat(ind++),
            los90control = reader.GetFloat(ind++),
            los135control = reader.GetFloat(ind++),
            los180control = reader.GetFloat(ind++),
            los225control = reader.GetFloat(ind++),
            los270control = reader.GetFloat(ind++),
            los315control = reader.GetFloat(ind++),
            rwslatslow = reader.GetFloat(ind++),
            rwslatmed = reader.GetFloat(ind++),
            rwslatfast = reader.GetFloat(ind++),
            rwsvertslow = reader.GetFloat(ind++),
            rwsvertmed = reader.GetFloat(ind++),
            rwsvertfast = reader.GetFloat(ind++),
        };
    }
}
