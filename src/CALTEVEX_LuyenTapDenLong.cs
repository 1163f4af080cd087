/*
 * Runs the lantern practice. Each enable sets isPlaying, and the next Update starts ShowContent.
 * ShowContent slides the background in, waits for its typewriter text, reveals the two question
 * toggles half a second apart, then moves the 3D object in. Turning a toggle on moves this object
 * to a fixed point, resets and arms the shared answer popup, and records indexQues. Update then
 * polls the popup every frame; on a right or revealed answer it plays that question's animation
 * and fills the blank in that toggle's text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_LuyenTapDenLong : MonoBehaviour
{
    [SerializeField]
    private GameObject object3D;
    [SerializeField]
    private GameObject backgroundDenLong;
    [SerializeField]
    private Animator animObj3D;
    [SerializeField]
    private bool isPlaying;
    [SerializeField]
    private bool isClicked;
    private CALTEVEX_ObjectMovement objMovement, bgMovement;
    [SerializeField]
    private Toggle[] toggleQuestion = new Toggle[2];
    [SerializeField]
    private string[] animName = new string[2];
    [SerializeField]
    private GameObject inputAnswer;
    [SerializeField]
    private CALTEVEX_KP_PopupAnswer popupAnswer;
    private CALTEVEX_ObjectMovement inputAnswerMove;
    public int indexQues;

    private void Start()
    {
        InitScript();
        // Both toggles share one popup, so each passes its own values to ResetComponent and
        // SetAnswerQues and sets indexQues just before moving the popup in. Turning a toggle off
        // only sets exit on the animator.
        toggleQuestion[0].onValueChanged.AddListener((bool isOn) =>
        {
            if (toggleQuestion[0].isOn)
            {
                animObj3D.SetBool("exit", true);
                // Each selection starts a new one-second move from the current position to the
                // same fixed local point.
                MovePointToPointUI(transform.localPosition, new Vector3(-4.33f, -0.75f, 0.31f));
                inputAnswer.GetComponent<CALTEVEX_KP_PopupAnswer>().ResetComponent(4);
                // 12 matches the number shown in red when the first toggle's text is filled in.
                inputAnswer.GetComponent<CALTEVEX_KP_PopupAnswer>().SetAnswerQues(12);
                inputAnswerMove.Move();
                indexQues = 0;
            }
            else
            {
                animObj3D.SetBool("exit", true);
            }
        });
        toggleQuestion[1].onValueChanged.AddListener((bool isOn) =>
        {
            if (toggleQuestion[1].isOn)
            {
                // isClicked follows only the second toggle, so clicking the 3D object replays
                // animation 1 only while that toggle is on.
                isClicked = true;
                animObj3D.SetBool("exit", true);
                MovePointToPointUI(transform.localPosition, new Vector3(-4.33f, -0.75f, 0.31f));
                inputAnswer.GetComponent<CALTEVEX_KP_PopupAnswer>().ResetComponent(5);
                inputAnswer.GetComponent<CALTEVEX_KP_PopupAnswer>().SetAnswerQues(30);
                inputAnswerMove.Move();
                indexQues = 1;
            }
            else
            {
                animObj3D.SetBool("exit", true);
                isClicked = false;
            }
        });

    }
    /// <summary>
    /// Each flag is reset right after it is handled, so the animation and the text change run once
    /// per answer even though this is called every frame.
    /// </summary>
    void QuestionControllerForLantern(int indexQues)
    {
        if (indexQues == 0)
        {
            if (popupAnswer.isTrueAnswer)
            {
                PlayAnimation(0);
                animObj3D.SetBool("exit", false);
                // The red 12 replaces the "..." placeholder that InitScript put in this text.
                toggleQuestion[0].GetComponentInChildren<Text>().text = "A. Mỗi chiếc đèn lồng cần dùng <color=#FF0000>12</color> nan tre";
                popupAnswer.isTrueAnswer = false;
            }

            if (popupAnswer.isShowAnswer)
            {
                PlayAnimation(0);
                animObj3D.SetBool("exit", false);
                toggleQuestion[0].GetComponentInChildren<Text>().text = "A. Mỗi chiếc đèn lồng cần dùng <color=#FF0000>12</color> nan tre";
                popupAnswer.isShowAnswer = false;
            }
        }
        else
        {
            if (popupAnswer.isTrueAnswer)
            {
                PlayAnimation(1);
                animObj3D.SetBool("exit", false);
                toggleQuestion[1].GetComponentInChildren<Text>().text = "B. 5 Chiếc đèn lồng như vậy cần dùng <color=#FF0000>30</color> tờ giấy";
                popupAnswer.isTrueAnswer = false;
            }
            if (popupAnswer.isShowAnswer)
            {
                PlayAnimation(1);
                animObj3D.SetBool("exit", false);
                toggleQuestion[1].GetComponentInChildren<Text>().text = "B. 5 Chiếc đèn lồng như vậy cần dùng <color=#FF0000>30</color> tờ giấy";
                popupAnswer.isShowAnswer = false;
            }
        }
    }

    void Update()
    {
        // ShowContent clears isPlaying in its first synchronous step, so only one coroutine starts
        // per enable.
        if (isPlaying)
        {
            StartCoroutine(ShowContent());
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Only hits on the first child of object3D count, so that child needs a collider, and
            // Camera.main needs a camera tagged MainCamera.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                if (hit.collider.gameObject == object3D.transform.GetChild(0).gameObject)
                {
                    if (isClicked)
                    {
                        PlayAnimation(1);
                    }
                }
            }
        }
        // Polled every frame after the click check, using the indexQues last set by a toggle.
        QuestionControllerForLantern(indexQues);

    }

    void InitScript()
    {
        // The Animator is taken from this object, replacing any one assigned in the Inspector.
        animObj3D = GetComponent<Animator>();
        for (int i = 0; i < toggleQuestion.Length; i++)
        {
            // Toggles start hidden; ShowContent reveals them.
            toggleQuestion[i].gameObject.SetActive(false);
        }
        bgMovement = backgroundDenLong.GetComponent<CALTEVEX_ObjectMovement>();
        objMovement = object3D.GetComponent<CALTEVEX_ObjectMovement>();
        // Passing true lets GetComponentInChildren find the Text on the toggles that were just
        // deactivated.
        toggleQuestion[0].GetComponentInChildren<Text>(true).text = "A. Mỗi chiếc đèn lồng cần dùng ... nan tre";
        toggleQuestion[1].GetComponentInChildren<Text>(true).text = "B. 5 Chiếc đèn lồng như vậy cần dùng ... tờ giấy";

        inputAnswerMove = inputAnswer.GetComponent<CALTEVEX_ObjectMovement>();
        popupAnswer = inputAnswer.GetComponent<CALTEVEX_KP_PopupAnswer>();
        indexQues = 0;
    }

    void PlayAnimation(int index)
    {
        // Only 0 and 1 are accepted, one per entry of animName.
        if (index < 0 || index >= 2) return;
        // normalizedTime is in loops, so below 1 the current clip is still playing.
        if (animObj3D.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            animObj3D.SetBool("exit", true);
        }
        animObj3D.Play(animName[index]);
    }
    IEnumerator ShowContent()
    {
        objMovement.StartPos();
        bgMovement.Move();
        isPlaying = false;
        // Waits for the background to report isMoveTo before switching on its first child. That
        // child's TypewriterUI must then report isWritingComplete before the toggles appear.
        yield return new WaitUntil(() => bgMovement.isMoveTo);
        bgMovement.transform.GetChild(0).gameObject.SetActive(true);
        TypewriterUI typeWriting = bgMovement.transform.GetChild(0).GetComponent<TypewriterUI>();
        yield return new WaitUntil(() => typeWriting.isWritingComplete);
        toggleQuestion[0].gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        toggleQuestion[1].gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        objMovement.Move();
    }
    private void OnEnable()
    {
        // Set on every enable, so the intro sequence plays again each time this object is
        // re-enabled.
        isPlaying = true;
    }
    /// <summary>
    /// Moves over one second, z included.
    /// </summary>
    void MovePointToPointUI(Vector3 posStart, Vector3 posEnd)
    {
        // Callers pass the current local position, so this snap causes no visible jump.
        gameObject.transform.localPosition = posStart;
        StartCoroutine(MoveObject(gameObject, posEnd));
    }
    IEnumerator MoveObject(GameObject obj, Vector3 targetPos)
    {
        float elapsedTime = 0f;
        Vector3 startingPos = obj.transform.localPosition;
        while (elapsedTime < 1f)
        {
            // The move lasts one second, so the elapsed time is the fraction done; the final set snaps
            // to the exact target.
            obj.transform.localPosition = Vector3.Lerp(startingPos, targetPos, elapsedTime);
            // At 60 fps each step adds about 0.0167, so the loop lasts about 60 frames.
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        obj.transform.localPosition = targetPos;
    }
}
