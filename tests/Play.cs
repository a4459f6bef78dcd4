using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Runs the Player on a typed script with its own empty data folder and returns what it printed.</summary>
    public static class Play
    {
        public static string Data;

        /// <summary>Chooses the first patient and opens the test choice.</summary>
        public const string Begin = "scene S2buscarUsuario; click ButtonChoose; wait 1; ";

        public static void NewDataFolder()
        {
            Data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PLAYER_DATA", Data);
        }

        /// <summary>A new data folder holding these active patients.</summary>
        public static void AddPatients(params string[] names)
        {
            NewDataFolder();
            Directory.CreateDirectory(Data);
            Application.persistentDataPath = Data;
            System.Data.IDbConnection db = dbconnection.openConection();
            foreach (string name in names)
                new PatientDAO(db).addPatient(new Patient(name, "05/03/1980", 1, "", 170, 70, "", true));
            db.Close();
        }

        /// <summary>What each show printed, up to the next show.</summary>
        public static string[] Shows(string output)
        {
            return output.Split(new[] { "> show" }, StringSplitOptions.None).Skip(1).ToArray();
        }

        /// <summary>The rows a query gives on the program's database.</summary>
        public static List<object[]> Query(string sql)
        {
            System.Data.IDbConnection db = dbconnection.openConection();
            System.Data.IDbCommand cmd = db.CreateCommand();
            cmd.CommandText = sql;
            System.Data.IDataReader reader = cmd.ExecuteReader();
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            db.Close();
            return rows;
        }

        public static string Run(string script, float timeScale = 4f, bool expectErrors = false)
        {
            if (Data == null) NewDataFolder();
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Engine.Errors.Clear();
            try
            {
                Program.Run(new StringReader(script.Replace("; ", "\n") + "\nquit\n"), timeScale);
            }
            finally
            {
                Console.SetOut(console);
            }
            if (!expectErrors) Assert.True(Engine.Errors.Count == 0, output.ToString());
            return output.ToString();
        }
    }
}
