/*
 * Exercises rules that the screens and exercises rely on without loading any scene. These cover
 * ScenesLoader parameters and how they are replaced on each load. They cover how
 * PosturographyManager averages repeated Romberg runs, reports each test as finished with an empty
 * string, scales LoS values for RWS and clears everything between patients. The last test checks
 * when TurnOffArrows deactivates its object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules the screens and exercises rest on: scene parameters, the assessment's averages and finished checks, the arrows.</summary>
    public class RulesTests
    {
        [Fact]
        public void SceneParametersLastUntilTheNextLoad()
        {
            ScenesLoader.Load("S1login", new Dictionary<string, string> { { "version", "3" } });
            Assert.Equal("3", ScenesLoader.getParam("version"));
            // A key that was never set gives null, while a key dropped by a later load gives "",
            // as the next load shows.
            Assert.Null(ScenesLoader.getParam("step"));
            ScenesLoader.setParam("step", "1");
            // Setting a key that already exists throws rather than overwriting it.
            Assert.Throws<ArgumentException>(() => ScenesLoader.setParam("step", "2"));
            ScenesLoader.Load("S1login");
            Assert.Equal("", ScenesLoader.getParam("version"));
            // The key/value overload leaves exactly one parameter, replacing the ones passed
            // before.
            ScenesLoader.Load("S1login", "version", "4");
            Assert.Equal(new Dictionary<string, string> { { "version", "4" } }, ScenesLoader.getSceneParameters());
            Engine.Reset();
        }

        [Fact]
        public void AssessmentAveragesRepetitionsAndChecksWhatIsFinished()
        {
            Engine.Reset();
            PosturographyManager manager = new GameObject("PosturographyManager").AddComponent<PosturographyManager>();
            // Each finished check returns a non-empty string until its results exist, and "" once
            // they do.
            Assert.NotEqual("", manager.IsRombergFinished());
            Assert.NotEqual("", manager.IsLoSFinished());
            Assert.NotEqual("", manager.IsRWSFinished());

            // Three runs of Romberg exercise 2 are averaged: anteposterior (2+4+6)/3 = 4,
            // mediolateral (1+3+5)/3 = 3, velocity (0.5+1.5+1)/3 = 1, position ((1+3+2)/3,
            // (-1+1+3)/3) = (2, 1), with 3 repetitions.
            manager.SetRombergValues(2, 2f, 1f, 0.5f, new Vector2(1f, -1f));
            manager.SetRombergValues(2, 4f, 3f, 1.5f, new Vector2(3f, 1f));
            manager.SetRombergValues(2, 6f, 5f, 1f, new Vector2(2f, 3f));
            RombergValoration romberg = manager.GetRombergValoration(2);
            Assert.Equal((3f, 4f, 3f, 1f, new Vector2(2f, 1f)), (romberg.repetitions, romberg.rombergAnteposterior, romberg.rombergMediolateral, romberg.rombergVelmedia, romberg.rombergPosMedia));
            // Exercise 5 was never set, so it reports zero repetitions.
            Assert.Equal(0f, manager.GetRombergValoration(5).repetitions);
            Assert.Equal("", manager.IsRombergFinished());

            float[] ones = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
            // LoS takes four arrays of eight values and RWS takes six before their checks report
            // finished.
            manager.SetLoSValues(ones, ones, ones, ones);
            manager.SetRWSValues(new[] { 1f, 1f, 1f, 1f, 1f, 1f });
            manager.setRombergVarAux(2, 5f, 4f, 1f, new Vector2(1f, 1f));
            Assert.Equal("", manager.IsLoSFinished());
            Assert.Equal("", manager.IsRWSFinished());

            manager.LoSVerticalTop = 600f;
            manager.LoSHorizontalRight = 300f;
            // Both stored LoS values are divided by 3: 600 becomes 200 and 300 becomes 100.
            manager.setLosValuesToRWS(3);
            Assert.Equal((200f, 100f), (manager.GetLoSVerticalTop(), manager.GetLoSHorizontalRight()));

            manager.setListVector(new List<Vector2> { Vector2.zero }, new List<double> { 0.0 });
            // Closing clears the Romberg averages, the recorded points, the LoS and RWS results
            // and the auxiliary excursion value.
            manager.ClosePosturographyValoration();
            Assert.Equal(0f, manager.GetRombergValoration(2).repetitions);
            Assert.Empty(manager.listVector);
            // The next patient starts with nothing finished and no results of this one.
            Assert.NotEqual("", manager.IsLoSFinished());
            Assert.NotEqual("", manager.IsRWSFinished());
            Assert.Equal((0f, 0f, 0f, 0f), (manager.GetLoSValoration().maxDistanceArray[0], manager.GetRWSValoration().directionControlArray[0], manager.GetLoSHorizontalRight(), manager.resultMaxExcursionAnteposteriorAux));
            Engine.Reset();
        }

        [Fact]
        public void ArrowsAreTurnedOffOnlyWithAParent()
        {
            Engine.Reset();
            GameObject arrows = new GameObject("ArrowsBackToCenter");
            TurnOffArrows turnOff = arrows.AddComponent<TurnOffArrows>();
            // With no parent set, TurnOff leaves the object active.
            turnOff.TurnOff();
            Assert.True(arrows.activeInHierarchy);
            turnOff.parent = arrows;
            turnOff.TurnOff();
            Assert.False(arrows.activeInHierarchy);
            Engine.Reset();
        }
    }
}
