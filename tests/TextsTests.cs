/*
 * Checks that MultilanguageManager returns exercise and screen texts as arrays indexed by
 * position. The counts and entries must match for English (0) and Spanish (1). The streaming
 * assets come from the test folder.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TextsTests
    {
        [Fact]
        public void ExerciseTextsComeByIndexInBothLanguages()
        {
            Engine.Reset();
            // The StreamingAssets folder is looked for under the base directory first, then beside
            // the test assembly.
            Application.streamingAssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
            if (!Directory.Exists(Application.streamingAssetsPath))
                Application.streamingAssetsPath = Path.Combine(Path.GetDirectoryName(typeof(TextsTests).Assembly.Location), "StreamingAssets");
            MultilanguageManager texts = new GameObject("MultilanguageManager").AddComponent<MultilanguageManager>();

            texts.currentLen = 0;
            // Entry 1 of the Romberg texts is the eyes-closed instruction in both languages, so
            // both lists must keep the same order.
            string[] romberg = texts.setTextsPosturographyLoS("PosturographyRomberg");
            Assert.Equal(7, romberg.Length);
            Assert.Equal("Stand upright with your eyes closed.", romberg[1]);
            Assert.Equal("Restart board", texts.setTextsPosturographyLoS("PosturographyTutorial")[3]);
            Assert.Equal(15, texts.getTexts("S3empezarJuego").Length);

            texts.currentLen = 1;
            Assert.Equal("Manténgase erguido con los ojos cerrados.", texts.setTextsPosturographyLoS("PosturographyRomberg")[1]);
            Assert.Equal("Reiniciar plataforma", texts.setTextsPosturographyLoS("PosturographyTutorial")[3]);
            Assert.Equal("Intente seguir el punto rojo.", texts.setTextsPosturographyLoS("PosturographyRWS")[0]);
            Assert.Equal(3, texts.setTextsPosturographyLoS("PosturographyLoS").Length);
            Engine.Reset();
        }
    }
}
