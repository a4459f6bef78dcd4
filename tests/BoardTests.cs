using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>The board reader that WBBManager starts, its restart, the board tutorial and the board test scene.</summary>
    public class BoardTests
    {
        private static string Samples(bool present)
        {
            string path = Path.Combine(Path.GetTempPath(), "board-" + Guid.NewGuid().ToString("N") + ".txt");
            if (present) File.WriteAllText(path, "70 4.5 -3\n70 4.5 -3\n");
            Environment.SetEnvironmentVariable("WBB_SAMPLES", path);
            return path;
        }

        [Fact]
        public void ResetButtonRestartsTheReader()
        {
            Play.AddPatients("Ana Garcia");
            Samples(true);
            string[] shows = Play.Shows(Play.Run(Play.Begin + "click ButtonStart; wait 1; click buttonAbiertos; wait 1; click ButtonResetBoard; show; wait 6; show", 1f));
            Assert.Contains("TutorialNotifications: Reconnecting, step off the board", shows[0]);
            // closeWii logs the reader it ends, 5 s after the click.
            Assert.Contains("System.Diagnostics.Process", shows[0]);
            Assert.Contains("TutorialNotifications: Stand upright with your eyes open.", shows[1]);
        }

        [Fact]
        public void BoardTutorialWaitsForTheBoardThenRestartsItAndCountsDown()
        {
            Play.NewDataFolder();
            string samples = Samples(false);
            Thread on = new Thread(() => { Thread.Sleep(2500); File.WriteAllText(samples, "70 1 1\n"); });
            on.Start();
            string[] shows = Play.Shows(Play.Run("scene WBBTutorial; wait 1; show; wait 3; show; wait 12; show", 1f));
            on.Join();
            Assert.Contains("Notifications: Wii Balance Board disconnected", shows[0]);
            Assert.Contains("Notifications: Don't get on the Wii Balance Board", shows[1]);
            // After 5 s online the board is restarted, then the patient on it starts the countdown.
            Assert.Contains("System.Diagnostics.Process", shows[1]);
            Assert.Contains("WBBTutorial finished", shows[1]);
            Assert.DoesNotContain("Notifications:", shows[2]);
        }

        [Fact]
        public void BoardTestSceneShowsTheCentreOfPressure()
        {
            Play.NewDataFolder();
            string samples = Samples(true);
            string[] shows = Play.Shows(Play.Run("scene _TestWiiBalanceBoard; wait 2; show; scene S1login; wait 1", 1f));
            Assert.Contains("x_value: 4.5\ny_value: -3\nx_norm: .2\ny_norm: -.3", shows[0]);
            // The reader it launched, found by its program and this test's samples file, has ended.
            Assert.DoesNotContain(Directory.GetDirectories("/proc"), d =>
            {
                try { return File.ReadAllText(d + "/cmdline").Contains("WiiBalanceScale.exe") && File.ReadAllText(d + "/environ").Contains(samples); }
                catch (Exception) { return false; }
            });
        }
    }
}
