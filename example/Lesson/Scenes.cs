/*
 * Builds every lesson scene in code for the engine's scene loader. Build makes a main camera
 * first, then calls the builder for the index; an index outside 0 to 5 gets only the camera.
 * Builders create objects with Make and UI, place them with At and Mover, and add controls through
 * Btn, Tgl, Tmp and Typer. Script fields are filled through Set, which writes them by name with
 * reflection. Scenes 1 to 4 return their content root and canvas, which Build hands to Frame to
 * add the shared lesson frame; Apply calls Frame itself and keeps the mover it returns. Some steps
 * inside a builder depend on earlier ones, as noted where they occur.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Lesson
{
    /// <summary>
    /// The scene table, in build order: each scene holds only the objects its scripts look up or
    /// bind, with the inspector values and inspector-wired listeners a Unity scene would hold. UI
    /// sits under canvases raised 1000 units, so a click on a control is never over a 3D object.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Right and Wrong colour the answer feedback in the explore tags and in the apply quiz.
        /// Highlight and Normal are the two colours given to the lesson bar's tabs.
        /// </summary>
        private static readonly Color Highlight = new Color(1f, 0.8f, 0f), Normal = Color.white, Right = new Color(0f, 0.8f, 0f), Wrong = Color.red;

        public static void Build(int index)
        {
            // Every scene, the intro included, gets its camera first, tagged MainCamera.
            Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            switch (index)
            {
                case 0: Intro(); break;
                // Scenes 1 to 4 pass their content root and canvas to Frame as the lesson bar's
                // content and canvas; scene 5 builds its frame inside Apply.
                case 1: Frame(WarmUp()); break;
                case 2: Frame(Explore()); break;
                case 3: Frame(Activity()); break;
                case 4: Frame(Practice()); break;
                case 5: Apply(); break;
            }
        }

        private static void Intro()
        {
            GameObject canvas = Canvas("Canvas");
            // Mover places each background at its start, one 1920 units left and one 1920 right,
            // with (0, 0) as the end both share.
            Mover(UI("BackgroundTemplate", canvas), -1920, 0, 0, 0);
            Mover(UI("BackgroundNoiDung", canvas), 1920, 0, 0, 0);
            GameObject main = UI("CanvasMain", canvas);
            string[] parts = { "Khởi động", "Khám phá", "Luyện tập", "Vận dụng" };
            // The four panels start at x -1500 and end at x -300, stepping down 150 units: i = 0
            // to 3 gives y 300, 150, 0 and -150.
            var panels = parts.Select((p, i) => Mover(Tmp("Panel" + (i + 1), main, p).gameObject, -1500, 300 - 150 * i, -300, 300 - 150 * i)).ToArray();
            Button start = Btn("Start", main, "Bắt đầu");
            // Set hands the panels array straight to "child", because only generic field types are
            // rebuilt from a sequence.
            Set(Make("Intro").AddComponent<CALTEVEX_BeginScript>(), "child", panels, "buttonStartObj", start.gameObject, "buttonStart", start, "buttonNext", Btn("Next", canvas));
            GameObject box = UI("MessageBoxQuit", canvas);
            Set(Make("Main").AddComponent<CALTEVEX_Main>(), "MessageBoxQuit", box, "btnYes", Btn("Yes", box), "btnNo", Btn("No", box), "btnQuit", Btn("Quit", canvas));
        }

        private static (GameObject, GameObject) WarmUp()
        {
            GameObject canvas = Canvas("CanvasContent"), root = Make("WarmUp");

            GameObject openingPika = UI("OpeningPika", canvas), openingChat = UI("OpeningChat", canvas);
            Mover(openingPika, -1200, -200, -600, -200);
            Mover(openingChat, 1200, 200, 0, 200);
            // The greeting is built inactive, and its mover ends 300 units above where it starts.
            TypewriterUI greeting = Typer("Greeting", openingChat, "Xin chào các bạn! Hôm nay chúng ta cùng tìm hiểu các khối hình nhé.", false);
            Mover(greeting.gameObject, 0, 0, 0, 300);
            Set(Make("Opening", root).AddComponent<FirstStepController>(), "pikaObj", openingPika, "chatObj", openingChat, "btnStartObj", Btn("StartLesson", canvas, "Bắt đầu").gameObject, "typeWriterObj", greeting.gameObject);

            GameObject pika = UI("Pika", canvas, typeof(Animator)), chat = UI("Chat", canvas), buttons = UI("Questions", canvas);
            Mover(pika, -1200, -300, -700, -300);
            Mover(chat, 1200, -100, 100, -100);
            GameObject questionPanel = UI("QuestionPanel", canvas), puzzles = UI("Puzzles", canvas);
            var kdObject = Make("KhoiDongObject", root).AddComponent<CALTEVEX_KhoiDongObject>();
            string[] prompts = { "Hình nào có 6 mặt vuông?", "Khối hộp chữ nhật có mấy đỉnh?", "Khối lập phương có mấy cạnh?" };
            string[] answers = { "Khối lập phương", "8 đỉnh", "12 cạnh" };
            var questions = new GameObject[3];
            var panels = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The lambda captures this per-iteration copy, so the three buttons call
                // ShowObject with 0, 1 and 2. Capturing the loop variable itself would give every
                // button the final value 3.
                int index = i;
                questions[i] = UI("Question" + (i + 1), questionPanel, typeof(CALTEVEX_QuestionKD));
                Typer("Prompt", questions[i], prompts[i]);
                Tmp("Answer", questions[i], answers[i]);
                Btn("GiaiDo", questions[i], "Giải đố").onClick.AddListener(() => kdObject.ShowObject(index));
                // The questions start hidden; their buttons and both controllers below receive
                // them in this same order.
                questions[i].SetActive(false);
                panels[i] = UI("Panel" + (i + 1), puzzles);
                Btn("Return", UI("Frame", panels[i]), "Quay lại").onClick.AddListener(kdObject.ReturnStep);
            }
            // One button per question, labelled with its number, in the same order as questions.
            var questionButtons = questions.Select((q, i) => Btn("Q" + (i + 1), buttons, "Câu " + (i + 1))).ToArray();
            Set(buttons.AddComponent<CALTEVEX_QuestionController>(), "buttons", questionButtons, "objects", questions, "txtQues", Tmp("QuestionLabel", chat, ""));
            // kdObject is created before the loop because the puzzle buttons' listeners already
            // refer to it.
            Set(kdObject, "chatObj", chat, "pikaObj", pika, "buttonGroup", buttons, "child", panels, "objectQues", questions);
            Set(root.AddComponent<CALTEVEX_KhoiDongController>(), "chatObj", chat, "pikaObj", pika, "buttonGroup", buttons, "changeScene", Btn("Continue", canvas, "Tiếp tục"));
            return (root, canvas);
        }

        private static (GameObject, GameObject) Explore()
        {
            GameObject canvas = Canvas("CanvasContent"), root = Make("Explore");
            GameObject kpCanvas = UI("KPCanvas", canvas);
            kpCanvas.tag = "KPCanvas";
            Button next = Btn("NextStep", kpCanvas, "Tiếp");
            Tmp("Title", kpCanvas, "Khám phá");
            Button reload = Btn("ReloadTags", kpCanvas);
            UI("Pick", kpCanvas);

            // The answer tags start before the explore controller, which hides them and reshuffles.
            string[] names = { "Đỉnh", "Cạnh", "Mặt" };
            GameObject answers = UI("Answers", canvas), boxes = UI("TagBoxes", canvas);
            // Both containers sit at y -300 in the canvas. With tags at local y -150 and boxes at
            // +150, the tags end up at -450 and the boxes at -150, each row at x -300, 0 and 300.
            answers.transform.localPosition = boxes.transform.localPosition = new Vector3(0, -300, 0);
            for (int i = 0; i < 3; i++)
            {
                GameObject tag = At(UI("Tag" + (i + 1), answers, typeof(Image), typeof(CanvasGroup)), -300 + 300 * i, -150);
                Tmp("Label", tag, names[i]);
                // The same name goes into the tag's tagDrag and the box's boxTag, so each tag
                // pairs with its box by that string. colorBox gets Right, Normal and Wrong in that
                // order.
                Set(tag.AddComponent<CALTEVEX_DragUI>(), "canvas", canvas.GetComponent<Canvas>(), "tagDrag", names[i], "reload", reload, "colorBox", new[] { Right, Normal, Wrong });
                // Tags and boxes get matching 120 by 50 2D colliders.
                tag.AddComponent<BoxCollider2D>().size = new Vector2(120, 50);
                GameObject box = At(UI("Box" + names[i], boxes, typeof(Image)), -300 + 300 * i, 150);
                Set(box.AddComponent<CALTEVEX_Tag>(), "boxTag", names[i]);
                box.AddComponent<BoxCollider2D>().size = new Vector2(120, 50);
            }

            GameObject chat = UI("Chat", canvas);
            // Three dialogue lines are built inactive. Their objects and typewriters go to the
            // controller in the same order as the three audio names.
            var chats = Enumerable.Range(1, 3).Select(i => Typer("Chat" + i, chat, "Lời thoại " + i + ": quan sát khối hình và gọi tên các phần của nó.", false)).ToArray();
            Set(chat.AddComponent<CALTEVEX_ChatKPController>(), "objectChats", chats.Select(c => c.gameObject).ToArray(), "typewriterUIs", chats, "audioName", new[] { "KP_Chat1", "KP_Chat2", "KP_Chat3" }, "buttonChangePractice", next);

            GameObject model = Make("Model", root);
            Mover(model, 0, 0, -3, 0);
            // Each model part gets a UI child named Canvas, without a Canvas component, holding a
            // label with the part's name.
            foreach (string part in new[] { "Base", "FaceA", "FaceB" }) Tmp("Label", UI("Canvas", Make(part, model)), part);

            GameObject solidBoxes = Make("SolidBoxes", root);
            // HCN, Box1 and Box2 lie along y -3 at x -6, -4 and -2, each with a 3D box collider.
            GameObject hcn = At(Make("HCN", solidBoxes, typeof(BoxCollider)), -6, -3);
            GameObject box1 = At(Make("Box1", solidBoxes, typeof(BoxCollider)), -4, -3), box2 = At(Make("Box2", solidBoxes, typeof(BoxCollider)), -2, -3);
            // Solid1 gets 4 vertices, 4 edges and 3 faces; Solid2 gets 5, 4 and 3.
            var solids = new[] { Solid("Solid1", root, 4, 4, 3), Solid("Solid2", root, 5, 4, 3) };

            GameObject modes = UI("Modes", canvas, typeof(ToggleGroup));
            Mover(modes, -1200, 400, -700, 400);
            Tmp("ModesLabel", modes, "Chọn");
            // The three mode toggles share the Modes ToggleGroup, while the Rotate toggle below
            // sits outside it on the canvas.
            foreach (string mode in new[] { "tgDinh", "tgCanh", "tgMat" }) Tgl(mode, modes, modes.GetComponent<ToggleGroup>());
            Button returnButton = Btn("Return", canvas, "Quay lại");
            // currentMaterial is named Base, the same name every solid part's material gets, and
            // material is named Highlight.
            var toggleClick = Set(modes.AddComponent<CALTEVEX_ToggleClick>(), "tgRotate", Tgl("Rotate", canvas), "returnBtn", returnButton, "objsMesh", solids,
                "currentMaterial", new Material { name = "Base" }, "material", new Material { name = "Highlight" });

            // The Background object is made with its SpriteRenderer in the same call that passes
            // that renderer as backGround.
            Set(root.AddComponent<CALTEVEX_KhamPhaController>(), "object3D", model, "tagObject", boxes, "tagAnswer", answers, "chatObject", chat, "hcnCollider", hcn,
                "returnObj", returnButton.gameObject, "objBoxCollider", new[] { box1, box2 }, "backGround", Make("Background", root, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(), "tgClick", toggleClick);
            return (root, canvas);
        }

        // A solid with its vertices, edges and faces, each a box at its own spot; it opens in vertex mode, so only the vertices take clicks.
        private static GameObject Solid(string name, GameObject parent, int vertices, int edges, int faces)
        {
            GameObject solid = Make(name, parent);
            // Each solid starts 10 units right and moves to its parent's origin.
            Mover(solid, 10, 0, 0, 0);
            // Each tuple is a kind, its count and its row height: vertices at y 2, edges at 0,
            // faces at -2.
            var kinds = new[] { ("Dinh", vertices, 2f), ("Canh", edges, 0f), ("Mat", faces, -2f) };
            foreach (var (kind, count, y) in kinds)
            {
                GameObject group = Make(kind, solid);
                for (int i = 0; i < count; i++)
                {
                    // Parts in a row step one unit from x -2, so four vertices land at -2, -1, 0
                    // and 1.
                    GameObject part = At(Make(kind + (i + 1), group, typeof(MeshRenderer), typeof(BoxCollider)), -2 + i, y);
                    part.GetComponent<MeshRenderer>().material = new Material { name = "Base" };
                    // Only vertex colliders start enabled; edge and face colliders start off.
                    part.GetComponent<BoxCollider>().enabled = kind == "Dinh";
                }
            }
            // The solid is returned inactive, so Show lists none of its parts until it is
            // activated.
            solid.SetActive(false);
            return solid;
        }

        private static (GameObject, GameObject) Activity()
        {
            // The activities controller comes first because the activity buttons' listeners and
            // its own objectCanvas field refer to it.
            var activities = Make("Activities").AddComponent<CALTEVEX_HoatDongController>();
            GameObject canvas = Canvas("CanvasContent");

            // WoodBox sits under a FlowerBox child of the activities object, with an Animator and
            // a box collider.
            GameObject woodBox = Make("WoodBox", Make("FlowerBox", activities.gameObject), typeof(Animator), typeof(BoxCollider));
            Mover(woodBox, -6, 0, 0, 0);
            Set(woodBox.AddComponent<JALBEVIK_DragRigidbody>(), "nameObj", "WoodBox", "obj", woodBox);
            GameObject flowerCanvas = UI("FlowerCanvas", canvas), flowerQuestion = UI("FlowerQuestion", flowerCanvas), flowerAnswers = UI("FlowerAnswers", flowerCanvas);
            Mover(flowerQuestion, 0, 800, 0, 300);
            Mover(flowerAnswers, 1200, -200, 400, -200);
            Tmp("Answer", flowerAnswers, "Khối hộp chữ nhật");
            // quesMove is the CALTEVEX_ObjectMovement that the Mover call above added to
            // flowerQuestion; without that call, GetComponent would give null here.
            Set(flowerCanvas.AddComponent<CALTEVEX_CanvasFlowerHD>(), "answerQuestion", flowerAnswers, "quesMove", flowerQuestion.GetComponent<CALTEVEX_ObjectMovement>(),
                "textQues", Typer("FlowerText", flowerQuestion, "Chiếc hộp gỗ có dạng khối gì?", false), "object3D", woodBox);

            GameObject wood = Make("Wood", activities.gameObject);
            wood.AddComponent<CALTEVEX_WoodController>();
            for (int i = 1; i <= 3; i++)
            {
                // i = 1 to 3 puts the parts at x -1, 1 and 3, each with a collider, a hit script
                // and a flower child.
                GameObject part = At(Make("Part" + i, wood, typeof(BoxCollider)), -3 + 2 * i, 0);
                part.AddComponent<CALTEVEX_HitCollider>();
                Make("Flower" + i, part, typeof(MeshRenderer));
            }
            GameObject woodCanvas = UI("WoodCanvas", canvas);
            Button back = Btn("QuayLai", woodCanvas, "Quay lại");
            // The back button calls SetActiveObject with -1, while the activity buttons pass 0 and
            // 1.
            back.onClick.AddListener(() => activities.SetActiveObject(-1));
            Set(woodCanvas.AddComponent<PlayAnim>(), "typeUI", Typer("WoodText", woodCanvas, "Mỗi bông hoa gắn trên một mặt của khối gỗ."),
                "arrAnim", new[] { Make("Anim1", woodCanvas, typeof(Animator)), Make("Anim2", woodCanvas, typeof(Animator)) }, "quayLai", back);
            // Hides the two animator objects after PlayAnim has received them; WoodText and the
            // back button stay active.
            foreach (Transform anim in woodCanvas.transform) if (anim.name.StartsWith("Anim")) anim.gameObject.SetActive(false);

            // Canvas order sets the index, 0 for the flower activity and 1 for the wood one,
            // matching the buttons below.
            Set(activities, "objectCanvas", new[] { flowerCanvas, woodCanvas });
            for (int i = 0; i < 2; i++)
            {
                // Copied per iteration so each button keeps its own index.
                int index = i;
                Btn("Activity" + (i + 1), canvas, "Hoạt động " + (i + 1)).onClick.AddListener(() => activities.SetActiveObject(index));
            }
            return (activities.gameObject, canvas);
        }

        private static (GameObject, GameObject) Practice()
        {
            var practice = Make("Practice").AddComponent<CALTEVEX_LuyenTapController>();
            GameObject canvas = Canvas("CanvasContent"), items = UI("PracticeItems", canvas);
            GameObject antCanvas = UI("AntCanvas", items), lanternCanvas = UI("LanternCanvas", items);

            // The shared answer popup; its Calculator types into the popup's own field.
            GameObject popup = UI("Popup", canvas, typeof(TMP_InputField));
            // The popup starts 1200 units right and moves to x 600.
            Mover(popup, 1200, 0, 600, 0);
            GameObject calculator = UI("Calculator", popup, typeof(Image), typeof(CanvasGroup));
            Tmp("Number", calculator, "0");
            foreach (string name in new[] { "btnNhap", "btnDelete", "Close" }) Btn(name, calculator);
            Tgl("Move", calculator);
            // Ten digit buttons, named and labelled 0 to 9, are tagged Input; the other calculator
            // buttons and the Move toggle are not.
            for (int digit = 0; digit <= 9; digit++) Btn(digit.ToString(), calculator, digit.ToString()).gameObject.tag = "Input";
            Set(calculator.AddComponent<CALTEVEX_DragUI>(), "canvas", canvas.GetComponent<Canvas>());
            calculator.AddComponent<CALTEVEX_InputManager>();
            // Selecting the popup's input field activates the calculator.
            popup.GetComponent<TMP_InputField>().onSelect.AddListener(_ => calculator.SetActive(true));
            // answerResults takes the six-element int array as given, because an array field type
            // is not generic.
            var answer = Set(popup.AddComponent<CALTEVEX_KP_PopupAnswer>(), "answerResults", new[] { 6, 0, 0, 0, 0, 0 }, "inputAnswer", popup.GetComponent<TMP_InputField>(),
                "btnCheck", Btn("Check", popup, "Kiểm tra"), "btnShowAnswer", Btn("ShowAnswer", popup, "Đáp án"));

            Button next = Btn("Next", canvas, "Tiếp");
            Set(practice, "luyenTap", items, "btnChangeContent", next, "popupAnswer", answer);
            // Ant and Lantern share one popup. Lantern reads the popup's CALTEVEX_KP_PopupAnswer,
            // which exists only because it was added above.
            Ant(practice.gameObject, antCanvas, popup, next);
            Lantern(practice.gameObject, lanternCanvas, popup);

            GameObject clock = UI("Clock", canvas, typeof(Button));
            // SetValue needs a boxed value of the field's own type, so totalTime is given as 10f.
            Set(clock.AddComponent<CountDownTimer>(), "totalTime", 10f, "timerText", Tmp("Timer", clock, ""), "textNotification", Tmp("Notification", clock, ""),
                "btnNextQuestion", Btn("NextQuestion", canvas), "btnPre", Btn("PreQuestion", canvas));
            return (practice.gameObject, canvas);
        }

        // The ant on a unit cube: waypoints P0..P7 at its corners, P0 the start and P6 the target
        // corner, twelve edges as path pieces, six routes.
        private static void Ant(GameObject practice, GameObject canvas, GameObject popup, Button next)
        {
            GameObject item = Make("AntItem", practice);
            GameObject ant = Make("Ant", item);
            Make("Body", Make("Model", ant), typeof(Animator));
            int[][] corners = { new[] { 0, 0, 0 }, new[] { 1, 0, 0 }, new[] { 1, 1, 0 }, new[] { 0, 1, 0 }, new[] { 0, 0, 1 }, new[] { 1, 0, 1 }, new[] { 1, 1, 1 }, new[] { 0, 1, 1 } };
            // Each corner (x, y, z) maps to (-0.5 + x, 0.25 + y, 0.5 - z), so P0 is (-0.5, 0.25,
            // 0.5) and P6 is (0.5, 1.25, -0.5).
            var points = corners.Select((c, i) => At(Make("P" + i, item), -0.5f + c[0], 0.25f + c[1], 0.5f - c[2]).transform).ToList();
            // Target sits at the same spot as P6, the corner opposite P0.
            Transform target = At(Make("Target", item), 0.5f, 1.25f, -0.5f).transform;
            Set(ant.AddComponent<CALTEVEX_MoveObjectToTarget>(), "moveSpeed", 2f, "target", target);
            GameObject paths = Make("Paths", item);
            // Twelve edge pieces, Edge0 to Edge11, one per cube edge, each with a MeshRenderer.
            var pieces = Enumerable.Range(0, 12).Select(i => Make("Edge" + i, paths, typeof(MeshRenderer)).transform).ToList();
            GameObject routes = UI("Routes", canvas, typeof(ToggleGroup));
            // Six route toggles, Route1 to Route6, share the Routes group.
            var toggles = Enumerable.Range(1, 6).Select(i => Tgl("Route" + i, routes, routes.GetComponent<ToggleGroup>())).ToList();
            // toggles, pieces and points are lists. Set sees generic field types and passes each
            // list to the field type's constructor, e.g. a new List<Toggle> filled from the
            // sequence.
            Set(item.AddComponent<CALTEVEX_WayController>(), "lstToggle", toggles, "lstObject", pieces, "lstTarget", points, "tgGroup", routes.GetComponent<ToggleGroup>(),
                "target", target, "materialSelect", new[] { new Material { name = "Route" }, new Material { name = "Edge" } }, "buttonMoveObject", Btn("AntGo", canvas, "Đi"));

            GameObject cube = Make("Cube", item), extend = UI("ExtendCanvas", canvas), question1 = Tmp("Question1", canvas, "Có bao nhiêu đường đi ngắn nhất để con kiến đến đỉnh đối diện?").gameObject;
            // The cube starts at y -8 and rises to its parent's origin, while the extend canvas
            // and both questions slide in from below or above.
            Mover(cube, 0, -8, 0, 0);
            Mover(extend, 0, -900, 0, -300);
            Mover(question1, 0, 800, 0, 350);
            GameObject question2 = Tmp("Question2", canvas, "Hãy tô màu từng đường đi.").gameObject;
            Mover(question2, 0, 800, 0, 250);
            Set(item.AddComponent<CALTEVEX_LuyenTap1>(), "nextButton", next, "extendObjCanvas", extend, "question1", question1, "question2", question2,
                "object3D", cube, "inputAnswer", popup, "ant", ant, "reloadAnt", Btn("ReloadAnt", canvas, "Làm lại"));
        }

        private static void Lantern(GameObject practice, GameObject canvas, GameObject popup)
        {
            // The Animator sits on the item itself, not on the lantern model.
            GameObject item = Make("LanternItem", practice, typeof(Animator));
            GameObject model = Make("LanternModel", item);
            Mover(model, 8, 0, 0, 0);
            Make("Lantern", model, typeof(BoxCollider));
            GameObject background = UI("LanternBackground", canvas);
            Mover(background, 0, 900, 0, 300);
            Typer("LanternText", background, "Để làm một chiếc đèn lồng cần 12 nan tre và 6 tờ giấy.", false);
            GameObject questions = UI("LanternQuestions", canvas, typeof(ToggleGroup));
            // Two toggles in one group, in the same order as the two animName entries.
            var toggles = new[] { "QuestionA", "QuestionB" }.Select(n => Tgl(n, questions, questions.GetComponent<ToggleGroup>())).ToArray();
            // Each toggle gets a legacy Text label, which Show prints together with its colour.
            foreach (Toggle t in toggles) Make("Label", t.gameObject, typeof(RectTransform), typeof(Text));
            // popupAnswer must already be on popup; Practice adds it before calling Lantern.
            Set(item.AddComponent<CALTEVEX_LuyenTapDenLong>(), "object3D", model, "backgroundDenLong", background, "toggleQuestion", toggles, "animName", new[] { "DenLongA", "DenLongB" },
                "inputAnswer", popup, "popupAnswer", popup.GetComponent<CALTEVEX_KP_PopupAnswer>());
        }

        private static void Apply()
        {
            GameObject canvas = Canvas("CanvasContent"), apply = Make("Apply");
            GameObject panel = UI("QuestionPanel", canvas);
            // The question panel starts at the origin and moves to x -500.
            Mover(panel, 0, 0, -500, 0);
            GameObject question = UI("Question", panel);
            TypewriterUI prompt = Typer("Prompt", question, "Khối rubik có dạng hình gì?", false);
            UI("Marker", question, typeof(Image));
            string[] choices = { "Khối hộp chữ nhật", "Khối lập phương", "Hình tam giác", "Hình tròn" };
            // Answer buttons stack 80 units apart from y 100: 100, 20, -60 and -140.
            for (int i = 0; i < 4; i++) At(Btn("Answer" + (i + 1), question, choices[i]).gameObject, 0, 100 - 80 * i);

            GameObject rubik = Make("Rubik", apply, typeof(Animator), typeof(BoxCollider));
            // Two faces with MeshColliders, tagged Plane below, go to CALTEVEX_CreatePoint both as
            // objects and as colliders.
            var faces = Enumerable.Range(1, 2).Select(i => Make("Plane" + i, rubik, typeof(MeshCollider))).ToArray();
            foreach (GameObject face in faces) face.tag = "Plane";
            Set(rubik.AddComponent<JALBEVIK_DragRigidbody>(), "nameObj", "Rubik", "obj", rubik);
            GameObject rotateCanvas = UI("RotateCanvas", canvas);
            Tmp("Hint", rotateCanvas, "Giữ chuột phải để xoay");
            rotateCanvas.SetActive(false);
            // quiz is built before the rubik and box controllers because both take it as a field.
            var quiz = Set(question.AddComponent<CALTEVEX_QuestionVD>(), "objectMove", panel, "indexAnswer", 1, "colorSelect", new[] { Right, Wrong },
                "resultString", new[] { "Chính xác!", "Chưa đúng, thử lại nhé!" }, "typewriterUI", prompt, "obj3D", rubik);
            Set(panel.AddComponent<CALTEVEX_QuestionControllerVD>(), "txtResult", Tmp("Result", panel, ""), "object3D", rubik);
            Set(rubik.AddComponent<calteVex_RubikController>(), "isPlaying", true, "tgRotate", Tgl("RotateRubik", canvas), "canvasObj", new[] { rotateCanvas }, "ques", quiz);
            Set(rubik.AddComponent<CALTEVEX_CreatePoint>(), "arrPlane", faces, "meshPlane", faces.Select(f => f.GetComponent<MeshCollider>()).ToArray(),
                "rubikCollider", rubik.GetComponent<BoxCollider>(), "tgTick", Tgl("Tick", rotateCanvas));
            GameObject box = Make("Box", apply, typeof(Animator));
            Set(box.AddComponent<CALTEVEX_BoxVDCOntroller>(), "question", quiz, "backGround", canvas, "obj3D", rubik, "anim", box.GetComponent<Animator>());

            GameObject end = Canvas("EndCanvas");
            // The end text object stays active while its TypewriterUI component is disabled.
            Typer("EndText", end, "Chúc mừng các bạn đã hoàn thành bài học!").enabled = false;
            var vanDung = apply.AddComponent<CALTEVEX_VanDungController>();
            vanDung.endCanvas = new[] { end, null };
            // Apply is the one scene that keeps Frame's result, storing the bottom bar's mover in
            // bottomBar.
            Set(vanDung, "bottomBar", Frame((apply, canvas)));
        }

        // The lesson frame of scenes 1-5; gives back the bottom bar's mover.
        private static CALTEVEX_ObjectMovement Frame((GameObject content, GameObject canvas) scene)
        {
            // Each call adds a second canvas, CanvasFrame, next to the scene's CanvasContent, also
            // raised 1000 units.
            GameObject canvas = Canvas("CanvasFrame");
            Make("LuaChon").AddComponent<CALTEVEX_LuaChon>().btnReload = Btn("Reload", canvas);
            GameObject audio = Make("ControllerAudio");
            Toggle volume = Tgl("Volume", canvas);
            // The volume toggle starts on.
            volume.isOn = true;
            audio.AddComponent<CALTEVEX_ControllerAudio>().volume = volume;
            GameObject audioPath = Make("AudioPath", audio, typeof(AudioSource));
            // _sound gets the AudioSource created on AudioPath's own object.
            audioPath.AddComponent<AudioPath>()._sound = audioPath.GetComponent<AudioSource>();

            GameObject bar = UI("LessonBar", canvas);
            // Mover places the bar at (0, 700); At then moves it straight to its end spot (0,
            // 450).
            At(Mover(bar, 0, 700, 0, 450).gameObject, 0, 450);
            Button back = Btn("Back", bar);
            string[] parts = { "Khám phá", "Hoạt động", "Luyện tập", "Vận dụng" };
            var tabs = parts.Select((p, i) => Btn("Tab" + (i + 1), bar, p)).ToArray();
            Button next = Btn("NextPart", bar);
            var current = bar.AddComponent<CALTEVEX_ShowCurrent>();
            current.buttonsLesson = tabs;
            // Btn adds an Image to each button, so these are the tabs' own images, in tab order.
            current.lstObjectChild = tabs.Select(t => t.GetComponent<Image>()).ToArray();
            current.colors = new[] { Highlight, Normal };
            current.btnNext = next;
            current.btnPrevious = back;
            current.obj = scene.content;
            current.objCanvas = scene.canvas;

            GameObject panel = UI("Congratulation", canvas);
            TextMeshProUGUI title = Tmp("Title", panel, "");
            title.gameObject.SetActive(false);
            // timeToPlay gets a boxed int 2, so SetValue accepts it only for an int field.
            Set(panel.AddComponent<CALTEVEX_SetValuePanel>(), "title", title, "btnNext", next, "btnPre", back, "changeContentButton", Btn("ContinuePart", panel, "Tiếp tục"), "timeToPlay", 2);
            GameObject particles = Make("Particles");
            Make("Firework1", particles, typeof(ParticleSystem));
            Make("Firework2", particles, typeof(ParticleSystem));
            // Both fireworks exist as children before the controller is added.
            particles.AddComponent<CALTEVEX_ControlParticleSystems>();

            GameObject quitBox = UI("QuitBox", canvas);
            Set(Make("ReturnApp").AddComponent<CALTEVEX_ReturnThisAPP>(), "MessageBoxQuit", quitBox, "btnYes", Btn("Yes", quitBox, "Có"), "btnNo", Btn("No", quitBox, "Không"), "btnQuit", Btn("QuitLesson", canvas));
            var guide = Make("Tutorial").AddComponent<CALTEVEX_AnHien>();
            guide.panelHuongDan = Tmp("Guide", canvas, "Hướng dẫn: bấm các nút để học từng phần.").gameObject;
            guide.btnTutorial = Btn("TutorialButton", canvas);

            GameObject bottomBar = UI("BottomBar", canvas);
            var barMover = Mover(bottomBar, 0, -700, 0, -450);
            // As with the top bar, the mover's start is (0, -700), but At leaves the bottom bar at
            // (0, -450).
            At(bottomBar, 0, -450);
            // Four bottom bar buttons, one per lesson part, with the same labels as the tabs.
            bottomBar.AddComponent<CALTEVEX_BottomBarController>().buttonsBottomBar = parts.Select((p, i) => Btn("Part" + (i + 1), bottomBar, p)).ToArray();
            return barMover;
        }

        // Helpers: an object under a parent, a UI object, a canvas, a position, a mover, controls and
        // texts, and inspector fields set by name.
        private static GameObject Make(string name, GameObject parent = null, params Type[] types)
        {
            // The given types are added as components when the object is created; with no parent
            // the object stays at the scene root.
            var g = new GameObject(name, types);
            if (parent != null) g.transform.SetParent(parent.transform);
            return g;
        }

        /// <summary>
        /// RectTransform goes first in the type list, so UI objects get it in place of a plain
        /// Transform.
        /// </summary>
        private static GameObject UI(string name, GameObject parent, params Type[] types) => Make(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

        /// <summary>
        /// Canvases have no parent and sit 1000 units up, so everything under them is far above the
        /// 3D objects.
        /// </summary>
        private static GameObject Canvas(string name) => At(UI(name, null, typeof(Canvas)), 0, 1000);

        private static GameObject At(GameObject g, float x, float y, float z = 0)
        {
            g.transform.localPosition = new Vector3(x, y, z);
            return g;
        }

        /// <summary>
        /// Sets start, end and a 0.5 s duration, then places the object at the start: Mover(g,
        /// -1200, -200, -600, -200) puts g at (-1200, -200, 0).
        /// </summary>
        private static CALTEVEX_ObjectMovement Mover(GameObject g, float x0, float y0, float x1, float y1)
        {
            var mover = g.AddComponent<CALTEVEX_ObjectMovement>();
            mover.posStart = new Vector2(x0, y0);
            mover.posEnd = new Vector2(x1, y1);
            mover.duration = 0.5f;
            g.transform.localPosition = mover.posStart;
            return mover;
        }

        private static Button Btn(string name, GameObject parent, string label = null)
        {
            GameObject g = UI(name, parent, typeof(Image), typeof(Button));
            // A label child is added only when text is given; unlabelled buttons have just Image
            // and Button.
            if (label != null) Tmp("Label", g, label);
            return g.GetComponent<Button>();
        }

        private static Toggle Tgl(string name, GameObject parent, ToggleGroup group = null)
        {
            var toggle = UI(name, parent, typeof(Image), typeof(Toggle)).GetComponent<Toggle>();
            // A null group leaves the toggle independent.
            toggle.group = group;
            return toggle;
        }

        private static TextMeshProUGUI Tmp(string name, GameObject parent, string text)
        {
            var tmp = UI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            tmp.text = text;
            return tmp;
        }

        private static TypewriterUI Typer(string name, GameObject parent, string text, bool active = true)
        {
            var typer = Tmp(name, parent, text).gameObject.AddComponent<TypewriterUI>();
            // The typewriter object is inactive when active is false; by default it stays active.
            typer.gameObject.SetActive(active);
            return typer;
        }

        /// <summary>
        /// fields alternate names and values, e.g. ("moveSpeed", 2f, "target", target), and each
        /// pair is written in order.
        /// </summary>
        private static T Set<T>(T component, params object[] fields) where T : Component
        {
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Public and non-public instance fields of T are both found.
                FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                object value = fields[i + 1];
                // Only generic field types such as List<T> are rebuilt, by passing the value to
                // the type's constructor. Arrays and strings go in unchanged, because an array
                // field type is not generic.
                if (field.FieldType.IsGenericType && value is System.Collections.IEnumerable items)
                {
                    value = Activator.CreateInstance(field.FieldType, items);
                }
                field.SetValue(component, value);
            }
            return component;
        }
    }
}
