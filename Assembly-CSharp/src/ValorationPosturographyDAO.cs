/*
 * Stores and reads posturography assessment rows in the ValorationPosturography table, plus
 * session bookkeeping in the Session table, over one IDbConnection passed in at construction. A
 * row is created by addPatientRegister. Its returned id is then passed to the Romberg, LoS and RWS
 * update methods and to setSession, setRawData and setExerciseDone, and each of these fills its
 * own group of columns with an UPDATE keyed on that id. getAllByPatient rebuilds whole
 * ValorationPosturography objects by reading columns by position. The getAll* column methods read
 * one fixed column index from every row, so both depend on the table's column order. The session
 * methods either query Session directly or delegate to a SessionDAO built on the same connection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Data;

public class ValorationPosturographyDAO
{
	/// <summary>
	/// Every method creates its commands from this connection, and none of them opens or closes it.
	/// The caller owns the connection's lifetime and must have it open before calling any method
	/// here.
	/// </summary>
	private IDbConnection dbcon;

	public ValorationPosturographyDAO(IDbConnection dbcon)
	{
		this.dbcon = dbcon;
	}

	/// <summary>
	/// Returns every row whose patientid matches the given patient, newest first because it sorts
	/// by id descending. If nothing matches, the loop never runs and the returned list is empty.
	/// </summary>
	public List<ValorationPosturography> getAllByPatient(Patient patient)
	{
		List<ValorationPosturography> list = new List<ValorationPosturography>();
		IDbCommand dbcmd = dbcon.CreateCommand();


		string sqlComand = "SELECT * FROM ValorationPosturography WHERE patientid = $id ORDER BY id DESC";
		dbcmd.CommandText = sqlComand;
		IDbDataParameter param = dbcmd.CreateParameter();
        param.DbType = DbType.String;
        param.ParameterName = "id";
        // The patient's id is bound as a parameter named to match $id in the SQL text.
        param.Value = patient.id;
        dbcmd.Parameters.Add(param);
        
		IDataReader reader = dbcmd.ExecuteReader();
		// One PatientDAO on the same connection is created before the loop and reused for every
		// row.
		PatientDAO patientDAO = new PatientDAO (dbcon);
		while (reader.Read()) {
			// i walks the columns in table order, starting again from 0 for each row. Every read
			// below must stay at its column's exact position: inserting, removing or reordering
			// one read shifts every field after it.
			int i = 0;
			ValorationPosturography valoration = new ValorationPosturography ();
			valoration.id = reader.GetInt32(i++);
			// The Patient is looked up again by id for each row, which runs a separate query per
			// row while this reader is still open. It does not reuse the object passed in.
			valoration.patient = patientDAO.getOne (patient.id);
			// Column 1 is stepped over without being read, because the patient comes from the
			// lookup above. After this step i is 2, so date is read from column 2.
			i++;
			// date is converted with ToString rather than a typed getter, and notes is read the
			// same way a few lines below.
			valoration.date = reader[i++].ToString();
			valoration.height = reader.GetInt32 (i++);
			valoration.weight = reader.GetInt32 (i++);
			valoration.notes = reader [i++].ToString ();
			// Columns 6 to 9 hold the four Romberg repetition counts. Columns 10 to 29 follow as
			// three groups of four floats (antepos, medio, speed) and then four copx/copy pairs.
			valoration.romberg01reps = reader.GetInt32 (i++);
			valoration.romberg02reps = reader.GetInt32 (i++);
			valoration.romberg03reps = reader.GetInt32 (i++);
			valoration.romberg04reps = reader.GetInt32 (i++);
			// This is column 10, the same index that getAllRomberg01MaxAntepos reads. Each getAll*
			// method's index must match the position of its field in this read sequence.
			valoration.romberg01antepos = reader.GetFloat(i++);
			valoration.romberg02antepos = reader.GetFloat(i++);
			valoration.romberg03antepos = reader.GetFloat(i++);
			valoration.romberg04antepos = reader.GetFloat(i++);
			valoration.romberg01medio = reader.GetFloat(i++);
			valoration.romberg02medio = reader.GetFloat(i++);
			valoration.romberg03medio = reader.GetFloat(i++);
			valoration.romberg04medio = reader.GetFloat(i++);
			valoration.romberg01speed = reader.GetFloat(i++);
			valoration.romberg02speed = reader.GetFloat(i++);
			valoration.romberg03speed = reader.GetFloat(i++);
			valoration.romberg04speed = reader.GetFloat(i++);
			// The centre-of-pressure values are stored per test as interleaved x/y pairs: 01 uses
			// columns 22 and 23, 02 uses 24 and 25, 03 uses 26 and 27, and 04 uses 28 and 29.
			valoration.romberg01copx = reader.GetFloat(i++);
			valoration.romberg01copy = reader.GetFloat(i++);
			valoration.romberg02copx = reader.GetFloat(i++);
			valoration.romberg02copy = reader.GetFloat(i++);
			valoration.romberg03copx = reader.GetFloat(i++);
			valoration.romberg03copy = reader.GetFloat(i++);
			valoration.romberg04copx = reader.GetFloat(i++);
			valoration.romberg04copy = reader.GetFloat(i++);
			// Each LoS group has eight entries in the angle order 0, 45, …, 315, the same order as
			// strAngle in addLoSRegister. Reaction times are in columns 30–37, max values in
			// 38–45, and control values in 46–53.
			valoration.los0reaction = reader.GetFloat(i++);
			valoration.los45reaction = reader.GetFloat(i++);
			valoration.los90reaction = reader.GetFloat(i++);
			valoration.los135reaction = reader.GetFloat(i++);
			valoration.los180reaction = reader.GetFloat(i++);
			valoration.los225reaction = reader.GetFloat(i++);
			valoration.los270reaction = reader.GetFloat(i++);
			valoration.los315reaction = reader.GetFloat(i++);
			valoration.los0max = reader.GetFloat(i++);
			valoration.los45max = reader.GetFloat(i++);
			valoration.los90max = reader.GetFloat(i++);
			valoration.los135max = reader.GetFloat(i++);
			valoration.los180max = reader.GetFloat(i++);
			valoration.los225max = reader.GetFloat(i++);
			valoration.los270max = reader.GetFloat(i++);
			valoration.los315max = reader.GetFloat(i++);
			// The control columns hold what addLoSRegister wrote: each direction value multiplied
			// by 100 and rounded to a whole number.
			valoration.los0control = reader.GetFloat(i++);
			valoration.los45control = reader.GetFloat(i++);
			valoration.los90control = reader.GetFloat(i++);
			valoration.los135control = reader.GetFloat(i++);
			valoration.los180control = reader.GetFloat(i++);
			valoration.los225control = reader.GetFloat(i++);
			valoration.los270control = reader.GetFloat(i++);
			valoration.los315control = reader.GetFloat(i++);
			// Columns 54 to 59 hold the six RWS values in this order: lateral slow, med and fast,
			// then vertical slow, med and fast. getAllRWSHorizontalSlow through
			// getAllRWSVerticalFast read 54 to 59 in the same order.
			valoration.rwslatslow = reader.GetFloat(i++);
			valoration.rwslatmed = reader.GetFloat(i++);
			valoration.rwslatfast = reader.GetFloat(i++);
			valoration.rwsvertslow = reader.GetFloat(i++);
			valoration.rwsvertmed = reader.GetFloat(i++);
			valoration.rwsvertfast = reader.GetFloat(i++);
			// Columns 60, 61 and 62 end the row with exercise, session and rawData, so one full
			// row read uses 63 columns.
			valoration.exercise = reader.GetInt32(i++);
			valoration.session = reader.GetInt32(i++);
			valoration.rawData =  reader.GetString(i++);
			list.Add(valoration);

		}
		// The reader is closed after the last row has been read, and only then is the list
		// returned.
		reader.Close();

		return list;

	}

	/// <summary>
	/// Reads column 10 (romberg01antepos in getAllByPatient's order) from every row, oldest id
	/// first. An empty table gives an empty list.
	/// </summary>
	public List<float> getAllRomberg01MaxAntepos(){
		List<float> maxAnteposList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		// There is no WHERE clause, so the list mixes every patient's rows. SELECT * makes the
		// index below depend on the table's column order.
		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			// Each row adds exactly one value, so list index k matches the k-th row by ascending
			// id, just as in every other getAll* method here.
			maxAnteposList.Add(reader.GetFloat (10));
		}
		reader.Close();
			
		return maxAnteposList;
	}

	/// <summary>
	/// Same pattern as getAllRomberg01MaxAntepos, reading column 11, which getAllByPatient assigns
	/// to romberg02antepos.
	/// </summary>
	public List<float> getAllRomberg02MaxAntepos(){
		List<float> maxAnteposList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxAnteposList.Add(reader.GetFloat (11));
		}
		reader.Close();

		return maxAnteposList;
	}
	/// <summary>
	/// Same pattern, reading column 12, the romberg03antepos position.
	/// </summary>
	public List<float> getAllRomberg03MaxAntepos(){
		List<float> maxAnteposList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxAnteposList.Add(reader.GetFloat (12));
		}
		reader.Close();

		return maxAnteposList;
	}
	/// <summary>
	/// Same pattern, reading column 13, the romberg04antepos position and the last of the antepos
	/// group.
	/// </summary>
	public List<float> getAllRomberg04MaxAntepos(){
		List<float> maxAnteposList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxAnteposList.Add(reader.GetFloat (13));
		}
		reader.Close();

		return maxAnteposList;
	}
	/// <summary>
	/// Reads column 14, which getAllByPatient assigns to romberg01medio, from all rows in ascending
	/// id order.
	/// </summary>
	public List<float> getAllRomberg01MaxMedio(){
		List<float> maxMedioList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxMedioList.Add(reader.GetFloat (14));
		}
		reader.Close();

		return maxMedioList;
	}

	/// <summary>
	/// Same pattern, reading column 15, the romberg02medio position.
	/// </summary>
	public List<float> getAllRomberg02MaxMedio(){
		List<float> maxMedioList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxMedioList.Add(reader.GetFloat (15));
		}
		reader.Close();

		return maxMedioList;
	}
	/// <summary>
	/// Same pattern, reading column 16, the romberg03medio position.
	/// </summary>
	public List<float> getAllRomberg03MaxMedio(){
		List<float> maxMedioList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxMedioList.Add(reader.GetFloat (16));
		}
		reader.Close();

		return maxMedioList;
	}
	/// <summary>
	/// Same pattern, reading column 17, the romberg04medio position.
	/// </summary>
	public List<float> getAllRomberg04MaxMedio(){
		List<float> maxMedioList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			maxMedioList.Add(reader.GetFloat (17));
		}
		reader.Close();

		return maxMedioList;
	}
	/// <summary>
	/// Reads column 18, which getAllByPatient assigns to romberg01speed, from all rows in ascending
	/// id order.
	/// </summary>
	public List<float> getAllRomberg01Speed(){
		List<float> speedLise = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			speedLise.Add(reader.GetFloat (18));
		}
		reader.Close();

		return speedLise;
	}

	/// <summary>
	/// Same pattern, reading column 19, the romberg02speed position.
	/// </summary>
	public List<float> getAllRomberg02Speed(){
		List<float> speedLise = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			speedLise.Add(reader.GetFloat (19));
		}
		reader.Close();

		return speedLise;
	}

	/// <summary>
	/// Same pattern, reading column 20, the romberg03speed position.
	/// </summary>
	public List<float> getAllRomberg03Speed(){
		List<float> speedLise = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			speedLise.Add(reader.GetFloat (20));
		}
		reader.Close();

		return speedLise;
	}
	/// <summary>
	/// Same pattern, reading column 21, the romberg04speed position and the last speed column.
	/// </summary>
	public List<float> getAllRomberg04Speed(){
		List<float> speedLise = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			speedLise.Add(reader.GetFloat (21));
		}
		reader.Close();

		return speedLise;
	}

	/// <summary>
	/// The LoS reaction columns start at 30. In getAllByPatient, i reaches 30 at los0reaction, so
	/// these fixed indices must be kept in step with that read order.
	/// </summary>
	public List<float> getAllLoS0Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			// The lists from different getAll* calls line up index by index, because each reads
			// all rows sorted the same way. That holds only if no row is added between the calls.
			losReactionList.Add(reader.GetFloat (30));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 31, los45reaction.
	/// </summary>
	public List<float> getAllLoS45Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (31));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 32, los90reaction.
	/// </summary>
	public List<float> getAllLoS90Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (32));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 33, los135reaction.
	/// </summary>
	public List<float> getAllLoS135Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (33));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 34, los180reaction.
	/// </summary>
	public List<float> getAllLoS180Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (34));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 35, los225reaction.
	/// </summary>
	public List<float> getAllLoS225Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (35));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 36, los270reaction.
	/// </summary>
	public List<float> getAllLoS270Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (36));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Same pattern, reading column 37, los315reaction, the last reaction column.
	/// </summary>
	public List<float> getAllLoS315Reaction(){
		List<float> losReactionList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losReactionList.Add(reader.GetFloat (37));
		}
		reader.Close();

		return losReactionList;
	}

	/// <summary>
	/// Reads column 38, los0max, the first of the eight max columns, from every row in ascending id
	/// order.
	/// </summary>
	public List<float> getAllLoS0Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (38));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 39, los45max.
	/// </summary>
	public List<float> getAllLoS45Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (39));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 40, los90max.
	/// </summary>
	public List<float> getAllLoS90Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (40));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 41, los135max.
	/// </summary>
	public List<float> getAllLoS135Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (41));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 42, los180max.
	/// </summary>
	public List<float> getAllLoS180Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (42));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 43, los225max.
	/// </summary>
	public List<float> getAllLoS225Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (43));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 44, los270max.
	/// </summary>
	public List<float> getAllLoS270Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (44));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Same pattern, reading column 45, los315max, the last max column.
	/// </summary>
	public List<float> getAllLoS315Max(){
		List<float> losMaxList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losMaxList.Add(reader.GetFloat (45));
		}
		reader.Close();

		return losMaxList;
	}

	/// <summary>
	/// Reads column 46, los0control. addLoSRegister stores these values scaled by 100 and rounded,
	/// so a stored 73 came from 0.73-something.
	/// </summary>
	public List<float> getAllLoS0Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (46));
		}
		reader.Close();

		return losControlList;
	}

	/// <summary>
	/// Same pattern, reading column 47, los45control.
	/// </summary>
	public List<float> getAllLoS45Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (47));
		}
		reader.Close();

		return losControlList;
	}

	/// <summary>
	/// Same pattern, reading column 48, los90control.
	/// </summary>
	public List<float> getAllLoS90Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (48));
		}
		reader.Close();

		return losControlList;
	}

	/// <summary>
	/// Same pattern, reading column 49, los135control.
	/// </summary>
	public List<float> getAllLoS135Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (49));
		}
		reader.Close();

		return losControlList;
	}
	/// <summary>
	/// Same pattern, reading column 50, los180control.
	/// </summary>
	public List<float> getAllLoS180Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (50));
		}
		reader.Close();

		return losControlList;
	}
	/// <summary>
	/// Same pattern, reading column 51, los225control.
	/// </summary>
	public List<float> getAllLoS225Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (51));
		}
		reader.Close();

		return losControlList;
	}

	/// <summary>
	/// Same pattern, reading column 52, los270control.
	/// </summary>
	public List<float> getAllLoS270Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (52));
		}
		reader.Close();

		return losControlList;
	}

	/// <summary>
	/// Same pattern, reading column 53, los315control, the last LoS column.
	/// </summary>
	public List<float> getAllLoS315Control(){
		List<float> losControlList = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			losControlList.Add(reader.GetFloat (53));
		}
		reader.Close();

		return losControlList;
	}

	/// <summary>
	/// Reads column 54, rwslatslow, which addRWSRegister fills with a scaled, rounded value.
	/// Horizontal here corresponds to the lat columns.
	/// </summary>
	public List<float> getAllRWSHorizontalSlow(){
		List<float> rwsHorizontalSlow = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			rwsHorizontalSlow.Add(reader.GetFloat (54));
		}
		reader.Close();

		return rwsHorizontalSlow;
	}

	/// <summary>
	/// Same pattern, reading column 55, rwslatmed.
	/// </summary>
	public List<float> getAllRWSHorizontalMed(){
		List<float> rwsHorizontalMed = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			rwsHorizontalMed.Add(reader.GetFloat (55));
		}
		reader.Close();

		return rwsHorizontalMed;
	}

	/// <summary>
	/// Same pattern, reading column 56, rwslatfast.
	/// </summary>
	public List<float> getAllRWSHorizontalFast(){
		List<float> rwsHorizontalFast = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			rwsHorizontalFast.Add(reader.GetFloat (56));
		}
		reader.Close();

		return rwsHorizontalFast;
	}

	/// <summary>
	/// Reads column 57, rwsvertslow, the first of the three vertical RWS columns.
	/// </summary>
	public List<float> getAllRWSVerticalSlow(){
		List<float> rwsVerticalSlow = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			rwsVerticalSlow.Add(reader.GetFloat (57));
		}
		reader.Close();

		return rwsVerticalSlow;
	}

	/// <summary>
	/// Same pattern, reading column 58, rwsvertmed.
	/// </summary>
	public List<float> getAllRWSVerticalMed(){
		List<float> rwsVerticalMed = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			rwsVerticalMed.Add(reader.GetFloat (58));
		}
		reader.Close();

		return rwsVerticalMed;
	}

	/// <summary>
	/// Same pattern, reading column 59, rwsvertfast, the last RWS column before exercise and
	/// session.
	/// </summary>
	public List<float> getAllRWSVerticalFast(){
		List<float> rwsVerticalFast = new List<float>();
		IDbCommand dbcmd = dbcon.CreateCommand();

		string sqlComand = "SELECT * FROM ValorationPosturography ORDER BY id ASC";
		dbcmd.CommandText = sqlComand;

		IDataReader reader = dbcmd.ExecuteReader();

		while (reader.Read ()) {
			rwsVerticalFast.Add(reader.GetFloat (59));
		}
		reader.Close();

		return rwsVerticalFast;
	}

	/// <summary>
	/// Inserts a new row with only patientid, date, height, weight and notes set, and returns its
	/// id. That id is what the add*Register and set* methods expect as their id argument. The other
	/// columns keep whatever the table defines until those updates run.
	/// </summary>
	public int addPatientRegister (int patientid, string date, int height, int weight, string notes) {

        IDbCommand dbcmd = dbcon.CreateCommand();
        dbcmd.CommandText = "INSERT INTO ValorationPosturography(patientid, date, height, weight, notes) "
				+ "VALUES ($patientid, $date, $height, $weight, $notes)";
        // Each of the five values is bound under a name that matches its $placeholder in the
        // INSERT text.
        IDbDataParameter paramPatient = dbcmd.CreateParameter();
        paramPatient.DbType = DbType.String;
        paramPatient.ParameterName = "patientid";
		paramPatient.Value = patientid;
        dbcmd.Parameters.Add(paramPatient);
        IDbDataParameter paramDate = dbcmd.CreateParameter();
        paramDate.DbType = DbType.String;
        paramDate.ParameterName = "date";
        paramDate.Value = date;
        dbcmd.Parameters.Add(paramDate);
        IDbDataParameter paramHeight = dbcmd.CreateParameter();
        paramHeight.DbType = DbType.String;
        paramHeight.ParameterName = "height";
        paramHeight.Value = height;
        dbcmd.Parameters.Add(paramHeight);
        IDbDataParameter paramWeight = dbcmd.CreateParameter();
        paramWeight.DbType = DbType.String;
        paramWeight.ParameterName = "weight";
        paramWeight.Value = weight;
        dbcmd.Parameters.Add(paramWeight);
        IDbDataParameter paramNotes = dbcmd.CreateParameter();
        paramNotes.DbType = DbType.String;
        paramNotes.ParameterName = "notes";
        paramNotes.Value = notes;
        dbcmd.Parameters.Add(paramNotes);

        // An INSERT returns no rows, so the new row's id is read by the next query.
        dbcmd.ExecuteScalar();

        // In SQLite, last_insert_rowid() is tracked per connection. It must run on the same
        // connection as the INSERT, with no other insert in between, or it returns another row's
        // id.
        IDbCommand UIDComand = dbcon.CreateCommand();
        UIDComand.CommandText = "SELECT last_insert_rowid()";
        // The scalar is converted through its text form, so the provider's numeric type does not
        // matter here. An id beyond int range would make int.Parse throw.
        return int.Parse(UIDComand.ExecuteScalar().ToString());
    }

	/// <summary>
	/// Writes the six romberg01 columns of row id from the given result. If no row has that id, the
	/// UPDATE matches nothing, nothing changes, and no error is raised.
	/// </summary>
	public void addRomberg01Register(int id, RombergValoration romberg01Register){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography " + "SET romberg01reps = $reps, romberg01antepos = $antepos, romberg01medio = $mediopos, romberg01speed = $speed, romberg01copx = $copx, romberg01copy = $copy "
			+ "WHERE id = $id";
		IDbDataParameter param = dbcmd.CreateParameter();
		param.DbType = DbType.String;
		param.ParameterName = "reps";
		// The repetition count is bound under the name reps. The next five values are bound as
		// Double.
		param.Value = romberg01Register.repetitions;
		dbcmd.Parameters.Add(param);
		IDbDataParameter paramAntepos = dbcmd.CreateParameter();
		paramAntepos.DbType = DbType.Double;
		paramAntepos.ParameterName = "antepos";
		paramAntepos.Value =  romberg01Register.rombergAnteposterior;
		dbcmd.Parameters.Add(paramAntepos);
		IDbDataParameter paramMediopos = dbcmd.CreateParameter();
		paramMediopos.DbType = DbType.Double;
		paramMediopos.ParameterName = "mediopos";
		paramMediopos.Value =  romberg01Register.rombergMediolateral;
		dbcmd.Parameters.Add(paramMediopos);
		IDbDataParameter paramSpeed = dbcmd.CreateParameter();
		paramSpeed.DbType = DbType.Double;
		paramSpeed.ParameterName = "speed";
		// The speed column takes rombergVelmedia.
		paramSpeed.Value =  romberg01Register.rombergVelmedia;
		dbcmd.Parameters.Add(paramSpeed);
		IDbDataParameter paramCopx = dbcmd.CreateParameter();
		paramCopx.DbType = DbType.Double;
		paramCopx.ParameterName = "copx";
		// rombergPosMedia is split into its x and y components, which go to the copx and copy
		// columns.
		paramCopx.Value =  romberg01Register.rombergPosMedia.x;
		dbcmd.Parameters.Add(paramCopx);
		IDbDataParameter paramCopy = dbcmd.CreateParameter();
		paramCopy.DbType = DbType.Double;
		paramCopy.ParameterName = "copy";
		paramCopy.Value =  romberg01Register.rombergPosMedia.y;
		dbcmd.Parameters.Add(paramCopy);
		// The row id is bound last, for the WHERE clause. Binding order does not matter because
		// every parameter is matched by name.
		IDbDataParameter paramId = dbcmd.CreateParameter();
		paramId.DbType = DbType.String;
		paramId.ParameterName = "id";
		paramId.Value = id;
		dbcmd.Parameters.Add(paramId);
		dbcmd.ExecuteNonQuery();

	}

	/// <summary>
	/// Same as addRomberg01Register but targets the romberg02 columns. The parameter names are
	/// identical across the four Romberg methods; only the column names in the SQL differ.
	/// </summary>
	public void addRomberg02Register(int id, RombergValoration romberg02Register){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography " + "SET romberg02reps = $reps, romberg02antepos = $antepos, romberg02medio = $mediopos, romberg02speed = $speed, romberg02copx = $copx, romberg02copy = $copy "
			+ "WHERE id = $id";
		IDbDataParameter param = dbcmd.CreateParameter();
		param.DbType = DbType.String;
		param.ParameterName = "reps";
		param.Value = romberg02Register.repetitions;
		dbcmd.Parameters.Add(param);
		IDbDataParameter paramAntepos = dbcmd.CreateParameter();
		paramAntepos.DbType = DbType.Double;
		paramAntepos.ParameterName = "antepos";
		paramAntepos.Value =  romberg02Register.rombergAnteposterior;
		dbcmd.Parameters.Add(paramAntepos);
		IDbDataParameter paramMediopos = dbcmd.CreateParameter();
		paramMediopos.DbType = DbType.Double;
		paramMediopos.ParameterName = "mediopos";
		paramMediopos.Value =  romberg02Register.rombergMediolateral;
		dbcmd.Parameters.Add(paramMediopos);
		IDbDataParameter paramSpeed = dbcmd.CreateParameter();
		paramSpeed.DbType = DbType.Double;
		paramSpeed.ParameterName = "speed";
		paramSpeed.Value =  romberg02Register.rombergVelmedia;
		dbcmd.Parameters.Add(paramSpeed);
		IDbDataParameter paramCopx = dbcmd.CreateParameter();
		paramCopx.DbType = DbType.Double;
		paramCopx.ParameterName = "copx";
		paramCopx.Value =  romberg02Register.rombergPosMedia.x;
		dbcmd.Parameters.Add(paramCopx);
		IDbDataParameter paramCopy = dbcmd.CreateParameter();
		paramCopy.DbType = DbType.Double;
		paramCopy.ParameterName = "copy";
		paramCopy.Value =  romberg02Register.rombergPosMedia.y;
		dbcmd.Parameters.Add(paramCopy);
		IDbDataParameter paramId = dbcmd.CreateParameter();
		paramId.DbType = DbType.String;
		paramId.ParameterName = "id";
		paramId.Value = id;
		dbcmd.Parameters.Add(paramId);
		dbcmd.ExecuteNonQuery();

	}

	/// <summary>
	/// Same as addRomberg01Register but targets the romberg03 columns of row id.
	/// </summary>
	public void addRomberg03Register(int id, RombergValoration romberg03Register){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography " + "SET romberg03reps = $reps, romberg03antepos = $antepos, romberg03medio = $mediopos, romberg03speed = $speed, romberg03copx = $copx, romberg03copy = $copy "
			+ "WHERE id = $id";
		IDbDataParameter param = dbcmd.CreateParameter();
		param.DbType = DbType.String;
		param.ParameterName = "reps";
		param.Value = romberg03Register.repetitions;
		dbcmd.Parameters.Add(param);
		IDbDataParameter paramAntepos = dbcmd.CreateParameter();
		paramAntepos.DbType = DbType.Double;
		paramAntepos.ParameterName = "antepos";
		paramAntepos.Value =  romberg03Register.rombergAnteposterior;
		dbcmd.Parameters.Add(paramAntepos);
		IDbDataParameter paramMediopos = dbcmd.CreateParameter();
		paramMediopos.DbType = DbType.Double;
		paramMediopos.ParameterName = "mediopos";
		paramMediopos.Value =  romberg03Register.rombergMediolateral;
		dbcmd.Parameters.Add(paramMediopos);
		IDbDataParameter paramSpeed = dbcmd.CreateParameter();
		paramSpeed.DbType = DbType.Double;
		paramSpeed.ParameterName = "speed";
		paramSpeed.Value =  romberg03Register.rombergVelmedia;
		dbcmd.Parameters.Add(paramSpeed);
		IDbDataParameter paramCopx = dbcmd.CreateParameter();
		paramCopx.DbType = DbType.Double;
		paramCopx.ParameterName = "copx";
		paramCopx.Value =  romberg03Register.rombergPosMedia.x;
		dbcmd.Parameters.Add(paramCopx);
		IDbDataParameter paramCopy = dbcmd.CreateParameter();
		paramCopy.DbType = DbType.Double;
		paramCopy.ParameterName = "copy";
		paramCopy.Value =  romberg03Register.rombergPosMedia.y;
		dbcmd.Parameters.Add(paramCopy);
		IDbDataParameter paramId = dbcmd.CreateParameter();
		paramId.DbType = DbType.String;
		paramId.ParameterName = "id";
		paramId.Value = id;
		dbcmd.Parameters.Add(paramId);
		dbcmd.ExecuteNonQuery();

	}

	/// <summary>
	/// Same as addRomberg01Register but targets the romberg04 columns of row id.
	/// </summary>
	public void addRomberg04Register(int id, RombergValoration romberg04Register){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography " + "SET romberg04reps = $reps, romberg04antepos = $antepos, romberg04medio = $mediopos, romberg04speed = $speed, romberg04copx = $copx, romberg04copy = $copy "
			+ "WHERE id = $id";
		IDbDataParameter param = dbcmd.CreateParameter();
		param.DbType = DbType.String;
		param.ParameterName = "reps";
		param.Value = romberg04Register.repetitions;
		dbcmd.Parameters.Add(param);
		IDbDataParameter paramAntepos = dbcmd.CreateParameter();
		paramAntepos.DbType = DbType.Double;
		paramAntepos.ParameterName = "antepos";
		paramAntepos.Value =  romberg04Register.rombergAnteposterior;
		dbcmd.Parameters.Add(paramAntepos);
		IDbDataParameter paramMediopos = dbcmd.CreateParameter();
		paramMediopos.DbType = DbType.Double;
		paramMediopos.ParameterName = "mediopos";
		paramMediopos.Value =  romberg04Register.rombergMediolateral;
		dbcmd.Parameters.Add(paramMediopos);
		IDbDataParameter paramSpeed = dbcmd.CreateParameter();
		paramSpeed.DbType = DbType.Double;
		paramSpeed.ParameterName = "speed";
		paramSpeed.Value =  romberg04Register.rombergVelmedia;
		dbcmd.Parameters.Add(paramSpeed);
		IDbDataParameter paramCopx = dbcmd.CreateParameter();
		paramCopx.DbType = DbType.Double;
		paramCopx.ParameterName = "copx";
		paramCopx.Value =  romberg04Register.rombergPosMedia.x;
		dbcmd.Parameters.Add(paramCopx);
		IDbDataParameter paramCopy = dbcmd.CreateParameter();
		paramCopy.DbType = DbType.Double;
		paramCopy.ParameterName = "copy";
		paramCopy.Value =  romberg04Register.rombergPosMedia.y;
		dbcmd.Parameters.Add(paramCopy);
		IDbDataParameter paramId = dbcmd.CreateParameter();
		paramId.DbType = DbType.String;
		paramId.ParameterName = "id";
		paramId.Value = id;
		dbcmd.Parameters.Add(paramId);
		dbcmd.ExecuteNonQuery();

	}

	/// <summary>
	/// Writes all 24 LoS columns of row id in one UPDATE. Parameter names are built from strAngle,
	/// so array index i lands in the column for angle strAngle[i]: index 0 goes to los0…, index 7
	/// to los315….
	/// </summary>
	public void addLoSRegister(int id, LoSValoration losRegister){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography " + "SET los0reaction = $los0reaction, los45reaction = $los45reaction, los90reaction = $los90reaction, los135reaction = $los135reaction, los180reaction = $los180reaction, los225reaction = $los225reaction, los270reaction = $los270reaction, los315reaction = $los315reaction, "
			+ "los0max = $los0max, los45max = $los45max, los90max = $los90max, los135max = $los135max, los180max = $los180max, los225max = $los225max, los270max = $los270max, los315max = $los315max, "
			+ "los0control = $los0control, los45control = $los45control, los90control = $los90control, los135control = $los135control, los180control = $los180control, los225control = $los225control, los270control = $los270control, los315control = $los315control "
			+ "WHERE id = $id";

		// This order must match the column names in the SQL above. No losRegister array may have
		// more than eight entries, because a ninth index would run past strAngle.
		string[] strAngle = {"0", "45", "90", "135", "180", "225", "270", "315"};

		for (int i = 0; i < losRegister.reactionTimeArray.Length; i++) {
			
			IDbDataParameter paramReaction = dbcmd.CreateParameter();
			paramReaction.DbType = DbType.Double;
			paramReaction.ParameterName = "los" + strAngle[i] + "reaction";
			paramReaction.Value = losRegister.reactionTimeArray[i];
			dbcmd.Parameters.Add(paramReaction);
		}
		// The max loop has its own bound, maxDistanceArray.Length, so each array's length is
		// checked separately.
		for (int i = 0; i < losRegister.maxDistanceArray.Length; i++) {
			IDbDataParameter paramMax = dbcmd.CreateParameter();
			paramMax.DbType = DbType.Double;
			paramMax.ParameterName = "los" + strAngle[i] + "max";
			paramMax.Value =  losRegister.maxDistanceArray[i];
			dbcmd.Parameters.Add(paramMax);
		}

		// This loop is bounded by reactionTimeArray's length but reads directionTimeArray, so
		// directionTimeArray must be at least as long as reactionTimeArray.
		for (int i = 0; i < losRegister.reactionTimeArray.Length; i++) {
			IDbDataParameter paramControl = dbcmd.CreateParameter();
			paramControl.DbType = DbType.Double;
			paramControl.ParameterName = "los" + strAngle[i] + "control";
			// The control value is multiplied by 100 and formatted with no decimals. For example,
			// 0.734 becomes 73.4 and is sent as the text 73.
			paramControl.Value =  (losRegister.directionTimeArray[i] * 100).ToString("0");
			dbcmd.Parameters.Add(paramControl);
		}

		// The id is bound after the 24 angle parameters. The WHERE clause uses it to limit the
		// update to one row.
		IDbDataParameter paramId = dbcmd.CreateParameter();
		paramId.DbType = DbType.String;
		paramId.ParameterName = "id";
		paramId.Value = id;
		dbcmd.Parameters.Add(paramId);

		dbcmd.ExecuteNonQuery();

	}

	/// <summary>
	/// Writes the six RWS columns of row id from directionControlArray. Each element is chosen by
	/// casting an RWSs member to int, so the array must have an entry at every index those members
	/// convert to.
	/// </summary>
	public void addRWSRegister(int id, RWSValoration RWSRegister){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography " + "SET rwslatslow = $rwslatslow, rwslatmed = $rwslatmed, rwslatfast = $rwslatfast, rwsvertslow = $rwsvertslow, rwsvertmed = $rwsvertmed, rwsvertfast = $rwsvertfast "
			+ "WHERE id = $id";

		IDbDataParameter paramRwslatslow = dbcmd.CreateParameter();
		paramRwslatslow.DbType = DbType.Double;
		paramRwslatslow.ParameterName = "rwslatslow";
		// Uses the same scaling as the LoS control values. For example, 0.912 becomes 91.2 and is
		// sent as the text 91.
		paramRwslatslow.Value =  (RWSRegister.directionControlArray[(int) RWSs.horizontalslow] * 100).ToString("0");
		dbcmd.Parameters.Add(paramRwslatslow);

		IDbDataParameter paramRwslatmed = dbcmd.CreateParameter();
		paramRwslatmed.DbType = DbType.Double;
		paramRwslatmed.ParameterName = "rwslatmed";
		paramRwslatmed.Value =  (RWSRegister.directionControlArray[(int) RWSs.horizontalmed] * 100).ToString("0");
		dbcmd.Parameters.Add(paramRwslatmed);

		IDbDataParameter paramRwslatfast = dbcmd.CreateParameter();
		paramRwslatfast.DbType = DbType.Double;
		paramRwslatfast.ParameterName = "rwslatfast";
		paramRwslatfast.Value =  (RWSRegister.directionControlArray[(int) RWSs.horizontalfast] * 100).ToString("0");
		dbcmd.Parameters.Add(paramRwslatfast);

		// The three vertical values follow the three lateral ones, matching the column order 57 to
		// 59 that the getAllRWSVertical* methods read.
		IDbDataParameter paramRwsvertslow = dbcmd.CreateParameter();
		paramRwsvertslow.DbType = DbType.Double;
		paramRwsvertslow.ParameterName = "rwsvertslow";
		paramRwsvertslow.Value =  (RWSRegister.directionControlArray[(int) RWSs.verticalslow] * 100).ToString("0");
		dbcmd.Parameters.Add(paramRwsvertslow);

		IDbDataParameter paramRwsvertmed = dbcmd.CreateParameter();
		paramRwsvertmed.DbType = DbType.Double;
		paramRwsvertmed.ParameterName = "rwsvertmed";
		paramRwsvertmed.Value =  (RWSRegister.directionControlArray[(int) RWSs.verticalmed] * 100).ToString("0");
		dbcmd.Parameters.Add(paramRwsvertmed);

		IDbDataParameter paramRwsvertfast = dbcmd.CreateParameter();
		paramRwsvertfast.DbType = DbType.Double;
		paramRwsvertfast.ParameterName = "rwsvertfast";
		paramRwsvertfast.Value =  (RWSRegister.directionControlArray[(int) RWSs.verticalfast] * 100).ToString("0");
		dbcmd.Parameters.Add(paramRwsvertfast);

		IDbDataParameter paramId = dbcmd.CreateParameter();
		paramId.DbType = DbType.String;
		paramId.ParameterName = "id";
		paramId.Value = id;
		dbcmd.Parameters.Add(paramId);

		dbcmd.ExecuteNonQuery();

	}

  	/// <summary>
  	/// Returns the highest idSession recorded for the patient in the Session table, or 0 when the
  	/// patient has no session.
  	/// </summary>
  	public int userLastSession(Patient patient){
		int session = 0;
		List<int> list = new List<int>();
		IDbCommand dbcmd = dbcon.CreateCommand();
		string sqlComand = "SELECT idSession FROM Session WHERE patientid = $id ORDER BY idSession DESC";
		dbcmd.CommandText = sqlComand;
		IDbDataParameter param = dbcmd.CreateParameter();
		param.DbType = DbType.String;
		param.ParameterName = "id";
		param.Value = patient.id;
		dbcmd.Parameters.Add(param);
		IDataReader reader = dbcmd.ExecuteReader();
		// All matching ids are collected, sorted descending by the query, but only the first one
		// is used.
		while (reader.Read ()) {
			list.Add (reader.GetInt32 (0));
		}
		// An empty list leaves session at 0, so a return of 0 means the patient has no session
		// yet.
		if (list.Count > 0) {
			session = list [0];
		}
		return session;
	}

	/// <summary>
	/// Sets the session column of row id. Both ints are concatenated into the SQL text rather than
	/// bound, and a nonexistent id changes nothing.
	/// </summary>
	public void setSession(int session, int id){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography SET session =" + session + 
			" WHERE id = " + id;
		dbcmd.ExecuteNonQuery();
	}
	/// <summary>
	/// Stores data in row id's rawData column, which getAllByPatient later reads back with
	/// GetString from column 62.
	/// </summary>
	public void setRawData(string data, int id){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography SET rawData = $data" + 
			" WHERE id = " + id;
		IDbDataParameter paramData = dbcmd.CreateParameter();
		paramData.DbType = DbType.String;
		paramData.ParameterName = "data";
		// A null data is replaced by an empty string before binding, so rawData holds text after
		// this call.
		paramData.Value = data ?? "";
		dbcmd.Parameters.Add(paramData);
		dbcmd.ExecuteNonQuery();
	}

	/// <summary>
	/// id is matched against patientid in the Session table. The method returns true as soon as any
	/// of that patient's rows holds 1 in column 2, 3 or 4, and false if none does or the patient
	/// has no rows.
	/// </summary>
	public bool isPreviousSession(int id){
		IDbCommand dbcmd = dbcon.CreateCommand();
		string sqlComand = "SELECT * FROM Session WHERE patientid = " + id + " ORDER BY idSession DESC";
		dbcmd.CommandText = sqlComand;
		// The using block disposes the reader even when the loop returns early from inside it.
		using (IDataReader reader = dbcmd.ExecuteReader()) {
			while (reader.Read()) {
				// Columns are read by position as floats and compared with exactly 1f. Because the
				// method only answers yes or no, the ORDER BY does not change the result.
				if (reader.GetFloat(2) == 1f || 
					reader.GetFloat(3) == 1f ||
					reader.GetFloat(4) == 1f) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Delegates to SessionDAO.addComment, passing id first and session second, the reverse of this
	/// method's own parameter order.
	/// </summary>
	public void updateCommentsSession(int session, int id, string comments){
		SessionDAO sessionDAO = new SessionDAO (dbcon);
		sessionDAO.addComment (id, session, comments);
	}

	/// <summary>
	/// Returns the comments of the first Session row matching patient id and session, or an empty
	/// string if there is none.
	/// </summary>
	public string getCommentsSession(int session, int id){
		IDbCommand dbcmd = dbcon.CreateCommand();
		string sqlQuery = "SELECT comments FROM Session WHERE patientid = " + id + 
			" AND idSession = " + session;
		dbcmd.CommandText = sqlQuery;
		using (IDataReader reader = dbcmd.ExecuteReader()) {
			while (reader.Read ()) {
				// Returning inside the loop takes only the first row. The using block still
				// disposes the reader on the way out.
				return reader.GetString (0);
			}
		}
		return "";
	}

	/// <summary>
	/// Delegates to SessionDAO.addSession with the patient id first and the session second, again
	/// reversing this method's parameter order.
	/// </summary>
	public void createSession(int session, int idPatient){
		SessionDAO sessionDAO = new SessionDAO (dbcon);
		sessionDAO.addSession (idPatient, session);
	}

	/// <summary>
	/// Passes idExercise, session and idPatient to SessionDAO.updateSession in that order, which
	/// differs from this method's own parameter order.
	/// </summary>
	public void updateSession(int session, int idExercise, int idPatient){
		SessionDAO sessionDAO = new SessionDAO (dbcon);
		sessionDAO.updateSession (idExercise, session, idPatient);
	}

	/// <summary>
	/// Stores idExercise in row id's exercise column, which getAllByPatient reads from column 60.
	/// </summary>
	public void setExerciseDone(int idExercise, int id){
		IDbCommand dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = "UPDATE ValorationPosturography SET exercise =" + idExercise + 
			" WHERE id = " + id;
		dbcmd.ExecuteNonQuery();
	}

	/// <summary>
	/// Returns the ids of the user's sessions in which rombergFinished, LOSFinished or RWSFinished
	/// equals 1, newest first. It also fills date with each session's date. Both lists are empty
	/// when nothing matches.
	/// </summary>
	public List<int> getNumberSessionsUser(int idUser, out List<string> date){
		List<int> sessionsList = new List<int>();
		date = new List<string>();
		IDbCommand dbcmd = dbcon.CreateCommand();
		string sqlComand = "SELECT idSession, date FROM Session WHERE patientid = " + idUser + " AND (rombergFinished = 1 OR "
						+ " LOSFinished = 1 OR RWSFinished = 1) " + "ORDER BY idSession DESC ";
		dbcmd.CommandText = sqlComand;
		IDataReader reader = dbcmd.ExecuteReader();
		while (reader.Read ()) {
			// Both lists are added to in the same step, so sessionsList[k] and date[k] always
			// describe the same session.
			sessionsList.Add(reader.GetInt32(0));
			date.Add(reader.GetString(1));
		}
		return sessionsList;
	}

	/// <summary>
	/// Returns true if Session has a row for this patient and session whose flag for the chosen
	/// exercise is 1. exercise 0 selects rombergFinished, 1 selects LOSFinished and 2 selects
	/// RWSFinished.
	/// </summary>
	public bool checkFinishedSession(int idUser, int idSession, int exercise){
		string strExercise = "";
		// Callers must pass 0, 1 or 2. Any other value leaves strExercise empty, and the WHERE
		// clause is built without a column name.
		switch (exercise)
		{
		case 0:
			strExercise = "rombergFinished";
			break;
		case 1:
			strExercise = "LOSFinished";
			break;
		case 2:
			strExercise = "RWSFinished";
			break;
		}

		IDbCommand dbcmd = dbcon.CreateCommand();
		string sqlComand = "SELECT idSession FROM Session WHERE patientid = " + idUser + " AND idSession = " + idSession + " AND " + strExercise + " = 1";
		dbcmd.CommandText = sqlComand;
		using (IDataReader reader = dbcmd.ExecuteReader()) {
			// Any matching row is enough, so the first successful Read ends the method with true.
			while (reader.Read ()) {
				return true;
			}
		}
		return false;
	}



}
