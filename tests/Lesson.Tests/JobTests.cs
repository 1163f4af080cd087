/*
 * Drives the lesson's scenes end to end through the Player and lookup helpers inherited from
 * Lesson. Most tests load a scene by index, send keys, clicks and drags, and advance game time
 * with Player.Wait. They then assert on what the scripts left behind: which objects are active,
 * positions, texts, colours, animator states, the clip playing and the current Scene index. Time
 * adds up within a test, so each wait sets the moment a later assertion sees, and changing one
 * shifts every later check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Lesson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Lesson.Tests
{
    // One test a job of jobs.md, run from its scene as the pupil would.
    public class JobTests : Lesson
    {
        /// <summary>
        /// The main canvas stays hidden until the right arrow. Three seconds later the slides must
        /// be at rest, with BackgroundNoiDung at (0, 0), Panel4 at (-300, -150) and Start shown.
        /// The left arrow hides it all again within a second. The right click and three more
        /// seconds must then bring Start back, because a click only reaches an active, enabled
        /// control and the final click has to load scene 1.
        /// </summary>
        [Fact]
        public void Intro_slides_in_and_back_and_starts_the_lesson()
        {
            Player.Load(0);
            Assert.False(Active("CanvasMain"));
            Player.Key(KeyCode.RightArrow);
            Player.Wait(3);
            Near(0, 0, Pos("BackgroundNoiDung"));
            Near(-300, -150, Pos("Panel4"));
            Assert.True(Active("Start"));
            Player.Key(KeyCode.LeftArrow);
            Player.Wait(1);
            Assert.False(Active("CanvasMain"));
            // Checking activeSelf proves Start itself was switched off; with its canvas parent
            // inactive, an activeInHierarchy check would pass anyway.
            Assert.False(Obj("Start").activeSelf);
            Player.RightClick();
            Player.Wait(3);
            Player.Click("Start");
            Assert.Equal(1, Scene);
        }

        /// <summary>
        /// No must close the box, and reopening it and choosing Yes is expected to set the host's
        /// Quit flag.
        /// </summary>
        [Fact]
        public void Quit_box_opens_closes_and_quits()
        {
            Player.Load(0);
            Player.Click("Quit");
            Assert.True(Active("MessageBoxQuit"));
            Player.Click("No");
            Assert.False(Active("MessageBoxQuit"));
            Player.Click("Quit");
            Player.Click("Yes");
            Assert.True(Player.Quit);
        }

        [Fact]
        public void Opening_types_the_greeting_then_offers_the_start()
        {
            // Logged captures what is logged during the load and the first 1.1 seconds, and
            // Assert.Single on the regex matches requires the path message exactly once, so a
            // repeat or an absence fails.
            string log = Logged(() => { Player.Load(1); Player.Wait(1.1f); });
            Assert.Single(Regex.Matches(log, "Da nhan duoc duong dan"));
            Near(-600, -200, Pos("OpeningPika"));
            Near(0, 200, Pos("OpeningChat"));
            Assert.Equal("First", Playing());
            // StartLesson stays off until the greeting has been typed; six more seconds, 7.1 after
            // the load, are allowed before the text must start with the greeting and the button
            // appear.
            Assert.False(Obj("StartLesson").activeSelf);
            Player.Wait(6);
            Assert.StartsWith("Xin chào", Text("Greeting"));
            Assert.True(Active("StartLesson"));
            Player.Click("StartLesson");
            Assert.Equal(2, Scene);
        }

        /// <summary>
        /// Switching to question 2 must update the label and hide question 1 at once, while
        /// question 2's GiaiDo button only appears later. The 2.5-second wait covers that delay so
        /// the click on GiaiDo is delivered. That click swaps GiaiDo for the answer, sets Pika's
        /// congratulation state and plays traLoiDung.
        /// </summary>
        [Fact]
        public void Warm_up_question_is_typed_then_revealed()
        {
            Player.Load(1);
            Player.Wait(1.2f);
            Assert.Equal("Câu 1:", Text("QuestionLabel"));
            Assert.True(Active("Question1"));
            Assert.Equal("PikaQues", State("Pika"));
            Player.Click("Q2");
            Assert.Equal("Câu 2:", Text("QuestionLabel"));
            Assert.False(Active("Question1"));
            Assert.False(Active("Question2/GiaiDo"));
            Player.Wait(2.5f);
            Player.Click("Question2/GiaiDo");
            Assert.True(Obj("Question2/Answer").activeSelf);
            Assert.False(Obj("Question2/GiaiDo").activeSelf);
            Assert.Equal("pikaCongratulation", State("Pika"));
            Assert.Equal("traLoiDung", Playing());
        }

        /// <summary>
        /// The 3.5-second wait lets Question1's GiaiDo button appear. The puzzle panel must hide
        /// all four of Pika, Chat, Questions and Question1, and Return must restore every one of
        /// them.
        /// </summary>
        [Fact]
        public void Puzzle_panel_hides_the_question_and_return_brings_it_back()
        {
            Player.Load(1);
            Player.Wait(3.5f);
            Player.Click("Question1/GiaiDo");
            Assert.True(Active("Panel1"));
            Assert.All(new[] { "Pika", "Chat", "Questions", "Question1" }, n => Assert.False(Active(n)));
            Player.Click("Panel1/Frame/Return");
            Assert.False(Active("Panel1"));
            Assert.All(new[] { "Pika", "Chat", "Questions", "Question1" }, n => Assert.True(Active(n)));
        }

        /// <summary>
        /// At 1.9 seconds no chat has begun and NextStep is locked. The loop's waits put the checks
        /// at 2.1, 2.7 and 3.3 seconds after the load, each expecting chat i shown with its KP_Chat
        /// i clip, and a right-arrow press follows each check.
        /// </summary>
        [Fact]
        public void Explore_chats_are_typed_in_turn_with_their_sounds()
        {
            Player.Load(2);
            Player.Wait(1.9f);
            Assert.False(Active("Chat1"));
            Assert.False(Get<Button>("NextStep").interactable);
            for (int i = 1; i <= 3; i++)
            {
                Player.Wait(i == 1 ? 0.2f : 0.6f);
                Assert.True(Active("Chat" + i));
                Assert.Equal("KP_Chat" + i, Playing());
                Player.Key(KeyCode.RightArrow);
            }
            // NextStep stays locked right after the third chat and unlocks 0.6 seconds later, 3.9
            // seconds after the load.
            Assert.False(Get<Button>("NextStep").interactable);
            Player.Wait(0.6f);
            Assert.True(Get<Button>("NextStep").interactable);
        }

        /// <summary>
        /// After NextStep and a second, Model is expected at x = -3 with the answers, tag boxes,
        /// reload button and Pick shown. A second NextStep must bring Model back to the origin,
        /// show Chat and hide the answers.
        /// </summary>
        [Fact]
        public void Explore_next_step_shows_the_tags_reload_reshuffles_and_next_goes_back()
        {
            Player.Load(2);
            FinishChats();
            Player.Click("NextStep");
            Player.Wait(1);
            Near(-3, 0, Pos("Model"));
            Assert.All(new[] { "Answers", "TagBoxes", "ReloadTags", "Pick" }, n => Assert.True(Active(n)));
            Assert.False(Active("Chat"));
            Assert.False(Active("Base/Canvas/Label"));
            // The three slot positions are recorded before any drag, so they are the starting
            // layout that ReloadTags must restore.
            var slots = Enumerable.Range(0, 3).Select(i => Obj("Answers").transform.GetChild(i).localPosition).ToArray();
            Player.Drag("Tag1", "BoxMặt");
            Player.Click("ReloadTags");
            var tags = Obj("Answers").transform;
            // Names are compared sorted because reloading may reorder the children. The position
            // check below ties each child index to the slot of the same index, so whichever tag
            // comes first must sit in the first slot. Every tag's colour must also be back to
            // white.
            Assert.Equal(new[] { "Tag1", "Tag2", "Tag3" }, tags.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
            for (int i = 0; i < 3; i++) Near(slots[i], tags.GetChild(i).localPosition);
            Assert.All(tags.Cast<Transform>(), t => Assert.Equal(Color.white, t.GetComponent<Image>().color));
            Player.Click("NextStep");
            Player.Wait(1);
            Near(0, 0, Pos("Model"));
            Assert.True(Active("Chat"));
            Assert.False(Active("Answers"));
        }

        /// <summary>
        /// Dropping Tag1 on BoxĐỉnh must turn it green, (0, 0.8, 0), and play traLoiDung at once;
        /// the clip captured next must still be the one playing 0.2 seconds later.
        /// </summary>
        [Fact]
        public void Dragging_a_tag_onto_its_box_marks_it_right_and_onto_another_wrong()
        {
            Player.Load(2);
            FinishChats();
            Player.Click("NextStep");
            Player.Wait(1);
            Player.Drag("Tag1", "BoxĐỉnh");
            Assert.Equal(new Color(0, 0.8f, 0), Get<Image>("Tag1").color);
            Assert.Equal("traLoiDung", Playing());
            AudioClip clip = AudioPath.Instance._sound.clip;
            Player.Wait(0.2f);
            Assert.Same(clip, AudioPath.Instance._sound.clip);
            var tag = Get<CALTEVEX_DragUI>("Tag1");
            // The drag handlers are called directly with a hand-built PointerEventData, so the
            // move is exactly the delta. Starting on BoxĐỉnh, the tag is expected at the box's x +
            // 10 and the same y, and picking it up again must reset its green colour to white.
            var pointer = new PointerEventData { pointerDrag = tag.gameObject, delta = new Vector2(10, 0) };
            tag.OnBeginDrag(pointer);
            tag.OnDrag(pointer);
            Player.Wait(0.02f);
            Near(Pos("BoxĐỉnh").x + 10, Pos("BoxĐỉnh").y, Pos("Tag1"));
            Assert.Equal(Color.white, Get<Image>("Tag1").color);
            // A wrong box turns the tag red at once, but the traLoiSai clip is only checked after
            // 0.02 seconds, unlike the right answer's clip.
            Player.Drag("Tag2", "BoxMặt");
            Assert.Equal(Color.red, Get<Image>("Tag2").color);
            Player.Wait(0.02f);
            Assert.Equal("traLoiSai", Playing());
        }

        /// <summary>
        /// With the default selection, an edge click must leave the edge's material Base while a
        /// vertex click shows Dinh1's renderer. tgCanh then highlights edges and hides the shown
        /// vertex, and tgMat shows faces.
        /// </summary>
        [Fact]
        public void Solid_vertices_edges_faces_rotate_and_return()
        {
            Player.Load(2);
            Player.Click("Box1");
            Player.Wait(1);
            Assert.True(Active("Solid1"));
            Assert.False(Active("Model"));
            Near(0, 0, Pos("Solid1"));
            Player.Click("Solid1/Canh/Canh1");
            Assert.Equal("Base", Get<MeshRenderer>("Solid1/Canh/Canh1").material.name);
            Player.Click("Dinh1");
            Assert.True(Get<MeshRenderer>("Dinh1").enabled);
            Player.Click("tgCanh");
            Player.Click("Canh2");
            Assert.Equal("Highlight", Get<MeshRenderer>("Canh2").material.name);
            Assert.False(Get<MeshRenderer>("Dinh1").enabled);
            Player.Click("tgMat");
            Assert.True(Get<MeshRenderer>("Mat1").enabled);
            Player.Click("Rotate");
            Assert.False(Get<SpriteRenderer>("Background").enabled);
            Player.Click("Rotate");
            Assert.True(Get<SpriteRenderer>("Background").enabled);
            // Rotate is clicked a third time so rotation is still on when Return is clicked;
            // Return must then hide Solid1 and restore Model, the background sprite and an
            // interactable NextStep by itself.
            Player.Click("Rotate");
            Player.Click("Return");
            Assert.False(Active("Solid1"));
            Assert.True(Active("Model"));
            Assert.True(Get<SpriteRenderer>("Background").enabled);
            Assert.True(Get<Button>("NextStep").interactable);
        }

        /// <summary>
        /// Activity1 opens FlowerCanvas and hides Wood. After four seconds the question, its text,
        /// the answers at (400, -200) and WoodBox at the origin are expected, and clicking WoodBox
        /// starts its WoodAnimation state.
        /// </summary>
        [Fact]
        public void Activity_opens_with_its_canvas_plays_and_turns_the_object()
        {
            Player.Load(3);
            Player.Click("Activity1");
            Assert.True(Active("FlowerCanvas"));
            Assert.False(Active("Wood"));
            Player.Wait(4);
            Near(0, 300, Pos("FlowerQuestion"));
            Assert.Equal("Chiếc hộp gỗ có dạng khối gì?", Text("FlowerText"));
            Near(400, -200, Pos("FlowerAnswers"));
            Near(0, 0, Pos("WoodBox"));
            Player.Click("WoodBox");
            Assert.Equal("WoodAnimation", State("WoodBox"));
            Player.RightDrag("WoodBox", 10, 0);
            // A right drag of 10 along x is expected to leave a yaw of 330, a turn of -30 degrees
            // since euler angles read from 0 to 360; xUnit's last argument 1 compares to one
            // decimal place.
            Assert.Equal(330, Obj("WoodBox").transform.localRotation.eulerAngles.y, 1);
        }

        /// <summary>
        /// Part1 must show Flower1 only and turn off its own collider so it cannot be clicked
        /// twice, and Anim1 and QuayLai appear after four seconds.
        /// </summary>
        [Fact]
        public void Flower_shows_once_per_part_and_again_after_reopening()
        {
            Player.Load(3);
            Player.Click("Activity2");
            Player.Click("Part1");
            Assert.True(Active("Flower1"));
            Assert.False(Active("Flower2"));
            Assert.False(Get<BoxCollider>("Part1").enabled);
            Assert.False(Active("Anim1"));
            Player.Wait(4);
            Assert.True(Active("Anim1"));
            Assert.True(Active("QuayLai"));
            Player.Click("QuayLai");
            Assert.False(Active("Wood"));
            // Reopening after QuayLai must reset the part, with Flower1 hidden and Part1's
            // collider on again.
            Player.Click("Activity2");
            Assert.False(Active("Flower1"));
            Assert.True(Get<BoxCollider>("Part1").enabled);
        }

        /// <summary>
        /// After two seconds the question and popup are expected at (0, 350) and (600, 0). Typing 6
        /// and checking must play traLoiDung and start the ant while Next stays locked. Three
        /// seconds later the ant must have stopped at (0.5, 1.25, -0.5), facing a yaw of 180, with
        /// Body's exit flag set and Next unlocked.
        /// </summary>
        [Fact]
        public void Right_answer_walks_the_ant_to_its_target_and_unlocks_next()
        {
            Player.Load(4);
            Player.Wait(2);
            Near(0, 350, Pos("Question1"));
            Near(600, 0, Pos("Popup"));
            Type("6");
            Player.Click("Check");
            Assert.Equal("traLoiDung", Playing());
            var ant = Get<CALTEVEX_MoveObjectToTarget>("Ant");
            Assert.True(ant.isMove);
            Assert.False(Get<Button>("Next").interactable);
            Player.Wait(3);
            Near(new Vector3(0.5f, 1.25f, -0.5f), Pos("Ant"));
            Assert.False(ant.isMove);
            Assert.Equal(180, ant.transform.localRotation.eulerAngles.y, 1);
            Assert.True(Get<Animator>("Body").GetBool("exit"));
            Assert.True(Get<Button>("Next").interactable);
        }

        /// <summary>
        /// Route3 must colour exactly Edge2, Edge6 and Edge7 with the Route material; the query
        /// reads every child of Paths, and the names are sorted before comparing.
        /// </summary>
        [Fact]
        public void Route_toggle_colours_its_path_and_the_ant_walks_it()
        {
            Player.Load(4);
            Player.Click("Route3");
            var edges = Obj("Paths").transform.Cast<Transform>().Where(e => e.GetComponent<MeshRenderer>().material.name == "Route").Select(e => e.name);
            Assert.Equal(new[] { "Edge2", "Edge6", "Edge7" }, edges.OrderBy(n => n));
            Player.Click("AntGo");
            Player.Wait(0.4f);
            // 0.4 seconds into the walk the ant must still be at its start x of -0.5, to three
            // decimals, but above y 0.5, so it climbs before it moves sideways.
            Assert.Equal(-0.5f, Pos("Ant").x, 3);
            Assert.True(Pos("Ant").y > 0.5f);
            Player.Wait(3);
            Near(new Vector3(0.5f, 1.25f, -0.5f), Pos("Ant"));
            Player.Click("ReloadAnt");
            Near(new Vector3(-0.5f, 0.25f, 0.5f), Pos("Ant"));
            var ant = Get<CALTEVEX_MoveObjectToTarget>("Ant");
            // With the waypoint list emptied, the ant must still get from (-0.5, 0.25, 0.5) to the
            // same end point within 1.5 seconds, and stop facing 180 as on the full route.
            ant.lstTarget = new System.Collections.Generic.List<Transform>();
            Player.Click("AntGo");
            Player.Wait(1.5f);
            Near(new Vector3(0.5f, 1.25f, -0.5f), Pos("Ant"));
            Assert.False(ant.isMove);
            Assert.Equal(180, ant.transform.localRotation.eulerAngles.y, 1);
        }

        /// <summary>
        /// Keys append digits and btnDelete removes the last, so 1, 2, 3 give 123 and then 12. Move
        /// turns the calculator's drag script off and on again. It is left on for the drag that
        /// must carry the calculator onto Question1's position, recorded beforehand.
        /// </summary>
        [Fact]
        public void Calculator_types_deletes_submits_closes_and_toggles_dragging()
        {
            Player.Load(4);
            Player.Click("Popup");
            Assert.True(Active("Calculator"));
            Assert.True(Get<CALTEVEX_DragUI>("Calculator").enabled);
            foreach (string key in new[] { "1", "2", "3" }) Player.Click("Calculator/" + key);
            Assert.Equal("123", Text("Number"));
            Player.Click("btnDelete");
            Assert.Equal("12", Text("Number"));
            Player.Click("Move");
            Assert.False(Get<CALTEVEX_DragUI>("Calculator").enabled);
            Player.Click("Move");
            Assert.True(Get<CALTEVEX_DragUI>("Calculator").enabled);
            Vector3 onto = Obj("Question1").transform.position;
            Player.Drag("Calculator", "Question1");
            Near(onto, Obj("Calculator").transform.position);
            foreach (string key in new[] { "3", "4", "5" }) Player.Click("Calculator/" + key);
            // After the delete, 3, 4 and 5 bring the number to five digits, 12345, and key 6 is
            // then expected to be uninteractable, so five is the limit.
            Assert.False(Get<Button>("Calculator/6").interactable);
            Player.Click("btnNhap");
            Assert.Equal("12345", Get<TMPro.TMP_InputField>("Popup").text);
            Assert.False(Active("Calculator"));
            // btnNhap copies the number into the Popup field and closes the calculator. Reopening
            // must show 0 again, and a first key replaces that 0 rather than appending, giving 6,
            // not 06.
            Player.Click("Popup");
            Assert.Equal("0", Text("Number"));
            Player.Click("Calculator/6");
            Assert.Equal("6", Text("Number"));
            Player.Click("Close");
            Assert.False(Active("Calculator"));
        }

        /// <summary>
        /// ShowAnswer and Next move from the ant item to the lantern item, with six seconds allowed
        /// for its intro. Each question gets 1.5 seconds before typing. 0.1 second after Check, the
        /// label must show the answer in red colour markup, and LanternItem must take that
        /// question's state.
        /// </summary>
        [Fact]
        public void Lantern_questions_take_12_and_30()
        {
            Player.Load(4);
            Player.Wait(1);
            Player.Click("ShowAnswer");
            Player.Click("Next");
            Assert.True(Active("LanternItem"));
            Assert.False(Active("AntItem"));
            Player.Wait(6);
            Player.Click("QuestionA");
            Player.Wait(1.5f);
            Type("1", "2");
            Player.Click("Check");
            Player.Wait(0.1f);
            Assert.Equal("A. Mỗi chiếc đèn lồng cần dùng <color=#FF0000>12</color> nan tre", Text("QuestionA/Label"));
            Assert.Equal("DenLongA", State("LanternItem"));
            Player.Click("QuestionB");
            Player.Wait(1.5f);
            Type("3", "0");
            Player.Click("Check");
            Player.Wait(0.1f);
            Assert.Equal("traLoiDung", Player.AudioName());
            Assert.Equal("B. 5 Chiếc đèn lồng như vậy cần dùng <color=#FF0000>30</color> tờ giấy", Text("QuestionB/Label"));
            Assert.Equal("DenLongB", State("LanternItem"));
        }

        /// <summary>
        /// The timer reads 00:10 before the clock is clicked. 3.1 seconds after the click the start
        /// notice is cleared and three whole seconds are off the display, giving 00:07. 11.1
        /// seconds after the click it must rest at 00:00, not below, with the end notice and the
        /// ring clip.
        /// </summary>
        [Fact]
        public void Countdown_starts_falls_and_rings_at_zero()
        {
            Player.Load(4);
            Assert.Equal("00:10", Text("Timer"));
            Player.Click("Clock");
            Assert.Equal("Bắt đầu", Text("Notification"));
            Assert.Equal("10s", Playing());
            Player.Wait(3.1f);
            Assert.Equal("", Text("Notification"));
            Assert.Equal("00:07", Text("Timer"));
            Player.Wait(8);
            Assert.Equal("00:00", Text("Timer"));
            Assert.Equal("Hết giờ", Text("Notification"));
            Assert.Equal("ring", Playing());
        }

        /// <summary>
        /// Answer1 is hidden at load and shown by 2.2 seconds. A wrong answer paints Marker red and
        /// a right one green (0, 0.8, 0), each with its own message and clip. The right one also
        /// starts Firework1, which must be stopped five seconds later.
        /// </summary>
        [Fact]
        public void Apply_answer_wrong_then_right()
        {
            Player.Load(5);
            Assert.False(Active("Answer1"));
            Player.Wait(2.2f);
            Assert.True(Active("Answer1"));
            Player.Click("Answer1");
            Assert.Equal(Color.red, Get<Image>("Marker").color);
            Assert.Equal("Chưa đúng, thử lại nhé!", Text("Result"));
            Assert.Equal("traLoiSai", Playing());
            Player.Wait(1);
            Player.Click("Answer2");
            Assert.Equal(new Color(0, 0.8f, 0), Get<Image>("Marker").color);
            Assert.Equal("Chính xác!", Text("Result"));
            Assert.Equal("traLoiDung", Playing());
            Assert.True(Get<ParticleSystem>("Firework1").isPlaying);
            Player.Wait(3);
            Near(-500, 0, Pos("QuestionPanel"));
            Assert.True(Active("Rubik"));
            Assert.Equal("WoodBoxCreate", State("Box"));
            Assert.True(Get<Animator>("Box").enabled);
            Player.Wait(2);
            Assert.False(Get<ParticleSystem>("Firework1").isPlaying);
            // Clicking Answer1 after the right answer must leave Box's animator enabled and set
            // its exit flag.
            Player.Click("Answer1");
            Assert.True(Get<Animator>("Box").enabled);
            Assert.True(Get<Animator>("Box").GetBool("exit"));
        }

        /// <summary>
        /// After the right answer and three seconds, Rubik plays GhepRubik. RotateRubik opens
        /// RotateCanvas and enables the drag script, and a right drag of 10 gives a yaw of 330 as
        /// with the wood box. Tick swaps Rubik's box collider for Plane1's mesh collider and back.
        /// </summary>
        [Fact]
        public void Rubik_plays_turns_swaps_colliders_and_eases_back()
        {
            ShowApplyAnswers();
            Player.Click("Answer2");
            Player.Wait(3);
            Assert.Equal("GhepRubik", State("Rubik"));
            Player.Click("RotateRubik");
            Assert.True(Active("RotateCanvas"));
            Assert.True(Get<JALBEVIK_DragRigidbody>("Rubik").enabled);
            Player.RightDrag("Rubik", 10, 0);
            Assert.Equal(330, Obj("Rubik").transform.localRotation.eulerAngles.y, 1);
            Player.Click("Tick");
            Assert.False(Get<BoxCollider>("Rubik").enabled);
            Assert.True(Get<MeshCollider>("Plane1").enabled);
            Player.Click("Tick");
            Assert.True(Get<BoxCollider>("Rubik").enabled);
            Player.Click("RotateRubik");
            Assert.False(Active("RotateCanvas"));
            Assert.False(Get<JALBEVIK_DragRigidbody>("Rubik").enabled);
            Player.Click("Answer1");
            // The rotation's w component is read after the drag and must grow over half a second
            // once Answer1 is clicked; that growth is the measure used here of the cube easing
            // back from its turn.
            float turned = Obj("Rubik").transform.localRotation.w;
            Player.Wait(0.5f);
            Assert.True(Obj("Rubik").transform.localRotation.w > turned);
        }

        /// <summary>
        /// Scene 3 highlights its own tab, Tab2, in (1, 0.8, 0) and leaves Tab1 white. NextPart
        /// hides the content and congratulates with a title, a firework and NhacNen01. After two
        /// seconds the continue button names the next part, and clicking it loads scene 4.
        /// </summary>
        [Fact]
        public void Lesson_bar_highlights_loads_parts_and_congratulates()
        {
            Player.Load(3);
            Assert.Equal(new Color(1f, 0.8f, 0f), Get<Image>("Tab2").color);
            Assert.Equal(Color.white, Get<Image>("Tab1").color);
            Player.Click("NextPart");
            Assert.Equal("Chúc mừng các bạn đã hoàn thành phần Hoạt động\nHãy tiếp tục với phần Luyện tập nhé!", Text("Title"));
            Assert.True(Get<ParticleSystem>("Firework1").isPlaying);
            Assert.Equal("NhacNen01", Playing());
            Assert.False(Active("CanvasContent"));
            Player.Wait(2);
            Assert.Equal("Luyện tập", Text("ContinuePart/Label"));
            Player.Click("ContinuePart");
            Assert.Equal(4, Scene);
            Player.Click("Part1");
            Assert.Equal(2, Scene);
            // Part1 leads to scene 2, where Back is locked; Tab2 and Back then move between scenes
            // 3 and 2.
            Assert.False(Get<Button>("Back").interactable);
            Player.Click("Tab2");
            Assert.Equal(3, Scene);
            Player.Click("Back");
            Assert.Equal(2, Scene);

            // A bar left for the automatic fill: tabs and their images are the children between Back and NextPart.
            Load(2, () =>
            {
                var bar = Get<CALTEVEX_ShowCurrent>("LessonBar");
                bar.buttonsLesson = new Button[0];
                bar.lstObjectChild = new Image[0];
                bar.btnNext = bar.btnPrevious = null;
            });
            // With the arrays emptied, the bar must still find Tab1 and highlight it, and must not
            // count Back among the tabs, so Back stays white.
            Assert.Equal(new Color(1f, 0.8f, 0f), Get<Image>("Tab1").color);
            Assert.Equal(Color.white, Get<Image>("Back").color);
            Player.Click("Tab2");
            Assert.Equal(3, Scene);
        }

        /// <summary>
        /// NextPart in scene 5 shows the end canvas and fireworks at once. The end text and
        /// NhacNen01 are expected after three seconds, and NhacNen01 must still be the clip 1.3
        /// seconds later.
        /// </summary>
        [Fact]
        public void End_of_lesson_shows_the_end_canvas_and_loops_the_music()
        {
            Player.Load(5);
            Player.Click("NextPart");
            Assert.True(Active("EndCanvas"));
            Assert.True(Get<ParticleSystem>("Firework1").isPlaying);
            Player.Wait(3);
            Assert.Equal("Chúc mừng các bạn đã hoàn thành bài học!", Text("EndText"));
            Assert.Equal("NhacNen01", Playing());
            Player.Wait(1.3f);
            Assert.Equal("NhacNen01", Playing());
        }

        /// <summary>
        /// Reload must reload scene 2, TutorialButton shows and hides Guide, and Volume mutes the
        /// shared audio source. QuitLesson asks first: No closes the box and Yes loads scene 1.
        /// </summary>
        [Fact]
        public void Lesson_controls_reload_quit_tutorial_and_volume()
        {
            Player.Load(2);
            GameObject explore = Obj("Explore");
            Player.Click("Reload");
            Assert.Equal(2, Scene);
            // The == operator applies the null rule for destroyed objects, so this proves the old
            // Explore was destroyed by the reload; Assert.Null tests the plain reference and would
            // fail on it.
            Assert.True(explore == null);
            Player.Click("TutorialButton");
            Assert.True(Active("Guide"));
            Player.Click("TutorialButton");
            Assert.False(Active("Guide"));
            Player.Click("Volume");
            Assert.True(AudioPath.Instance._sound.mute);
            Player.Click("QuitLesson");
            Player.Click("No");
            Assert.False(Active("QuitBox"));
            Player.Click("QuitLesson");
            Player.Click("Yes");
            Assert.Equal(1, Scene);
        }

        [Fact]
        public void Sound_is_written_decoded_and_played_missing_logs_loop_repeats()
        {
            Player.Load(3);
            CALTEVEX_LuaChon.Instance.PlayAudioName("traLoiDung");
            Assert.Equal("traLoiDung", Playing());
            AudioClip clip = AudioPath.Instance._sound.clip;
            int total = 0;
            // The expected clip is rebuilt from the MP3 file itself; Mp3Frame.LoadFromStream gives
            // null at the end of the stream, which ends the loop. Every frame's sample rate must
            // equal the clip's frequency, and the clip's length must equal the sum of the frames'
            // sample counts. For example, 100 frames of 1152 samples give 115200.
            using (var file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sounds", "traLoiDung.mp3")))
                for (var frame = NAudio.Wave.Mp3Frame.LoadFromStream(file); frame != null; frame = NAudio.Wave.Mp3Frame.LoadFromStream(file))
                {
                    Assert.Equal(frame.SampleRate, clip.frequency);
                    total += frame.SampleCount;
                }
            Assert.Equal(total, clip.samples);
            Player.Wait(1);
            // A name with no file must log the path-check message and leave nothing playing.
            Assert.Matches("Kiểm tra đường dẫn", Logged(() => CALTEVEX_LuaChon.Instance.PlayAudioName("khongCo")));
            Assert.True(Playing() == null);
            CALTEVEX_LuaChon.Instance.PlayAudioName("ring");
            // PlayAudioLoop keeps ring playing after 1.5 seconds, and StopCurrentAudio must leave
            // nothing playing half a second later.
            AudioPath.Instance.PlayAudioLoop();
            Player.Wait(1.5f);
            Assert.Equal("ring", Playing());
            AudioPath.Instance.StopCurrentAudio();
            Player.Wait(0.5f);
            Assert.True(Playing() == null);
        }
    }
}
