using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared answer popup of the practice scene. The Calculator types a number into its field; the
/// check button compares it with the current slot's answer and the show button writes that answer
/// in. The callers act on isTrueAnswer and isShowAnswer and clear them.
/// </summary>
public class CALTEVEX_KP_PopupAnswer : MonoBehaviour
{
    public bool isTrueAnswer;
    public bool isShowAnswer;
    public int indexResults;
    [SerializeField] private int[] answerResults;
    [SerializeField] private TMP_InputField inputAnswer;
    [SerializeField] private Button btnCheck;
    [SerializeField] private Button btnShowAnswer;

    void Start()
    {
        btnCheck.onClick.AddListener(CheckAnswer);
        btnShowAnswer.onClick.AddListener(ShowAnswer);
    }

    public void SetAnswerQues(int answer)
    {
        answerResults[indexResults] = answer;
    }

    public void ResetComponent(int index)
    {
        indexResults = index;
        inputAnswer.text = "";
        isTrueAnswer = false;
        isShowAnswer = false;
    }

    void CheckAnswer()
    {
        // An empty field is a wrong answer too.
        if (int.TryParse(inputAnswer.text, out int value) && value == answerResults[indexResults])
        {
            isTrueAnswer = true;
            CALTEVEX_LuaChon.Instance.PlayAudioName("traLoiDung");
        }
        else
        {
            CALTEVEX_LuaChon.Instance.PlayAudioName("traLoiSai");
        }
    }

    void ShowAnswer()
    {
        inputAnswer.text = answerResults[indexResults].ToString();
        isShowAnswer = true;
    }
}
