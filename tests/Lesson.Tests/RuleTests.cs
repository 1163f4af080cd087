/*
 * Checks lesson rules outside the main flows. These cover WAV parsing with an extra chunk, wrong
 * and empty answers, revealing the answer, the five-digit limit on the calculator and skipping the
 * typewriter with right arrow. Each test loads its own scene, and the shared base class disables
 * parallel runs, so scene state never crosses between tests.
 */
using System;
using System.IO;
using System.Reflection;
using Lesson;
using NAudio.Wave;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Lesson.Tests
{
    // The rules, branches and error paths that the jobs rest on.
    public class RuleTests : Lesson
    {
        [Fact]
        public void WAV_reads_rate_frames_and_the_first_channel_past_other_chunks()
        {
            var stream = new MemoryStream();
            // Stereo 16-bit audio at 8000 Hz stores samples interleaved. The four samples make two
            // frames, and the left channel gets samples 0 and 2, which are 0.5 and -1.
            using (var writer = new WaveFileWriter(stream, new WaveFormat(8000, 16, 2)))
            {
                writer.WriteSample(0.5f);
                writer.WriteSample(-0.25f);
                writer.WriteSample(-1f);
                writer.WriteSample(0.75f);
            }
            byte[] plain = stream.ToArray();
            var wav = new WAV(plain);
            Assert.Equal(8000, wav.Frequency);
            Assert.Equal(2, wav.SampleCount);
            Assert.Equal(0.5f, wav.LeftChannel[0], 3);
            Assert.Equal(-1f, wav.LeftChannel[1], 3);

            // A LIST chunk of odd size (padded) between fmt and data.
            int data = 12 + 8 + BitConverter.ToInt32(plain, 16);
            // The declared size is 3, so one pad byte follows and the whole chunk takes 12 bytes.
            byte[] list = { (byte)'L', (byte)'I', (byte)'S', (byte)'T', 3, 0, 0, 0, 1, 2, 3, 0 };
            byte[] withList = new byte[plain.Length + list.Length];
            Array.Copy(plain, withList, data);
            Array.Copy(list, 0, withList, data, list.Length);
            Array.Copy(plain, data, withList, data + list.Length, plain.Length - data);
            // The parse must skip the padded chunk and still find the same two frames.
            var other = new WAV(withList);
            Assert.Equal(2, other.SampleCount);
            Assert.Equal(-1f, other.LeftChannel[1], 3);
        }

        [Fact]
        public void Popup_check_with_a_wrong_or_an_empty_field_only_plays_traLoiSai()
        {
            Player.Load(4);
            Player.Wait(2);
            var popup = Get<CALTEVEX_KP_PopupAnswer>("Popup");
            Type("5");
            Player.Click("Check");
            Assert.Equal("traLoiSai", Playing());
            // The one-second wait lets the first feedback sound finish, so the second assertion
            // sees a new playback.
            Player.Wait(1);
            Type();
            Assert.Equal("", Get<TMPro.TMP_InputField>("Popup").text);
            Player.Click("Check");
            Assert.Equal("traLoiSai", Playing());
            Assert.False(popup.isTrueAnswer);
            Assert.False(Get<CALTEVEX_MoveObjectToTarget>("Ant").isMove);
            Assert.False(Get<Button>("Next").interactable);
        }

        [Fact]
        public void Show_answer_writes_the_answer_walks_the_ant_and_unlocks_next_at_once()
        {
            Player.Load(4);
            Player.Wait(2);
            Player.Click("ShowAnswer");
            // Revealing the answer fills the field with 6 and unlocks Next at once, with no check
            // step.
            Assert.Equal("6", Get<TMPro.TMP_InputField>("Popup").text);
            Assert.True(Get<CALTEVEX_MoveObjectToTarget>("Ant").isMove);
            Assert.True(Get<Button>("Next").interactable);
        }

        [Fact]
        public void Calculator_stops_at_five_digits_until_one_is_deleted()
        {
            Player.Load(4);
            Player.Click("Popup");
            // The sixth key is ignored, and the field stays at 12345.
            foreach (string key in new[] { "1", "2", "3", "4", "5", "6" }) Player.Click("Calculator/" + key);
            Assert.Equal("12345", Text("Number"));
            Assert.False(Get<Button>("Calculator/7").interactable);
            Player.Click("btnDelete");
            Player.Click("Calculator/7");
            Assert.Equal("12347", Text("Number"));
        }

        [Fact]
        public void Right_arrow_completes_the_typing_and_it_stays_complete()
        {
            Player.Load(1);
            // Sets the private `leadingChar` field on the `Greeting` typewriter to "_" through
            // reflection before the first frames run.
            typeof(TypewriterUI).GetField("leadingChar", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Get<TypewriterUI>("Greeting"), "_");
            Player.Wait(1.3f);
            const string greeting = "Xin chào các bạn! Hôm nay chúng ta cùng tìm hiểu các khối hình nhé.";
            // After 1.3 seconds the greeting is still typing, so the right-arrow press below is
            // what completes it.
            Assert.NotEqual(greeting, Text("Greeting"));
            Player.Key(KeyCode.RightArrow);
            Assert.Equal(greeting, Text("Greeting"));
            Assert.True(Get<TypewriterUI>("Greeting").isWritingComplete);
            Player.Wait(1);
            // One more second of play must not start the typing again or change the completed
            // text.
            Assert.Equal(greeting, Text("Greeting"));
        }
    }
}
