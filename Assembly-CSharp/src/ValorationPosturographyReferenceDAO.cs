/*
 * Stores and reads a reference table of posturography values, one row per age range, through a
 * connection the caller owns. createTable must run before any reader: on first use it creates the
 * 44-column table and seeds seven rows with ids and age ranges 1 to 7. getAll, getOneByRange and
 * getOneValueByRange each issue a SELECT * and depend on the column order fixed by the CREATE
 * TABLE statement. Convert maps a row to an object by position, while getOneValueByRange hands the
 * caller a raw column ordinal instead. The lookup methods return null or 0 rather than throwing
 * when nothing matches or the query fails.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;

/// <summary>
/// Holds no state beyond the connection, so each call builds and runs its own commands.
/// </summary>
public class ValorationPosturographyReferenceDAO
{
	/// <summary>
	/// Never opened or closed here; it must already be open before any method is called.
	/// </summary>
	private IDbConnection dbcon;

	public ValorationPosturographyReferenceDAO(IDbConnection dbcon)
	{
		this.dbcon = dbcon;
	}

	/// <summary>
	/// Seeding happens only inside the existence check, so the fixed ids 1 to 7 are inserted once
	/// and later calls never hit a primary key clash.
	/// </summary>
	public void createTable()
	{
		// If the table exists, even empty or with other rows, nothing is created or inserted.
		if (!dbconnection.TableExists("MValorationPosturographyReference"))
		{
			// Declares id, agerange and then 42 REAL columns: 4 antepos, 4 medio and 4 speed
			// Romberg values, 8 each of los reaction, max and control at 45-degree steps, and 6
			// rws values. Convert and the ordinals given to getOneValueByRange both follow exactly
			// this order.
			string cmdText = "CREATE TABLE IF NOT EXISTS 'MValorationPosturographyReference' ('id'    INTEGER PRIMARY KEY AUTOINCREMENT, 'agerange'  INTEGER, 'romberg01antepos'  REAL,\t'romberg02antepos'  REAL,\t'romberg03antepos'  REAL,\t'romberg04antepos'  REAL,\t'romberg01medio'    REAL,\t'romberg02medio'    REAL,\t'romberg03medio'    REAL,\t'romberg04medio'    REAL,\t'romberg01speed'    REAL,\t'romberg02speed'    REAL,\t'romberg03speed'    REAL,\t'romberg04speed'    REAL,\t'los0reaction'  REAL,\t'los45reaction' REAL,\t'los90reaction' REAL,\t'los135reaction'    REAL,\t'los180reaction'    REAL,\t'los225reaction'    REAL,\t'los270reaction'    REAL,\t'los315reaction'    REAL,\t'los0max'   REAL,\t'los45max'  REAL,'los90max'  REAL,'los135max' REAL,\t'los180max' REAL,\t'los225max' REAL,\t'los270max' REAL,\t'los315max' REAL,\t'los0control'   REAL,\t'los45control'  REAL,\t'los90control'  REAL,\t'los135control' REAL,\t'los180control' REAL,\t'los225control' REAL,\t'los270control' REAL,\t'los315control' REAL,'rwslatslow'    REAL,\t'rwslatmed' REAL,\t'rwslatfast'    REAL,\t'rwsvertslow'   REAL,\t'rwsvertmed'    REAL,\t'rwsvertfast'   REAL)";
			IDbCommand dbCommand = dbcon.CreateCommand();
			dbCommand.CommandText = cmdText;
			dbCommand.ExecuteNonQuery();
			// The seven INSERT statements below are joined, each ending in a semicolon, and sent
			// as one command text, so all seven rows depend on the provider running every
			// statement in a single ExecuteNonQuery.
			IDbCommand dbCommand2 = dbcon.CreateCommand();
			// Each row sets agerange equal to id, so getOneByRange(n) and id n name the same row
			// for n from 1 to 7.
			cmdText = "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(1, 1, 0.82, 1.28, 0.95, 1.25, 1.08, 0.77, 0.67, 0.79, 0.21, 0.26, 0.21, 0.37, 1.38, 1.07, 1.32, 1.2, 0.94, 1.24, 1.04, 1.18, 8.24, 10.77, 13.51, 9.82, 7.83, 9.62, 13.52, 10.78, 69.87, 87.79, 74.52, 65.9, 63.55, 79.88, 79.23, 79.72, 12.31, 14.83, 28.87, 7.68, 7.82, 10.03);";
			cmdText += "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(2, 2, 1.76, 2.4, 2.22, 3.06, 1.04, 1.32, 1.22, 1.52, 0.34, 0.51, 0.42, 0.65, 0.87, 1.43, 1.06, 1.16, 0.72, 0.97, 0.93, 1.12, 8.89, 11.4, 13.92, 9.08, 7.05, 9.08, 13.93, 12.07, 68.93, 78.43, 62.21, 68.82, 60.28, 70.2, 79.73, 73.06, 13.21, 17.13, 30.84, 7.76, 8.01, 13.61);";
			cmdText += "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(3, 3, 1.66, 2.38, 2.1, 3.27, 0.81, 1.0, 0.93, 1.32, 0.33, 0.46, 0.36, 0.59, 1.18, 1.0, 1.31, 1.05, 0.98, 1.7, 1.06, 1.54, 8.47, 11.04, 13.29, 9.14, 6.8, 8.75, 12.91, 11.61, 72.18, 86.39, 67.32, 77.59, 63.2, 74.97, 85.39, 63.14, 13.32, 15.69, 30.65, 8.14, 8.23, 12.72);";
			cmdText += "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(4, 4, 1.44, 1.84, 1.83, 2.69, 0.85, 0.97, 0.99, 1.19, 0.3, 0.42, 0.37, 0.57, 1.21, 1.01, 1.26, 1.005, 1.05, 1.04, 1.01, 1.05, 8.62, 11.07, 13.55, 8.82, 6.21, 8.45, 13.08, 11.46, 73.14, 85.85, 62.44, 76.57, 59.68, 83.94, 85.2, 79.14, 13.64, 17.04, 28.27, 8.02, 8.14, 12.28);";
			cmdText += "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(5, 5, 1.76, 2.59, 2.12, 3.6, 0.9, 0.97, 1.02, 1.38, 0.38, 0.55, 0.41, 0.69, 1.11, 1.07, 1.51, 1.1, 1.14, 1.56, 1.43, 1.4, 8.01, 11.08, 13.76, 8.43, 6.62, 8.73, 13.69, 10.59, 71.93, 85.27, 75.45, 75.06, 55.87, 73.76, 83.23, 66.64, 13.29, 18.25, 27.38, 7.44, 7.94, 11.35);";
			cmdText += "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(6, 6, 2.06, 2.71, 2.43, 3.84, 1.12, 1.19, 1.54, 1.9, 0.42, 0.55, 0.48, 0.75, 1.22, 1.55, 1.79, 1.38, 1.42, 1.82, 1.31, 2.16, 6.65, 9.09, 11.55, 7.13, 5.56, 7.01, 11.36, 8.49, 69.34, 74.38, 66.0, 66.26, 60.71, 64.2, 80.42, 64.68, 13.31, 17.67, 26.47, 6.86, 7.07, 9.47);";
			cmdText += "INSERT INTO 'MValorationPosturographyReference'('id', 'agerange', 'romberg01antepos', 'romberg02antepos', 'romberg03antepos', 'romberg04antepos', 'romberg01medio', 'romberg02medio', 'romberg03medio', 'romberg04medio', 'romberg01speed', 'romberg02speed', 'romberg03speed', 'romberg04speed', 'los0reaction', 'los45reaction', 'los90reaction', 'los135reaction', 'los180reaction', 'los225reaction', 'los270reaction', 'los315reaction', 'los0max', 'los45max', 'los90max', 'los135max', 'los180max', 'los225max', 'los270max', 'los315max', 'los0control', 'los45control', 'los90control', 'los135control', 'los180control', 'los225control', 'los270control', 'los315control', 'rwslatslow', 'rwslatmed', 'rwslatfast', 'rwsvertslow', 'rwsvertmed', 'rwsvertfast') VALUES(7, 7, 1.87, 2.95, 2.6, 4.34, 0.97, 1.24, 1.18, 1.73, 0.43, 0.58, 0.52, 0.82, 1.74, 2.03, 1.52, 0.75, 2.11, 1.59, 1.45, 1.32, 6.18, 8.35, 11.32, 5.83, 4.5, 5.58, 10.15, 7.96, 58.61, 62.21, 77.67, 70.91, 62.56, 73.57, 78.33, 72.5, 13.39, 16.93, 26.08, 7.67, 7.76, 10.55);";
			dbCommand2.CommandText = cmdText;
			dbCommand2.ExecuteNonQuery();
		}
	}

	/// <summary>
	/// Returns a new list with one object per row, in whatever order the database yields, since the
	/// query has no ORDER BY; an empty table gives an empty list.
	/// </summary>
	public List<ValorationPosturographyReference> getAll()
	{
		List<ValorationPosturographyReference> list = new List<ValorationPosturographyReference>();
		
		IDbCommand dbCommand = dbcon.CreateCommand();
			
		IDataReader reader;
		// SELECT * is needed because Convert reads columns by position, not by name.
		string sqlQuery = "SELECT * FROM MValorationPosturographyReference";
		dbCommand.CommandText = sqlQuery;
		reader = dbCommand.ExecuteReader();
		// Each row is converted before Read advances, because Convert reads from the reader's
		// current row.
		while (reader.Read())
		{
			list.Add(Convert(reader));
		}
		reader.Close();
		dbCommand.Dispose();
		
		return list;
	}
	
	/// <summary>
	/// Returns only the first row whose agerange matches, or null when no row matches or when
	/// running or converting the query throws for any reason.
	/// </summary>
	public ValorationPosturographyReference getOneByRange(int agerangeid)
	{
		IDbCommand dbCommand = dbcon.CreateCommand();
		// The value is bound as a parameter instead of being pasted into the SQL text.
		string sqlQuery = "SELECT * FROM MValorationPosturographyReference WHERE agerange = $agerange";
		dbCommand.CommandText = sqlQuery;
		IDbDataParameter parameter = dbCommand.CreateParameter();
		parameter.DbType = DbType.String;
		parameter.ParameterName = "agerange";
		parameter.Value = agerangeid;
		dbCommand.Parameters.Add(parameter);
		
		// The catch turns every failure into null, so a caller cannot tell a missing row from a
		// broken query.
		try{
			using (IDataReader reader = dbCommand.ExecuteReader())
			{
				// With no matching row, for example agerangeid 8 against the seeded data, the
				// result is null.
				if(!reader.Read())
				{
					return null;
				}
				// Column 0 is id, so this logs the id of the matched row before converting it.
				Debug.Log(reader.GetInt32(0));
				return Convert(reader);
			}
		}catch (System.Exception){
			return null;
		}
	}

	/// <summary>
	/// Looks up the same row as getOneByRange but reads a single column by its 0-based ordinal.
	/// Ordinals follow the CREATE TABLE order: 0 is id, 1 agerange, 2 to 13 the Romberg values, 14
	/// to 21 los reaction, 22 to 29 los max, 30 to 37 los control and 38 to 43 the rws values. For
	/// agerangeid 1 and index 22 the seeded row gives los0max, 8.24.
	/// </summary>
	public float getOneValueByRange(int agerangeid, int index)
	{
		IDbCommand dbCommand = dbcon.CreateCommand();
		// The query text and parameter setup repeat getOneByRange so both methods match rows the
		// same way.
		string sqlQuery = "SELECT * FROM MValorationPosturographyReference WHERE agerange = $agerange";
		dbCommand.CommandText = sqlQuery;
		IDbDataParameter parameter = dbCommand.CreateParameter();
		parameter.DbType = DbType.String;
		parameter.ParameterName = "agerange";
		parameter.Value = agerangeid;
		dbCommand.Parameters.Add(parameter);

		try
		{
			using (IDataReader reader = dbCommand.ExecuteReader())
			{
				// A missing row yields 0, which looks the same as a stored value of 0.
				if (!reader.Read())
				{
					return 0;
				}
				// An index outside 0 to 43 makes the reader throw, and the catch below turns that
				// into 0 as well.
				return reader.GetFloat(index);
			}
		}
		catch (System.Exception)
		{
			// Every failure, including a bad ordinal, gives the same 0 as a missing row.
			return 0;
		}
		finally
		{
			// Runs after either return path, so the command is disposed whether a value, 0 or an
			// exception came out of the try.
			dbCommand.Dispose();
		}
	}
	/// <summary>
	/// Builds one object from the reader's current row, so the caller must have called Read and got
	/// true first. The initializer's assignment order is the column order: if a column is added,
	/// removed or moved in the table, every later field silently takes its neighbour's value.
	/// </summary>
	private ValorationPosturographyReference Convert(IDataReader reader)
	{
		// Post-increment means the first read uses ordinal 0 (id) and the last uses 43
		// (rwsvertfast).
		int i = 0;

		// Object initializer assignments run top to bottom, which is what keeps i in step with the
		// field list.
		return new ValorationPosturographyReference()
		{
			id = reader.GetInt32(i++),
			agerange = reader.GetInt32(i++),
			romberg01antepos = reader.GetFloat(i++),
			romberg02antepos = reader.GetFloat(i++),
			romberg03antepos = reader.GetFloat(i++),
			romberg04antepos = reader.GetFloat(i++),
			romberg01medio = reader.GetFloat(i++),
			romberg02medio = reader.GetFloat(i++),
			romberg03medio = reader.GetFloat(i++),
			romberg04medio = reader.GetFloat(i++),
			romberg01speed = reader.GetFloat(i++),
			romberg02speed = reader.GetFloat(i++),

			romberg03speed = reader.GetFloat(i++),
			romberg04speed = reader.GetFloat(i++),
			los0reaction = reader.GetFloat(i++),
			los45reaction = reader.GetFloat(i++),
			los90reaction = reader.GetFloat(i++),
			los135reaction = reader.GetFloat(i++),
			los180reaction = reader.GetFloat(i++),
			los225reaction = reader.GetFloat(i++),
			los270reaction = reader.GetFloat(i++),
			los315reaction = reader.GetFloat(i++),
			los0max = reader.GetFloat(i++),
			los45max = reader.GetFloat(i++),
			los90max = reader.GetFloat(i++),
			los135max = reader.GetFloat(i++),
			los180max = reader.GetFloat(i++),
			los225max = reader.GetFloat(i++),
			los270max = reader.GetFloat(i++),
			los315max = reader.GetFloat(i++),
			los0control = reader.GetFloat(i++),
			los45control = reader.GetFloat(i++),
			los90control = reader.GetFloat(i++),
			los135control = reader.GetFloat(i++),
			los180control = reader.GetFloat(i++),
			los225control = reader.GetFloat(i++),
			los270control = reader.GetFloat(i++),
			los315control = reader.GetFloat(i++),
			rwslatslow = reader.GetFloat(i++),
			rwslatmed = reader.GetFloat(i++),
			rwslatfast = reader.GetFloat(i++),
			rwsvertslow = reader.GetFloat(i++),
			rwsvertmed = reader.GetFloat(i++),
			rwsvertfast = reader.GetFloat(i++),
		};
	}
}
