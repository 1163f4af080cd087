/*
 * Switches an object between an Animator mode and a drag-to-rotate mode through a toggle. Off
 * enables the Animator, disables JALBEVIK_DragRigidbody and hides canvasObj. On sets "exit",
 * enables dragging and shows the canvases. Each frame Update reads the question's isSelected. Once
 * it is true, GhepRubik plays or stops according to isController. Until then the Animator is
 * disabled, and when no drag is rotating the object, its rotation eases back to identity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class calteVex_RubikController : MonoBehaviour
{
    [SerializeField] private bool isPlaying;
    public Toggle tgRotate;
    public GameObject[] canvasObj;

    [SerializeField] private CALTEVEX_QuestionVD ques;
    [SerializeField] private Animator anim;

    [SerializeField]bool isController;
    void Start()
    {

        anim = GetComponent<Animator>();
        anim.enabled = true;
        GetComponent<JALBEVIK_DragRigidbody>().enabled = false;
        isController = true;
        SetActiveCanvasObj(false);
        tgRotate.onValueChanged.AddListener((bool isOn) =>
        {
            if (!tgRotate.isOn)
            {
                // Animation
                anim.enabled = true;
                GetComponent<JALBEVIK_DragRigidbody>().enabled = false;
                isController = true;
                SetActiveCanvasObj(false);
            }
            else
            {
                anim.SetBool("exit", true);
                GetComponent<JALBEVIK_DragRigidbody>().enabled = true;
                SetActiveCanvasObj(true);
                isController = false;
            }
        });
    }

    void Update()
    {
        bool isRotate = GetComponent<JALBEVIK_DragRigidbody>().m_rotating;
        bool isFinished = ques.isSelected;
        // Reapplied every frame, so the toggle is visible exactly while isPlaying is set.
        tgRotate.gameObject.SetActive(isPlaying);

        if (isFinished)
        {
            SetPlayAnimation(isController);
            return;
        }
        else
        {
            anim.SetBool("exit", true);
            anim.enabled = false;
        }

        if (!isRotate)
        {
            // Using deltaTime as the blend factor moves the rotation a fraction of the remaining
            // gap each frame, about 1.7% at 60 fps. It approaches identity without jumping there.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, Time.deltaTime);
        }
    }

    void SetPlayAnimation(bool _isPlaying)
    {
        anim.enabled = _isPlaying;
        if (_isPlaying)
        {
            anim.SetBool("exit", false);
            anim.Play("GhepRubik");
        }
        else
        {
            anim.SetBool("exit", true);
        }
    }

    private void OnDisable()
    {
        // Setting isOn fires onValueChanged when the value changes, which puts the object back
        // into Animator mode.
        tgRotate.isOn = false;
        tgRotate.gameObject.SetActive(false);
    }

    void SetActiveCanvasObj(bool isActive)
    {
        foreach (GameObject canvas in canvasObj)
        {
            canvas.SetActive(isActive);
        }
    }
}
