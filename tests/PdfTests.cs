/*
 * Builds the posturography report PDF the same way the S3estadisticasUsuario scene builds it, then
 * reads the result back with the Poppler command-line tools. pdfinfo gives the page count and page
 * size. pdftotext gives the text, which has to be only the page titles in the chosen language.
 * There is a patient page plus one page for each finished test.
 */
using System;
using System.Diagnostics;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PdfTests
    {
        private static readonly string Here = Path.GetDirectoryName(typeof(PdfTests).Assembly.Location);

        private static string Poppler(string tool, string file)
        {
            // With "-" as its output, pdftotext writes to standard output instead of to a file;
            // pdfinfo gets no extra argument.
            Process p = Process.Start(new ProcessStartInfo(tool, "\"" + file + "\" " + (tool == "pdftotext" ? "-" : ""))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Standard output is read to the end before waiting, so a full pipe cannot block the
            // tool while the test waits on it.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        /// <summary>Builds a report in the scene S3estadisticasUsuario as the Player builds it.</summary>
        private static string Build(int language, bool[] finished, params string[] images)
        {
            // One frame after loading lets the scene's components start, so that the language
            // manager and pdfBuilder exist before the language is set and the report is built.
            Engine.Reset();
            Application.streamingAssetsPath = Path.Combine(Here, "StreamingAssets");
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene("S3estadisticasUsuario");
            Engine.Frame(0.02f);
            MultilanguageManager.multilanguageManager.currentLen = language;
            GameObject report = GameObject.Find("pdfBuilder");
            // A fresh GUID per report keeps the two builds in one test from writing to the same
            // file.
            string file = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N") + ".pdf");
            string data = Path.Combine(Here, "data");
            report.GetComponent<pdfBuilder>().buildPDFPosturography(Application.streamingAssetsPath, finished,
                Array.ConvertAll(images, i => Path.Combine(data, i + ".png")), Path.Combine(data, "background.jpg"), file);
            Assert.True(report.GetComponent<cargarInformesUsuarios>().pdfDone);
            Engine.Reset();
            return file;
        }

        [Fact]
        public void ReportHasAPageForEachFinishedTestInTheChosenLanguage()
        {
            // Three finished flags and four images give four pages; index 0 is English, as the
            // titles show.
            string all = Build(0, new[] { true, true, true }, "patient", "romberg", "los", "rws");
            Assert.Contains("Pages:           4", Poppler("pdfinfo", all));
            Assert.Contains("Page size:       1920 x 2715 pts", Poppler("pdfinfo", all));
            // Form feeds separate pages in pdftotext output, and empty entries are dropped, so
            // each page contributes exactly its title line.
            Assert.Equal(new[] { "Postural control assessment", "Modified clinical test of sensory interaction on balance", "Limits of stability", "Rhythmic weight shift" },
                Poppler("pdftotext", all).Split(new[] { '\n', '\f' }, StringSplitOptions.RemoveEmptyEntries));

            // Only Romberg is finished, so the report has two pages, and language 1 gives the
            // Spanish titles.
            string romberg = Build(1, new[] { true, false, false }, "patient", "romberg");
            Assert.Contains("Pages:           2", Poppler("pdfinfo", romberg));
            Assert.Equal(new[] { "Valoración del control postural", "Test clínico de interacción sensorial en el equilibrio modificado" },
                Poppler("pdftotext", romberg).Split(new[] { '\n', '\f' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
