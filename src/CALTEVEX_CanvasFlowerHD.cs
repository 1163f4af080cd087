/*
 * Runs a question step each time the object is enabled. The question panel moves in and its
 * typewriter text is shown. Once writing completes, the answer panel and the 3D object move in,
 * after which the object's mouse rotation is turned back on and its mover switched off.
 * Separately, a left click that is not over UI and whose ray hits the 3D object replays the
 * "WoodAnimation" state on its Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CALTEVEX_CanvasFlowerHD : MonoBehaviour
{
    [SerializeField] private int numberObjectActive;
    [SerializeField] private GameObject answerQuestion;
    [SerializeField] private CALTEVEX_ObjectMovement quesMove;
    [SerializeField] private TypewriterUI textQues;
    [SerializeField] private GameObject object3D;

    // Start is called before the first frame update
    void Start()
    {
        InitObjectInScript();
    }

    private void InitObjectInScript()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                if (object3D == hit.collider.gameObject)
                {
                    Animator animator = object3D.GetComponent<Animator>();
                    // The "exit" flag is cleared before the replay and set again at once when the
                    // current state's length exceeds its normalized time.
                    animator.SetBool("exit", false);
                    animator.Play("WoodAnimation");
                    if (animator.GetCurrentAnimatorStateInfo(0).length > animator.GetCurrentAnimatorStateInfo(0).normalizedTime)
                    {
                        animator.SetBool("exit", true);
                    }
                }
            }
        }
    }
    private void Reset()
    {
        InitObjectInScript();
    }

    IEnumerator Step()
    {
        answerQuestion.SetActive(false);
        // Mouse rotation stays disabled for the whole move and is re-enabled only after the object
        // reports arrival.
        object3D.GetComponent<JALBEVIK_DragRigidbody>().enabled = false;
        quesMove.Move();

        yield return new WaitUntil(() => quesMove.isMoveTo);

        textQues.gameObject.SetActive(true);

        yield return new WaitUntil(() => textQues.isWritingComplete);

        answerQuestion.SetActive(true);
        answerQuestion.GetComponent<CALTEVEX_ObjectMovement>().Move();
        object3D.GetComponent<CALTEVEX_ObjectMovement>().Move();

        yield return new WaitUntil(() => object3D.GetComponent<CALTEVEX_ObjectMovement>().isMoveTo);
        object3D.GetComponent<JALBEVIK_DragRigidbody>().enabled = true;
        object3D.GetComponent<CALTEVEX_ObjectMovement>().enabled = false;
    }

    private void OnEnable()
    {
        // Each enable restarts the whole sequence from the question panel.
        StartCoroutine (Step());
    }
}
