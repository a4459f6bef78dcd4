/*
 * Checks the data-access classes against a SQLite connection opened in a fresh temp folder for
 * each test. It covers patients, sessions, posturography registers, the seeded age ranges with
 * their reference and deviation tables, and the Player's start screen reading a usuarios table.
 * Each test builds its DAOs on the one connection from the constructor, writes through them and
 * reads back. In the register tests every column gets its own value, so a value stored in the
 * wrong column shows up as a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// The connection every DAO in a test shares, opened before the test body runs.
        /// </summary>
        private readonly IDbConnection db;

        /// <summary>
        /// xUnit builds a new instance for each test. So each test points
        /// Application.persistentDataPath at its own new temp folder, named with a fresh GUID, and
        /// opens the connection only after that folder exists.
        /// </summary>
        public DatabaseTests()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "db-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
            db = dbconnection.openConection();
        }

        /// <summary>
        /// Every field but the name and the active flag is fixed. The first test reads some of them
        /// back to check that they round-trip.
        /// </summary>
        private static Patient NewPatient(string name, bool active = true)
        {
            return new Patient(name, "05/03/1980", 1, "none", 170, 70, "notes", active);
        }

        [Fact]
        public void PatientsAreAddedFoundUpdatedDeactivatedAndDeleted()
        {
            PatientDAO dao = new PatientDAO(db);
            dao.addPatient(NewPatient("Ana Garcia"));
            dao.addPatient(NewPatient("Juan Perez"));
            dao.addPatient(NewPatient("Mariana Lopez", false));

            // getAll keeps insertion order here. getByName matches a fragment anywhere in the
            // name: "ar" is in "Garcia" and "Mariana" but not in "Juan Perez". getByNameActives
            // then drops the inactive Mariana Lopez, and getAllActives counts Ana and Juan.
            Assert.Equal(new[] { "Ana Garcia", "Juan Perez", "Mariana Lopez" }, dao.getAll().Select(p => p.name));
            Assert.Equal(new[] { "Ana Garcia", "Mariana Lopez" }, dao.getByName("ar").Select(p => p.name));
            Assert.Equal(new[] { "Ana Garcia" }, dao.getByNameActives("ar").Select(p => p.name));
            Assert.Equal(2, dao.getAllActives().Count);

            // Single() also proves that "Ana G" matches one patient only. The update below
            // rewrites every field under the id read here.
            Patient ana = dao.getByName("Ana G").Single();
            Assert.Equal(("05/03/1980", 1, 170, 70, true), (ana.birthdate, ana.gender, ana.height, ana.weight, ana.active));
            dao.update(new Patient(ana.id, "Ana Garcia", "06/04/1981", 2, "vertigo", 160, 60, "changed", true));
            Patient changed = dao.getOne(ana.id);
            Assert.Equal(("06/04/1981", 2, "vertigo", 160, 60, "changed"), (changed.birthdate, changed.gender, changed.pathology, changed.height, changed.weight, changed.description));

            // Deactivating keeps the row, still readable by id, though the active-only search no
            // longer finds it. delete removes it, so getOne gives null and getAll counts two.
            dao.setActiveFalse(changed);
            Assert.False(dao.getOne(ana.id).active);
            Assert.Empty(dao.getByNameActives("Ana G"));

            dao.delete(changed);
            Assert.Null(dao.getOne(ana.id));
            Assert.Equal(2, dao.getAll().Count);
        }

        [Fact]
        public void SessionsAreCreatedMarkedFinishedAndCommented()
        {
            // Patient(7) carries just the id that the session queries use. With no sessions,
            // userLastSession gives 0 and isPreviousSession gives false.
            Patient patient = new Patient(7);
            ValorationPosturographyDAO dao = new ValorationPosturographyDAO(db);
            Assert.Equal(0, dao.userLastSession(patient));
            Assert.False(dao.isPreviousSession(7));

            dao.createSession(1, 7);
            dao.createSession(2, 7);
            Assert.Equal(2, dao.userLastSession(patient));
            // Sessions that are created but not yet updated count for userLastSession, but not for
            // getNumberSessionsUser or isPreviousSession. Their comment starts as an empty string.
            List<string> dates;
            Assert.Empty(dao.getNumberSessionsUser(7, out dates));
            Assert.False(dao.isPreviousSession(7));
            Assert.Equal("", dao.getCommentsSession(1, 7));

            // updateSession(session, exercise, patient) marks one exercise of a session finished.
            // Session 1 gets exercise 0 and session 2 gets 1 and 2, so only
            // checkFinishedSession(7, 1, 1) is false. Session numbers come back newest first, each
            // with one date.
            dao.updateSession(1, 0, 7);
            dao.updateSession(2, 1, 7);
            dao.updateSession(2, 2, 7);
            Assert.True(dao.isPreviousSession(7));
            Assert.Equal(new[] { 2, 1 }, dao.getNumberSessionsUser(7, out dates));
            Assert.Equal(2, dates.Count);
            Assert.True(dao.checkFinishedSession(7, 1, 0));
            Assert.False(dao.checkFinishedSession(7, 1, 1));
            Assert.True(dao.checkFinishedSession(7, 2, 1));
            Assert.True(dao.checkFinishedSession(7, 2, 2));

            // Comments are kept per session: setting session 2's comment leaves session 1's empty.
            dao.updateCommentsSession(2, 7, "steady");
            Assert.Equal("steady", dao.getCommentsSession(2, 7));
            Assert.Equal("", dao.getCommentsSession(1, 7));
        }

        /// <summary>Writes a register as controladorValoracion's Finish methods do, with a different value in each column.</summary>
        private static int WriteRegister(ValorationPosturographyDAO dao, int patient, int exercise, float offset)
        {
            // The returned row id ties every later write to this register, so all the other writes
            // must come after addPatientRegister.
            int id = dao.addPatientRegister(patient, "14-12-2026-10-00", 170, 70, "notes " + offset);
            dao.addRomberg01Register(id, new RombergValoration(1, offset + 1.1f, offset + 1.2f, offset + 1.3f, new Vector2(offset + 1.4f, offset + 1.5f)));
            dao.addRomberg02Register(id, new RombergValoration(2, offset + 2.1f, offset + 2.2f, offset + 2.3f, new Vector2(offset + 2.4f, offset + 2.5f)));
            dao.addRomberg03Register(id, new RombergValoration(3, offset + 3.1f, offset + 3.2f, offset + 3.3f, new Vector2(offset + 3.4f, offset + 3.5f)));
            dao.addRomberg04Register(id, new RombergValoration(4, offset + 4.1f, offset + 4.2f, offset + 4.3f, new Vector2(offset + 4.4f, offset + 4.5f)));
            // Eight values starting at start and stepping by step: Values(15.1f, 0.1f) gives 15.1,
            // 15.2 and so on up to 15.8, one for each of the eight LoS directions.
            float[] Values(float start, float step) { return Enumerable.Range(0, 8).Select(i => start + step * i).ToArray(); }
            // offset / 1000 keeps the last array distinct per register while the values stay whole
            // once read back as percentages. At offset 10 the first value is 0.12, expected back
            // as los0control 12, and the eighth is 0.82, expected as los315control 82.
            dao.addLoSRegister(id, new LoSValoration(Values(offset + 5.1f, 0.1f), Values(offset + 6.1f, 0.1f), Values(100, 10), Values(0.11f + offset / 1000, 0.1f)));
            // Six RWS fractions, read back the same way: at offset 10, 0.22 comes back as
            // rwslatslow 22 and 0.72 as rwsvertfast 72.
            dao.addRWSRegister(id, new RWSValoration(Enumerable.Range(0, 6).Select(i => 0.21f + offset / 1000 + 0.1f * i).ToArray()));
            dao.setRawData("TimeStamp;X;Y\n0.020;1.000;2.000\n", id);
            dao.setSession(3, id);
            dao.setExerciseDone(exercise, id);
            return id;
        }

        [Fact]
        public void RegistersAreReadBackByPatientAndByEveryHistoryGetter()
        {
            ValorationPosturographyDAO dao = new ValorationPosturographyDAO(db);
            // One transaction wraps all three registers and is committed before anything is read.
            IDbTransaction t = db.BeginTransaction();
            WriteRegister(dao, 1, 0, 0f);
            WriteRegister(dao, 1, 1, 10f);
            WriteRegister(dao, 2, 2, 20f);
            t.Commit();

            // Patient 1 owns two registers, and getAllByPatient gives them newest first, so
            // rows[0] is the one written with offset 10.
            List<ValorationPosturography> rows = dao.getAllByPatient(new Patient(1));
            Assert.Equal(2, rows.Count);
            ValorationPosturography last = rows[0];
            Assert.Equal(("notes 10", 3, 4, 3, 1), (last.notes, last.session, last.romberg04reps, last.romberg03reps, last.exercise));
            // Traced from offset 10: romberg04speed is the third number, 10 + 4.3, and
            // romberg04copy is the vector's y, 10 + 4.5. los0reaction is the first of
            // Values(15.1f, 0.1f), and los315max is the eighth of Values(16.1f, 0.1f), which is
            // 16.8.
            Assert.Equal(14.3f, last.romberg04speed, 3);
            Assert.Equal(14.5f, last.romberg04copy, 3);
            Assert.Equal(15.1f, last.los0reaction, 3);
            Assert.Equal(16.8f, last.los315max, 3);
            Assert.Equal(12f, last.los0control);
            Assert.Equal(82f, last.los315control);
            Assert.Equal(22f, last.rwslatslow);
            Assert.Equal(72f, last.rwsvertfast);
            Assert.StartsWith("TimeStamp;X;Y", last.rawData);

            // Each history getter gives its column for every register, oldest first.
            List<ValorationPosturography> all = rows.Concat(dao.getAllByPatient(new Patient(2))).OrderBy(r => r.id).ToList();
            // Every public parameterless method whose name starts with getAll is tested, so
            // getAllByPatient, which takes an argument, is skipped. The rest of the name,
            // lower-cased and with four renames, must name a ValorationPosturography property; a
            // getter called getAllRWSHorizontalSlow would map to rwslatslow. The getter must
            // return List<float>, or the cast throws.
            foreach (MethodInfo getter in typeof(ValorationPosturographyDAO).GetMethods().Where(m => m.Name.StartsWith("getAll") && m.GetParameters().Length == 0))
            {
                string column = getter.Name.Substring(6).ToLowerInvariant()
                    .Replace("maxantepos", "antepos").Replace("maxmedio", "medio")
                    .Replace("rwshorizontal", "rwslat").Replace("rwsvertical", "rwsvert");
                PropertyInfo property = typeof(ValorationPosturography).GetProperty(column);
                Assert.True(property != null, getter.Name);
                List<float> values = (List<float>)getter.Invoke(dao, null);
                // The list must equal that property over all three registers in id order. A getter
                // that filters by patient or sorts another way fails here, reported under its
                // name.
                Assert.True(all.Select(r => (float)property.GetValue(r)).SequenceEqual(values), getter.Name);
            }
        }

        [Fact]
        public void AgeRangesAndReferenceValuesAreSeededOnceAndFoundByAge()
        {
            AgeRangeDAO ages = new AgeRangeDAO(db);
            // 19 falls in range 1 and 20 in range 2. Range 7 runs from 70 up to but not including
            // 150, so age 150 finds no range, and no range has id 8.
            Assert.Equal(1, ages.getOneByAge(19).id);
            Assert.Equal(2, ages.getOneByAge(20).id);
            Assert.Equal(7, ages.getOneByAge(149).id);
            Assert.Equal((70, 150), (ages.getOne(7).min, ages.getOne(7).max));
            Assert.Null(ages.getOneByAge(150));
            Assert.Null(ages.getOne(8));

            // The connection stays open when no range fits.
            ValorationPosturographyReferenceDAO references = new ValorationPosturographyReferenceDAO(db);
            ValorationPosturographyReferenceDesvDAO deviations = new ValorationPosturographyReferenceDesvDAO(db);
            // Calling createTable again on tables that are already seeded must add nothing: each
            // still holds seven rows, one per age range.
            ages.createTable();
            references.createTable();
            deviations.createTable();
            Assert.Equal(7, ages.getAll().Count);
            Assert.Equal(7, references.getAll().Count);
            Assert.Equal(7, deviations.getAll().Count);

            ValorationPosturographyReference reference = references.getOneByRange(2);
            Assert.Equal(1.76f, reference.romberg01antepos, 3);
            Assert.Equal(13.61f, reference.rwsvertfast, 3);
            // getOneValueByRange picks one column by index: 2 is romberg01antepos and 43 is
            // rwsvertfast. A range that does not exist gives null from getOneByRange but 0 from
            // getOneValueByRange.
            Assert.Equal(reference.romberg01antepos, references.getOneValueByRange(2, 2));
            Assert.Equal(reference.rwsvertfast, references.getOneValueByRange(2, 43));
            Assert.Null(references.getOneByRange(9));
            Assert.Equal(0f, references.getOneValueByRange(9, 2));

            // The first deviation row's range is used rather than a fixed id. Index 14 gives
            // los0reaction, while index 1 yields 0 rather than a stored value.
            ValorationPosturographyReferenceDesv deviation = deviations.getOneByRange(deviations.getAll()[0].agerange);
            Assert.Equal(deviation.los0reaction, deviations.getOneValueByRange(deviation.agerange, 14));
            Assert.Equal(0f, deviations.getOneValueByRange(deviation.agerange, 1));
        }

        [Fact]
        public void TheStartScreenListsTheUsuariosTable()
        {
            // A fresh Play.Data folder gets a My_Database.sqlite holding only a usuarios table
            // with one row. It is written over a raw SQLite connection that the using block closes
            // before the Player runs.
            Play.NewDataFolder();
            Directory.CreateDirectory(Play.Data);
            using (IDbConnection raw = new Mono.Data.Sqlite.SqliteConnection("URI=file:" + Play.Data + "/My_Database.sqlite"))
            {
                raw.Open();
                IDbCommand cmd = raw.CreateCommand();
                cmd.CommandText = "CREATE TABLE usuarios (id INTEGER PRIMARY KEY AUTOINCREMENT, nombre VARCHAR, sexo VARCHAR, fecha_nacimiento VARCHAR, patologia VARCHAR, observaciones VARCHAR);"
                    + "INSERT INTO usuarios (nombre, sexo, fecha_nacimiento, patologia, observaciones) VALUES ('Lucia', 'M', '01/01/1990', 'none', 'first')";
                cmd.ExecuteNonQuery();
            }
            // The "show" script prints the start screen, which must list the row's fields as
            // "column: value" lines.
            string output = Play.Run("show");
            Assert.Contains("nombre: Lucia", output);
            Assert.Contains("observaciones: first", output);
        }
    }
}
