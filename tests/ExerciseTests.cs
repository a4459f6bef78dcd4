/*
 * Plays the posturography exercises end to end in the Player. Each test writes a samples file of a
 * centre of pressure (CoP) circling the board, points WBB_SAMPLES at it, and drives the screens
 * with a script of clicks, waits, keys and shows. It then checks the shown text and what was saved
 * in the ValorationPosturography and Session tables. Play.Shows splits the output at each show, so
 * shows[n] is the screen at the n-th show of that run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The exercises on board samples that the reader program sends, played from a samples file.</summary>
    public class ExerciseTests
    {
        /// <summary>The CoP circles at 8 cm from the centre, once every 20 samples, at 70 kg.</summary>
        private static string Circle()
        {
            // A GUID in the name keeps runs apart, and InvariantCulture makes the decimal
            // separator a dot under any locale. Sample i lies at 2πi/20 around the circle: i = 0
            // writes "70 0.000 8.000" and i = 5 writes "70 8.000 0.000".
            string path = Path.Combine(Path.GetTempPath(), "circle-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(path, Enumerable.Range(0, 20).Select(i =>
                string.Format(System.Globalization.CultureInfo.InvariantCulture, "70 {0:0.000} {1:0.000}",
                    8 * Math.Sin(2 * Math.PI * i / 20), 8 * Math.Cos(2 * Math.PI * i / 20))));
            // The path is returned so that a test can delete the file to cut the samples off.
            Environment.SetEnvironmentVariable("WBB_SAMPLES", path);
            return path;
        }

        [Fact]
        public void RombergVersionsAreRunAcceptedAndRejected()
        {
            Play.AddPatients("Ana Garcia");
            Circle();
            // The start button reloads the stage's scene with no version parameter: the first variant, eyes open.
            Assert.Contains("TutorialNotifications: Stand upright with your eyes open.", Play.Run(Play.Begin + "click ButtonStart; wait 1; "
                + "click buttonAbiertos; wait 60; click ButtonRejectRomberg; click startTestButton; wait 5; show", 10f));
            Play.AddPatients("Ana Garcia");
            // One eyes-open run is accepted, and continuing then warns of fewer than 3
            // repetitions. After going back, the three other variants are each run and rejected.
            // Two more accepted eyes-open runs bring the count to 3, and continuing then moves on
            // to LoS.
            string output = Play.Run(Play.Begin + "click ButtonStart; wait 1; "
                + "click buttonAbiertos; wait 60; show; click ButtonAcceptRomberg; click continueButton; show; click ButtonWarningBack; "
                + "click buttonCerrados; wait 60; show; click ButtonRejectRomberg; "
                + "click buttonAbiertosG; wait 60; show; click ButtonRejectRomberg; "
                + "click buttonCerradosG; wait 60; show; click ButtonRejectRomberg; show; "
                + "click buttonAbiertos; wait 60; click ButtonAcceptRomberg; click buttonAbiertos; wait 60; click ButtonAcceptRomberg; show; "
                + "click continueButton; wait 1; show", 20f);
            string[] shows = Play.Shows(output);
            // The 8 cm circle reaches 8.0 along each axis.
            Assert.Contains("rombergValoration: Eyes open, firm surface\nrombergAnteposterior: 8.0\nrombergMediolateral: 8.0", shows[0]);
            Assert.Contains("TextWarningLess3: Fewer than 3 repetitions", shows[1]);
            Assert.Contains("rombergValoration: Eyes closed, firm surface", shows[2]);
            Assert.Contains("rombergValoration: Eyes open, foam", shows[3]);
            Assert.Contains("rombergValoration: Eyes closed, foam", shows[4]);
            Assert.DoesNotContain("rombergValoration", shows[5]);
            Assert.Contains("Romberg01Rep: 3\nRomberg02Rep: 0\nRomberg03Rep: 0\nRomberg04Rep: 0\nRomberg01Anteposterior: 8.0", shows[6]);
            Assert.Contains("TextLoS: Limits of stability", shows[7]);

            // Only accepted runs are saved, giving three registers whose romberg01reps are the
            // running counts 1, 2 and 3. All have exercise 0, antepos 8.0 and no second-variant
            // repetitions, and their raw data holds the header and more than ten lines. The
            // Session row marks only Romberg finished.
            List<object[]> registers = Play.Query("SELECT exercise, romberg01reps, romberg01antepos, romberg02reps, rawData FROM ValorationPosturography ORDER BY id");
            Assert.Equal(new long[] { 1, 2, 3 }, registers.Select(r => Convert.ToInt64(r[1])));
            Assert.All(registers, r => Assert.Equal((0L, 8.0, 0L), (Convert.ToInt64(r[0]), Math.Round(Convert.ToDouble(r[2]), 1), Convert.ToInt64(r[3]))));
            Assert.All(registers, r => Assert.True(((string)r[4]).StartsWith("TimeStamp;X;Y\n") && ((string)r[4]).Split('\n').Length > 10));
            Assert.Equal(new long[] { 1, 0, 0 }, Play.Query("SELECT rombergFinished, LOSFinished, RWSFinished FROM Session").Single().Select(Convert.ToInt64));
        }

        [Fact]
        public void AcceptedRombergIsWrittenAsACsvFileOnlyWithTheRawDataOption()
        {
            // One click on ToggleRawData turns saving on, and a second click turns it off again,
            // so then no CSV may appear.
            foreach (bool save in new[] { true, false })
            {
                Play.AddPatients("Ana Garcia");
                Circle();
                Play.Run(Play.Begin + "click ToggleRawData; " + (save ? "" : "click ToggleRawData; ")
                    + "click ButtonStart; wait 1; click buttonAbiertos; wait 60; click ButtonAcceptRomberg", 20f);
                // On Linux "C:/..." is not a rooted path, so Path.Combine places the folder under
                // Play.Data. A missing folder counts as no files.
                string folder = Path.Combine(Play.Data, "C:/NRHB/Downloads/Posturography/wiiData");
                string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.csv") : new string[0];
                Assert.Equal(save ? 1 : 0, files.Length);
                if (save) Assert.StartsWith("TimeStamp;X;Y\n", File.ReadAllText(files[0]));
            }
        }

        [Fact]
        public void BoardGoingQuietMidRunShowsTheErrorAndAnyKeyGoesBack()
        {
            Play.AddPatients("Ana Garcia");
            string samples = Circle();
            string output = null;
            // The samples file is deleted 2.5 s of real time into the run, so the board stops
            // delivering samples partway through the exercise.
            Thread quiet = new Thread(() => { Thread.Sleep(2500); File.Delete(samples); });
            quiet.Start();
            output = Play.Run(Play.Begin + "click ButtonStart; wait 1; click buttonAbiertos; wait 45; show; key any; wait 1; show", 10f);
            quiet.Join();
            string[] shows = Play.Shows(output);
            // The error screen comes first. After any key, the Romberg menu is back without a
            // result panel, and no register was saved.
            Assert.Contains("Notifications: The board lost the patient. Press any key to go back.", shows[0]);
            Assert.Contains("TextRomberg01: Eyes open, firm surface", shows[1]);
            Assert.DoesNotContain("rombergValoration", shows[1]);
            Assert.Empty(Play.Query("SELECT id FROM ValorationPosturography"));
        }

        [Fact]
        public void LimitsOfStabilityThenRhythmicWeightShiftAreRunAndAccepted()
        {
            Play.AddPatients("Ana Garcia");
            Circle();
            // The limits handed to RWS, read while its scene plays: closing the assessment clears them.
            float[] limits = null;
            ManualResetEvent played = new ManualResetEvent(false);
            Thread watch = new Thread(() =>
            {
                while (!played.WaitOne(10))
                {
                    PosturographyManager playing = PosturographyManager.Instance;
                    if (Engine.ActiveScene == "PosturographyRWS" && playing != null)
                        limits = new[] { playing.GetLoSHorizontalRight(), playing.GetLoSHorizontalLeft(), playing.GetLoSVerticalTop() };
                }
            });
            watch.Start();
            // Clicking ToggleRomberg first leaves Romberg out. LoS is then run, accepted and
            // continued past, and RWS likewise.
            string output = Play.Run(Play.Begin + "click ToggleRomberg; click ButtonStart; wait 1; "
                + "click lanzarLos; wait 100; show; click ButtonAcceptLoS; show; click continueButton; wait 1; "
                + "click lanzarRWS; wait 100; show; click ButtonAcceptRWS; show; click continueButton; wait 1", 10f);
            played.Set();
            watch.Join();
            string[] shows = Play.Shows(output);
            // Samples lie 18° apart. At 0° and 90° a sample falls exactly on the direction, giving
            // 8.0, while 45° lies 9° from the nearest samples, where 8 × cos 9° ≈ 7.90. The
            // patterns allow 7.8 to 8.0 at every angle.
            foreach (int angle in new[] { 0, 45, 90, 135, 180, 225, 270, 315 })
            {
                Assert.Matches("LoS" + angle + "MaxDistance: (7.[89]|8.0)\n", shows[0]);
                Assert.Matches("LoS" + angle + "MaxDistanceOld: (7.[89]|8.0)\n", shows[1]);
            }
            Assert.Contains("LosRepetitions: 1", shows[1]);
            Assert.Matches(@"Chart GraphicLOS \[LoS\]: 0=8.0 45=(7.9|8.0) 90=8.0", output);

            // The limits handed to RWS: the canvas excursion of the CoP, 8 of the board's 21.65 cm to the side.
            Assert.InRange(limits[0], 500f, 540f);
            Assert.InRange(limits[1], 500f, 540f);
            Assert.InRange(limits[2], 520f, 545f);

            Assert.Contains("RWSRepetitions: 1", shows[3]);
            Assert.Matches(@"Chart GraphicRWS \[Mediolateral axis\]: Low=\d+\.\d Medium=\d+\.\d Fast=\d+\.\d", output);
            // Two registers: exercise 1 for LoS, with its 0° maximum near 8 and a control between
            // 1 and 100, and exercise 2 for RWS, whose six speed columns lie between 1 and 99.
            List<object[]> registers = Play.Query("SELECT exercise, los0max, los90control, rwslatslow, rwslatmed, rwslatfast, rwsvertslow, rwsvertmed, rwsvertfast FROM ValorationPosturography ORDER BY id");
            Assert.Equal(new long[] { 1, 2 }, registers.Select(r => Convert.ToInt64(r[0])));
            Assert.InRange(Convert.ToDouble(registers[0][1]), 7.8, 8.0);
            Assert.InRange(Convert.ToDouble(registers[0][2]), 1, 100);
            for (int i = 3; i < 9; i++) Assert.InRange(Convert.ToDouble(registers[1][i]), 1, 99);
            // The Session row shows Romberg left out and LoS and RWS finished, and the last
            // continue leaves the game on S3estadisticasUsuario.
            Assert.Equal(new long[] { 0, 1, 1 }, Play.Query("SELECT rombergFinished, LOSFinished, RWSFinished FROM Session").Single().Select(Convert.ToInt64));
            Assert.Equal("S3estadisticasUsuario", staticDataScript.currentGameScene);
        }
    }
}
