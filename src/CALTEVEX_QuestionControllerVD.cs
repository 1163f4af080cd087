using TMPro;
using UnityEngine;

public class CALTEVEX_QuestionControllerVD : MonoBehaviour
{
    [SerializeField] private CALTEVEX_QuestionVD questions; // Câu hỏi được tìm thấy trong các đối tượng con
    [SerializeField] private GameObject object3D; // Đối tượng quiz chứa các đối tượng con

    private int activeQuestionIndex; // Chỉ số của câu hỏi hiện tại được chọn
    public TextMeshProUGUI txtResult;
    /// <summary>
    /// Done in Awake so the reference and the hidden result text are ready before any Start runs.
    /// </summary>
    private void Awake()
    {
        InitializeComponents();
    }

    private void InitializeComponents()
    {
        FindAllQuestions();
        SetActiveTextMeshPro(false); // Đảm bảo txtResult ban đầu bị tắt khi bắt đầu trò chơi
    }

    private void Start()
    {
    }

    private void FindAllQuestions()
    {
        // Tìm các thành phần CALTEVEX_QuestionVD là con của đối tượng này
        foreach (Transform child in GetComponentsInChildren<Transform>(true))
        {
            if (child.TryGetComponent<CALTEVEX_QuestionVD>(out CALTEVEX_QuestionVD question))
            {
                questions = question; // Lưu trữ tham chiếu đến câu hỏi
            }
        }
    }
    
    /// <summary>
    /// Resetting currently only stops the particles.
    /// </summary>
    public void ResetQuestion()
    {
        OffEvents();
    }
    
    public void OffEvents()
    {
        CALTEVEX_ControlParticleSystems.Instance.PlayStopParticle(false);
    }
    public void SetActiveTextMeshPro(bool isActive)
    {
        txtResult.gameObject.SetActive(isActive);
    }    
}
