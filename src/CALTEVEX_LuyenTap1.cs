/*
 * Drives a practice step. Start resets the movable pieces, slides question 1 in, then brings in
 * the 3D object and the answer input, and Update polls the popup answer's isTrueAnswer and
 * isShowAnswer flags every frame. For indexQues 0, a right or revealed answer sets the ant walking
 * and marks way target 0. Otherwise, a right answer moves the extension canvas in at once and a
 * revealed one does so after a 3-second delay. The next button starts disabled and is turned on
 * only by these polling paths.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CALTEVEX_LuyenTap1 : MonoBehaviour
{
    [SerializeField]
    private Button nextButton;
    [Header("")]
    [SerializeField]
    private GameObject extendObjCanvas;
    [SerializeField]
    private GameObject question1, question2;
    [SerializeField]
    private GameObject object3D;
    [SerializeField]
    private GameObject inputAnswer;
    private CALTEVEX_WayController wayController;
    [SerializeField]
    private GameObject ant;
    private CALTEVEX_ObjectMovement extendCanvasMove, object3DMove, ques1Move,
                                ques2Move, inputAnswerMove;
    private CALTEVEX_MoveObjectToTarget antMoveTarget;

    /// <summary>
    /// isCheck marks that a right answer started the ant; the next button is enabled only once the
    /// ant has then stopped.
    /// </summary>
    public bool isCheck;
    private CALTEVEX_KP_PopupAnswer popupAnswer;
    public int indexQues;
    public Button reloadAnt;
    // Start is called before the first frame update
    void Start()
    {
        InitStartScript();
        StartCoroutine(stepShowObject());
        if (reloadAnt != null)
        {
            reloadAnt.onClick.AddListener(() =>
            {
                ant.GetComponent<CALTEVEX_MoveObjectToTarget>().ResetPos();
            });
        }
        else
        {
            Debug.LogError("Reload button is null");
        }
    }

    // Update is called once per frame
    void Update()
    {
        QuestionControllerForAnt(indexQues);
    }

    /// <summary>
    /// Each popup flag is cleared right after it is handled, so one answer triggers its reaction
    /// once even though this runs every frame.
    /// </summary>
    void QuestionControllerForAnt(int indexQues)
    {
        if (indexQues == 0)
        {
            if (popupAnswer.isTrueAnswer)
            {
                antMoveTarget.isMove = true;
                popupAnswer.isTrueAnswer = false;
                isCheck = true;
                wayController.SetValueTarget(0, true);
            }
            // True in a later frame, after CALTEVEX_MoveObjectToTarget clears isMove itself on
            // reaching its target.
            if (!antMoveTarget.isMove && isCheck)
            {
                nextButton.interactable = true;
                isCheck = false;
            }
            // A revealed answer enables the next button at once instead of waiting for the ant to
            // arrive.
            if (popupAnswer.isShowAnswer)
            {
                antMoveTarget.isMove = true;
                wayController.SetValueTarget(0, true);
                popupAnswer.isShowAnswer = false;
                nextButton.interactable = true;
            }
        }
        else
        {
            if (popupAnswer.isTrueAnswer)
            {
                inputAnswerMove.StartPos();
                extendCanvasMove.Move();
                wayController.SetValueTarget(0, true);
                popupAnswer.isTrueAnswer = false;
            }
            if (popupAnswer.isShowAnswer)
            {
                // The flag is cleared in this same frame, so only one delayed coroutine is started
                // per revealed answer.
                StartCoroutine(ExtendObjectCanvasMove(3));
                popupAnswer.isShowAnswer = false;
            }
            if (!antMoveTarget.isMove && isCheck)
            {
                nextButton.interactable = true;
                isCheck = false;
            }
        }
    }
    void InitStartScript()
    {
        extendCanvasMove = extendObjCanvas.GetComponent<CALTEVEX_ObjectMovement>();
        object3DMove = object3D.GetComponent<CALTEVEX_ObjectMovement>();
        ques1Move = question1.GetComponent<CALTEVEX_ObjectMovement>();
        ques2Move = question2.GetComponent<CALTEVEX_ObjectMovement>();
        inputAnswerMove = inputAnswer.GetComponent<CALTEVEX_ObjectMovement>();
        wayController = GetComponent<CALTEVEX_WayController>();
        antMoveTarget = ant.GetComponent<CALTEVEX_MoveObjectToTarget>();
        popupAnswer = inputAnswer.GetComponent<CALTEVEX_KP_PopupAnswer>();

        extendCanvasMove.StartPos();
        object3DMove.StartPos();
        ques1Move.StartPos();
        ques2Move.StartPos();

        // The next button starts disabled; only QuestionControllerForAnt turns it back on.
        nextButton.interactable = false;

        indexQues = 0;
    }
    IEnumerator stepShowObject()
    {
        // The 3D object and the answer input wait until question 1 reports isMoveTo, then move
        // together.
        ques1Move.Move();
        yield return new WaitUntil(() => ques1Move.isMoveTo);
        object3DMove.Move();
        inputAnswerMove.Move();

    }
    IEnumerator ExtendObjectCanvasMove(int time)
    {
        // time is in seconds; the revealed-answer path passes 3.
        yield return new WaitForSeconds(time);
        inputAnswerMove.StartPos();
        extendCanvasMove.Move();
    }
}
