/*
 * Test helpers that look up lesson scene objects by name, read their position, text, animation
 * state and playing sound, and drive input through `Player`. `Load` installs the scene builder,
 * loads the scene, lets the caller patch it and then runs one frame, so patches are in place
 * before the first frame. `Logged` captures console output, and `Type`, `FinishChats` and
 * `ShowApplyAnswers` replay fixed input sequences.
 */
using System;
using System.Linq;
using Lesson;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lesson.Tests
{
    // Shared steps: the scene objects the tests read, and what plays.
    public abstract class Lesson
    {
        protected static GameObject Obj(string name) => Player.Find(name);
        protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
        protected static bool Active(string name) => Obj(name).activeInHierarchy;
        protected static Vector3 Pos(string name) => Obj(name).transform.localPosition;
        /// <summary>
        /// Uses the TextMeshPro text when the object has one and otherwise falls back to a legacy
        /// UI `Text`.
        /// </summary>
        protected static string Text(string name) => Get<TMP_Text>(name)?.text ?? Get<Text>(name).text;
        protected static int Scene => SceneManager.GetActiveScene().buildIndex;
        protected static string State(string name) => Get<Animator>(name).state;

        /// <summary>
        /// Returns null when the shared audio source is idle, so tests can assert on silence as
        /// well as on a clip name.
        /// </summary>
        protected static string Playing() => AudioPath.Instance._sound.isPlaying ? Player.AudioName() : null;

        protected static void Near(float x, float y, Vector3 actual)
        {
            // Only x and y are checked, each within 0.01, so z is ignored.
            Assert.True(Math.Abs(actual.x - x) < 0.01f && Math.Abs(actual.y - y) < 0.01f, $"expected ({x}, {y}), was {actual}");
        }

        protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, was {actual}");

        // Builds a scene, lets `change` set what a scene could leave unset, then runs the first frame.
        protected static void Load(int scene, Action change)
        {
            // The builder must be set before `LoadScene` runs, because the load uses it.
            Engine.sceneBuilder = Scenes.Build;
            Engine.LoadScene(scene);
            change();
            Engine.Frame();
        }

        // What the lesson prints to the console while `run` runs.
        protected static string Logged(Action run)
        {
            var console = new System.IO.StringWriter();
            System.IO.TextWriter was = Console.Out;
            Console.SetOut(console);
            // The finally block restores the previous writer even if `run` throws, so later output
            // is not lost in the capture.
            try { run(); }
            finally { Console.SetOut(was); }
            return console.ToString();
        }

        protected static void Type(params string[] keys)
        {
            // Opens the calculator on the popup, presses each key in order and then confirms with
            // `btnNhap`. With no keys this submits an empty field.
            Player.Click("Popup");
            foreach (string key in keys) Player.Click("Calculator/" + key);
            Player.Click("btnNhap");
        }

        // The explore chats, each skipped by right arrow, until the next-step button unlocks.
        protected static void FinishChats()
        {
            // Waits 2.1 seconds, then presses right arrow three times with a 0.6-second wait after
            // each press.
            Player.Wait(2.1f);
            for (int i = 0; i < 3; i++)
            {
                Player.Key(KeyCode.RightArrow);
                Player.Wait(0.6f);
            }
        }

        protected static void ShowApplyAnswers()
        {
            Player.Load(5);
            Player.Key(KeyCode.RightArrow);
            Player.Wait(0.6f);
        }
    }
}
