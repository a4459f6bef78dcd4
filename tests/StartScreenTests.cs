/*
 * Clicking English and then Spanish on the start screen must switch the title between both
 * languages.
 */
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartScreenTests
    {
        [Fact]
        public void LanguageButtonsSwitchTheStartScreenTexts()
        {
            Play.NewDataFolder();
            string output = Play.Run("click setLanguage 0; show; click ButtonSpanish; show");
            Assert.Contains("TextTitle: Postural control assessment", output);
            Assert.Contains("TextTitle: Valoración del control postural", output);
        }
    }
}
