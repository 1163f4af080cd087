/*
 * Plays the opening sequence when enabled. The character moves in, then the chat bubble appears
 * and moves, then the typewriter text shows with the "First" sound. After writing completes the
 * text moves away, and 1.5 seconds later the start button appears; clicking it loads the next
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class FirstStepController : MonoBehaviour
{
    public GameObject pikaObj;
    public GameObject chatObj;
    public GameObject btnStartObj;

    public GameObject typeWriterObj;
    [SerializeField] private Button buttonStart;
    [SerializeField] private TypewriterUI typewriterUI;

    public GameObject bottomBar;
    void Start()
    {
        InitObject();
    }

    private void InitObject()
    {
        chatObj.SetActive(false);
        buttonStart = btnStartObj.GetComponent<Button>();
        typewriterUI = typeWriterObj.GetComponent<TypewriterUI>();

        // Start runs before the coroutine resumes past its first wait, so chat, text and button
        // stay hidden until the sequence reaches them.
        if (btnStartObj.activeSelf)
        {
            btnStartObj.SetActive(false);
        }        
        if (typeWriterObj.activeSelf)
        {
            typeWriterObj.SetActive(false);
        }

        buttonStart.onClick.AddListener(() =>
        {
            CALTEVEX_LuaChon.Instance.LoadNextScene();
        });
        // The sequence itself is started by OnEnable, which runs before Start.
    }


    IEnumerator SortStepActive()
    {
        if (!pikaObj.activeSelf || !chatObj.activeSelf)
        {
            // Waits a single frame and then continues; it does not re-check the objects.
            yield return null;
        }
        CALTEVEX_ObjectMovement pikaMove = pikaObj.GetComponent<CALTEVEX_ObjectMovement>();
        CALTEVEX_ObjectMovement chatMove = chatObj.GetComponent<CALTEVEX_ObjectMovement>();

        pikaMove.Move();

        yield return new WaitUntil(() => pikaMove.isMoveTo);

        chatObj.SetActive(true);
        chatMove.Move();

        yield return new WaitUntil(() => chatMove.isMoveTo);

        typewriterUI.gameObject.SetActive(true);
        CALTEVEX_LuaChon.Instance.PlayAudioName("First");

        yield return new WaitUntil(() => typewriterUI.isWritingComplete);

        typeWriterObj.GetComponent<CALTEVEX_ObjectMovement>().Move();

        yield return new WaitForSeconds(1.5f);
        buttonStart.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        StartCoroutine(SortStepActive());
    }
}
