using System;
using System.Data;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The screens from the start to the assessment, through the scenes the Player builds.</summary>
    public class ScreensTests
    {
        private static long[] Sessions()
        {
            // Each Session row adds its patient id and then its session id, so {1, 1, 1, 2} means
            // two sessions of patient 1.
            return Play.Query("SELECT patientid, idSession FROM Session").SelectMany(r => r).Select(Convert.ToInt64).ToArray();
        }

        [Fact]
        public void StartScreenOpensAndClosesTheSupportDialogAndTheFaq()
        {
            Play.NewDataFolder();
            string[] shows = Play.Shows(Play.Run("click ButtonSupport; show; click ButtonCloseDialog; show; click ButtonFaq"));
            Assert.Contains("TextSupportDialog: For support", shows[0]);
            Assert.DoesNotContain("TextSupportDialog", shows[1]);
            Assert.Contains("OpenURL: ", shows[1]);
            Assert.Contains("FAQ_sp.pdf", shows[1]);
        }

        [Fact]
        public void PatientIsChosenByPartOfTheName()
        {
            Play.AddPatients("Ana Garcia", "Juan Perez", "Mariana Lopez");
            // The search "ARIA" matches only Mariana Lopez, so the case of the typed text does not
            // matter; before the search the list holds all three patients.
            string[] shows = Play.Shows(Play.Run("scene S2buscarUsuario; show; type InputNombre ARIA; click ButtonSearch; show; "
                + "pick DropPacientes 1; click ButtonChoose; wait 1; show"));
            Assert.Contains("DropPacientes: [0] Ana Garcia 05/03/1980 of 3", shows[0]);
            Assert.Contains("DropPacientes: [0] Mariana Lopez 05/03/1980 of 1:", shows[1]);
            Assert.Contains("TextTitle: Choose the tests", shows[2]);
            Assert.Equal("Mariana Lopez", staticDataScript.getPatientActive().name);
        }

        [Fact]
        public void TestChoiceFollowsItsTogglesAndStartsASession()
        {
            Play.AddPatients("Ana Garcia");
            // Toggling select-all twice clears every test, so Start opens the warning dialog.
            // Turning RWS on also turns LoS on, and turning LoS off turns RWS off. The second
            // Start is refused, so only one session is stored.
            string output = Play.Run(Play.Begin + "show; "
                + "click ToggleSelectAll; click ToggleSelectAll; click ButtonStart; show; click ButtonAcceptDialog; "
                + "click ToggleRWS; show; click ToggleLoS; show; click ToggleRawData; show; "
                + "click ButtonHelpRWS; click ToggleLoS; click ButtonStart; click ButtonStart; wait 1; show");
            string[] shows = Play.Shows(output);
            Assert.Contains("ToggleRomberg: on\nToggleLoS: on\nToggleRWS: on", shows[0]);
            Assert.Contains("TextDialog: Select one valoration", shows[1]);
            Assert.Contains("ToggleLoS: on\nToggleRWS: on", shows[2]);
            Assert.Contains("ToggleLoS: off\nToggleRWS: off", shows[3]);
            Assert.Contains("TextRawData: Raw data files will be stored in: C:/NRHB/Downloads/Posturography/wiiData", shows[4]);
            Assert.True(staticDataScript.saveXandY);
            Assert.Contains("ButtonStart is not interactable", output);
            Assert.Contains("TextLoS: Limits of stability", shows[5]);
            Assert.Contains("Pantalla actual: PosturographyLoS", output);
            // The chosen test is followed by the statistics scene.
            Assert.Equal(new[] { "PosturographyLoS", "S3estadisticasUsuario" }, staticDataScript.gameScenes);
            Assert.Equal(new long[] { 1, 1 }, Sessions());
        }

        [Fact]
        public void AssessmentScreenWithoutResultsSkipsBacksAndStops()
        {
            Play.AddPatients("Ana Garcia");
            // Romberg has no results yet, so continue stays disabled and its click is refused.
            // Skip moves to LoS and then RWS, back returns to LoS, and skipping past RWS leaves
            // nothing to show. A second start stopped at once returns to patient search and stores
            // a second session.
            string output = Play.Run(Play.Begin + "click ButtonStart; wait 1; show; "
                + "click continueButton; click ButtonSkip; wait 1; show; click ButtonSkip; wait 1; show; "
                + "click ButtonBack; wait 1; show; click ButtonSkip; wait 1; click ButtonSkip; wait 1; show; "
                + Play.Begin + "click ButtonStart; wait 1; click ButtonStop; wait 1; show");
            string[] shows = Play.Shows(output);
            Assert.Contains("TextRomberg01: Eyes open, firm surface", shows[0]);
            Assert.Contains("continueButton: [disabled]", shows[0]);
            Assert.Contains("continueButton is not interactable", output);
            Assert.Contains("TextLoS: Limits of stability", shows[1]);
            Assert.DoesNotContain("TextRomberg", shows[1]);
            Assert.Contains("continueButton: [disabled]", shows[1]);
            Assert.Contains("TextRWS: Rhythmic weight shift", shows[2]);
            Assert.Contains("continueButton: [disabled]", shows[2]);
            Assert.Contains("TextLoS: Limits of stability", shows[3]);
            // Nothing is shown between the last show and the next scene command.
            Assert.Equal("", shows[4].Substring(0, shows[4].IndexOf("> scene")).Trim());
            Assert.Contains("TextTitle: Find patient", shows[5]);
            Assert.Equal(new long[] { 1, 1, 1, 2 }, Sessions());
        }
    }
}
