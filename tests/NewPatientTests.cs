/*
 * Checks the new-patient scene through Play's scripted commands. The first test checks that the
 * day list follows the chosen month and leap year. The second checks that saving inserts a
 * patient, flags a missing name, refuses a repeated name and leaves on Escape. It then reads the
 * stored rows back through PatientDAO to confirm that only the two distinct names were kept.
 */
using System;
using System.Data;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NewPatientTests
    {
        /// <summary>
        /// The year list holds a placeholder at index 0 and the current year at index 1, then
        /// counts down, so year y sits at 1 + current year - y; the asserted count of current year
        /// - 1900 + 2 is that placeholder plus every year back to 1900.
        /// </summary>
        private static int YearIndex(int year) { return 1 + DateTime.Now.Year - year; }

        [Fact]
        public void DayListFollowsMonthAndLeapYear()
        {
            Play.NewDataFolder();
            string output = Play.Run("scene nuevoUsuario; show; "
                + $"pick DropAnio {YearIndex(2024)}; pick DropMes 2; show; "
                + $"pick DropAnio {YearIndex(2023)}; show; pick DropMes 4; show");
            string[] days = output.Split('\n').Where(l => l.StartsWith("DropDia:")).ToArray();
            // Each count includes the placeholder: 32 is 31 days before any pick, 30 is February
            // 2024, 29 is February 2023 and 31 is April; the 7-character slice keeps just " of
            // NN:".
            Assert.Equal(new[] { " of 32:", " of 30:", " of 29:", " of 31:" }, days.Select(d => d.Substring(d.IndexOf(" of"), 7)));
            Assert.All(days, d => Assert.Contains(": Day, 1, 2, 3,", d));
            Assert.Contains("DropMes: [0] Month of 13: Month, January, February, March,", output);
            Assert.Contains($"DropAnio: [0] Year of {DateTime.Now.Year - 1900 + 2}: Year, {DateTime.Now.Year}, ", output);
            Assert.Contains("DropSexo: [0] Sex of 3: Sex, Male, Female", output);
        }

        [Fact]
        public void PatientsAreInsertedOrRefusedWithAnAlert()
        {
            Play.NewDataFolder();
            // Month 3 and day 5 give the stored birthdate "05/03/1980", day first.
            string fill = $"pick DropSexo 1; pick DropAnio {YearIndex(1980)}; pick DropMes 3; pick DropDia 5; ";
            string output = Play.Run("scene nuevoUsuario; " + fill + "type campoNombre Ana Garcia; click ButtonSave; wait 1; "
                + "scene nuevoUsuario; " + fill + "click ButtonSave; show; "
                + "type campoNombre Ana Garcia; click ButtonSave; show; "
                + "type campoNombre Juan Perez; click ButtonSave; wait 1; "
                + "scene nuevoUsuario; key Escape; wait 0.5; show");
            // Piece i holds what follows the i-th show: piece 1 is the save with no name (alert
            // image, no duplicate text) and piece 2 is the repeated Ana Garcia.
            string[] shows = output.Split(new[] { "> show" }, StringSplitOptions.None);
            Assert.Contains("imgAlertNombre: [image]", shows[1]);
            Assert.DoesNotContain("El usuario ya existe", shows[1]);
            Assert.Contains("alertNombreText: El usuario ya existe", shows[2]);
            Assert.Contains("TextTitle: Postural control assessment", shows[3]);

            IDbConnection db = dbconnection.openConection();
            var patients = new PatientDAO(db).getAll();
            db.Close();
            Assert.Equal(new[] { ("Ana Garcia", "05/03/1980"), ("Juan Perez", "05/03/1980") }, patients.Select(p => (p.name, p.birthdate)));
        }
    }
}
