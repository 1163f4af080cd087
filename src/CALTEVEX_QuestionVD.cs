/*
 * Runs a multiple-choice question whose answer buttons are this object's children from index 2 on,
 * with child 1 used as a marker that jumps onto whichever button is clicked. The marker is
 * coloured for a right or wrong answer, and the click writes the matching result text into the
 * CALTEVEX_QuestionControllerVD on objectMove. Start and every click launch a coroutine. It hides
 * the buttons, calls ReturnStartPos, waits for the typewriter, shows the buttons again, then moves
 * objectMove or returns it, and shows obj3D only when it moved. isSelected is true only after the
 * correct button is clicked, and ResetQuestion clears it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class CALTEVEX_QuestionVD : MonoBehaviour
{
    public Button[] answers;
    public GameObject objectAnswer;

    public GameObject objectMove;

    /// <summary>
    /// Index into answers of the correct button. A click on it picks entry 0 of colorSelect and
    /// resultString, and any other click picks entry 1, so both arrays need at least two entries.
    /// </summary>
    public int indexAnswer;

    public Color[] colorSelect;
    public string[] resultString;

    /// <summary>
    /// Set by PosAnswer and read by the click listener right after, so it always holds the text for
    /// the latest click.
    /// </summary>
    private string resultQues;

    [SerializeField] private TypewriterUI typewriterUI;

    [SerializeField] private GameObject obj3D;

    public bool isSelected { get; private set; }

    public bool isShowObject3D;

    private void Start()
    {
        InitScript();
        BackgroundMovement(isShowObject3D);
    }

    private void InitScript()
    {
        obj3D.SetActive(false);
        // LoadAnswers must run first: it sets objectAnswer for PosAnswer and fills the array that
        // ActionButtonAnswer attaches listeners to.
        LoadAnswers();
        PosAnswer(-1);
        ActionButtonAnswer();
        isSelected = false;
    }

    [ContextMenu("Load Answer")]
    private void LoadAnswers()
    {
        int childLength = transform.childCount;
        // The array is rebuilt only when it holds fewer than childCount - 2 entries. For example,
        // 6 children give 4 buttons from children 2 to 5. A longer array assigned in the inspector
        // is kept as it is.
        if (answers.Length < childLength - 2)
        {
            answers = new Button[childLength - 2];
            for (int i = 2; i < childLength; i++)
            {
                answers[i - 2] = transform.GetChild(i).GetComponent<Button>();
            }
        }

        objectAnswer = transform.GetChild(1).gameObject;
    }

    private void PosAnswer(int index)
    {
        // A negative index only hides the marker and returns before any array access, so a reset
        // plays no sound and sets no result.
        if (index < 0)
        {
            objectAnswer.SetActive(false);
            return;
        }
        else
        {
            objectAnswer.SetActive(true);
        }

        objectAnswer.GetComponent<RectTransform>().anchoredPosition =
            answers[index].GetComponent<RectTransform>().anchoredPosition;
        objectAnswer.GetComponent<Image>().color = index == indexAnswer ? colorSelect[0] : colorSelect[1];
        resultQues = resultString[index == indexAnswer ? 0 : 1];

        if (index == indexAnswer)
        {
            CALTEVEX_ControlParticleSystems.Instance.PlayParticleInTime(5f);
        }
        CALTEVEX_LuaChon.Instance.PlayAudioName(index == indexAnswer ? "traLoiDung" : "traLoiSai");
    }

    private void ActionButtonAnswer()
    {
        for (int i = 0; i < answers.Length; i++)
        {
            // Copies i so that each listener captures its own index and not the shared loop
            // variable.
            int idx = i;
            answers[i].onClick.AddListener(() =>
            {
                PosAnswer(idx);
                objectMove.GetComponent<CALTEVEX_QuestionControllerVD>().SetActiveTextMeshPro(true);
                // PosAnswer has already run for this index, so resultQues holds this click's text;
                // ?? "" only guards a null.
                objectMove.GetComponent<CALTEVEX_QuestionControllerVD>().txtResult.text = resultQues ?? "";
                objectMove.GetComponent<CALTEVEX_QuestionControllerVD>().txtResult.color = idx == indexAnswer ? colorSelect[0] : colorSelect[1];

                isSelected = idx == indexAnswer;
                // A wrong click passes false, so the coroutine calls ReturnStartPos and leaves
                // obj3D hidden. Earlier coroutines are not stopped, so several can run at once.
                BackgroundMovement(isSelected);
            });
        }
    }

    public void ResetQuestion()
    {
        // This does not hide obj3D or move objectMove back.
        PosAnswer(-1);
        isSelected = false;
    }

    IEnumerator ParentObjMove(bool isMove)
    {
        foreach (var child in answers)
        {
            child.gameObject.SetActive(false);
        }
        CALTEVEX_ObjectMovement objMovement = objectMove.GetComponent<CALTEVEX_ObjectMovement>();
        // Without an CALTEVEX_ObjectMovement the coroutine stops here, and the answers stay hidden.
        if(objMovement == null)
        {
            yield break;
        }
        
        objMovement.ReturnStartPos();
        typewriterUI.gameObject.SetActive(true);

        // The buttons stay hidden until the typewriter reports it is complete.
        yield return new WaitUntil(() => typewriterUI.isWritingComplete);
        foreach (var child in answers)
        {
            child.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (isMove)
        {
            objMovement.Move();
        }
        else
        {
            objMovement.ReturnStartPos();
        }
        // Waits on isMoveTo after either branch before obj3D is set.
        yield return new WaitUntil(() => objMovement.isMoveTo);
        yield return new WaitForSeconds(1f);
        obj3D.SetActive(isMove);
    }
    public void BackgroundMovement(bool isMove)
    {

        StartCoroutine(ParentObjMove(isMove));
    }
}
