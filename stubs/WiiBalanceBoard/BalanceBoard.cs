// Stand-in for the Wii Balance Board, a Bluetooth device these machines lack. Its samples come from
// a text file named by the environment variable WBB_SAMPLES, one a line: weight in kg, x and y in
// cm (separated by spaces, commas or semicolons). The lines are played in a loop at a steady rate.
// No file (unset, missing or removed while running) means no connected board.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace WiiBalanceScale
{
    public class BalanceBoard
    {
        /// <summary>Samples per second.</summary>
        public const int Rate = 50;

        private readonly string path = Environment.GetEnvironmentVariable("WBB_SAMPLES");
        private float[][] samples = new float[0][];
        private int next;
        private DateTime due = DateTime.UtcNow;

        public bool Connected
        {
            get { return !string.IsNullOrEmpty(path) && File.Exists(path); }
        }

        /// <summary>Waits for the next sample time, then gives weight, x and y; null while not connected.</summary>
        public float[] Read()
        {
            due = due.AddMilliseconds(1000.0 / Rate);
            TimeSpan wait = due - DateTime.UtcNow;
            if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            else due = DateTime.UtcNow;
            if (!Connected) return null;
            if (next == 0) samples = Load();
            if (samples.Length == 0) return null;
            float[] sample = samples[next];
            next = (next + 1) % samples.Length;
            return sample;
        }

        private float[][] Load()
        {
            try
            {
                return File.ReadAllLines(path)
                    .Select(l => l.Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    .Where(p => p.Length >= 3)
                    .Select(p => p.Take(3).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                    .ToArray();
            }
            catch (IOException)
            {
                return new float[0][];
            }
        }
    }
}
