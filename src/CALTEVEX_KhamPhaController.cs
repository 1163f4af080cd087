/*
 * Runs an explore step where a 3D object moves between a start pose and a target, with a tag
 * picker, answer tags, a chat panel and a reload button shown or hidden to match. Start reads
 * buttons from fixed canvas child slots, caches the children of the 3D object and the answer
 * container, and opens in the chat state. Next-button clicks alternate between the forward and the
 * return move, each waiting for the mover's isMoveTo flag. Clicking a listed box collider hands
 * off to the toggle-click component and hides the 3D object until that component's isReturn flag,
 * polled in Update, restores it.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_KhamPhaController : MonoBehaviour
{
    [Header("UI References")]
    [SerializeField] private GameObject khamPhaCanvas;
    [SerializeField] private Button btnNextStep;
    [SerializeField] private GameObject reloadButton;
    [SerializeField] private GameObject pickObject;
    
    [Header("Game Objects")]
    [SerializeField] private GameObject object3D;
    [SerializeField] private GameObject tagObject;
    [SerializeField] private GameObject tagAnswer;
    [SerializeField] private GameObject chatObject;
    [SerializeField] private GameObject hcnCollider;
    [SerializeField] private GameObject returnObj;
    [SerializeField] private GameObject[] objBoxCollider = new GameObject[2];

    [Header("Components")]
    [SerializeField] private SpriteRenderer backGround;

    [SerializeField] private bool isRotate;
    /// <summary>
    /// Number of answer tags; InitializeTagAnswers and Shuffle assume tagAnswer has at least this
    /// many children.
    /// </summary>
    private const int CHILD_COUNT = 3;
    private const float ROTATION_LERP_SPEED = 3f;

    // Private fields
    private Button reloadButtonComponent;
    private CALTEVEX_ObjectMovement objectMovement;
    private CALTEVEX_ChatKPController chatController;
    private GameObject[] object3DChildren;
    private GameObject[] objectCanvas;
    private readonly GameObject[] objTagAnswer = new GameObject[CHILD_COUNT];
    private Vector3[] initialRotations;
    private readonly Vector3[] initialPosTagAnswer = new Vector3[CHILD_COUNT];
    private int clickCount;

    private readonly WaitForSeconds halfSecondDelay = new WaitForSeconds(0.5f);
    public CALTEVEX_ToggleClick tgClick;
    private Camera mainCamera;

    [SerializeField] public GameObject currentObjectClick;

    void Awake()
    {
        // Cached once here; the mouse raycasts use this camera.
        mainCamera = Camera.main;
    }

    void Start()
    {
        InitializeComponents();
        SetupEventListeners();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            HandleMouseClick();
            HandleRotation();
        }

        // Clearing the flag after restoring makes the restore run once each time the flag is
        // raised.
        if (tgClick.isReturn)
        {
            object3D.SetActive(true);
            // Restores the forward state: tag picker and answers shown, chat hidden.
            SetObjectVisibility(true, true, false);
            ToggleUI(true);
            btnNextStep.interactable = true;
            tgClick.isReturn = false;
        }
    }

    private void HandleMouseClick()
    {
        if (!Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            return;
        }

        GameObject hitObj = hit.collider?.gameObject;
        if (hitObj == null)
        {
            return;
        }

        // Only hits on objects in objBoxCollider react; any other collider is ignored.
        if (objBoxCollider.Contains(hitObj))
        {
            Debug.Log(hitObj);
            HandleBoxColliderHit(hitObj);
        }
    }

    private void HandleBoxColliderHit(GameObject hitObj)
    {
        // The sibling index picks the mesh. Index 2 selects objsMesh[1], while index 0 only sets
        // the active index and leaves objSelect as it was.
        int index = hitObj.transform.GetSiblingIndex();
        tgClick.SetIndexActive(index);
        if (index > 0)
        {
            tgClick.objSelect = tgClick.objsMesh[index-1];
        }
        tgClick.SetMoveToggleGroup(true);
        tgClick.StartObjMesh();
        // The 3D object, answers and reload button stay hidden while the detail view is open;
        // Update undoes this when isReturn is raised.
        object3D.SetActive(false);
        SetObjectVisibility(true, false, false);
        ToggleUI(false);
        btnNextStep.interactable = false;
    }
    
    private void HandleRotation()
    {
        if (!Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            return;
        }

        GameObject hitObj = hit.collider?.gameObject;
        if (hitObj == null)
        {
            return;
        }

        System.Array.IndexOf(object3DChildren, hitObj);
    }

    private void InitializeComponents()
    {
        if (object3D != null && !object3D.activeSelf)
        {
            object3D.SetActive(true);
        }
        if (khamPhaCanvas == null)
        {
            // Falls back to a tag lookup when no canvas is assigned; the child lookups below
            // depend on it.
            khamPhaCanvas = GameObject.FindGameObjectWithTag("KPCanvas");
        }
        Debug.Log(khamPhaCanvas.transform.childCount);
        // Fixed canvas slots: 0 is the next button, 2 the reload button and 3 the picker. These
        // overwrite any inspector values, and slot 1 is not read.
        btnNextStep = khamPhaCanvas.transform.GetChild(0).GetComponent<Button>();
        reloadButton = khamPhaCanvas.transform.GetChild(2).gameObject;
        pickObject = khamPhaCanvas.transform.GetChild(3).gameObject;
        

        // Order matters: SetupComponents must run first so reloadButtonComponent exists when
        // InitializeTagAnswers adds the Shuffle listener.
        SetupComponents();
        InitializeObjectChildren();
        InitializeTagAnswers();

        // The mover stays disabled until the first next click enables it; the screen opens with
        // only the chat shown and the reload button hidden.
        objectMovement.StartPos();
        objectMovement.enabled = false;
        SetObjectVisibility(false, false, true);
        ToggleUI(false);
        isRotate = false;
        returnObj.SetActive(false);
    }

    private void SetupComponents()
    {
        objectMovement = object3D.GetComponent<CALTEVEX_ObjectMovement>();
        chatController = chatObject.GetComponent<CALTEVEX_ChatKPController>();
        reloadButtonComponent = reloadButton.GetComponent<Button>();
    }

    private void InitializeTagAnswers()
    {
        for (int i = 0; i < CHILD_COUNT; i++)
        {
            Transform child = tagAnswer.transform.GetChild(i);
            objTagAnswer[i] = child.gameObject;
            // Saved by slot index and restored after each shuffle.
            initialPosTagAnswer[i] = child.localPosition;
        }

        if (reloadButtonComponent != null)
        {
            reloadButtonComponent.onClick.AddListener(Shuffle);
        }
    }

    private void InitializeObjectChildren()
    {
        int childCount = object3D.transform.childCount;
        // Child 0 is handled apart and gets no rotation entry, so these arrays are one shorter
        // than the child count: 4 children give 3 entries, while objectCanvas holds 4.
        object3DChildren = new GameObject[childCount-1];
        initialRotations = new Vector3[childCount-1];
        objectCanvas = new GameObject[childCount];

        for (int i = 1; i < childCount; i++)
        {
            Transform child = object3D.transform.GetChild(i);
            object3DChildren[i - 1] = child.gameObject;
            initialRotations[i - 1] = child.localRotation.eulerAngles;
            // Each child's first child is taken as its canvas, so objectCanvas[i] lines up with
            // child i; slot 0 is filled after the loop.
            objectCanvas[i] = child.GetChild(0).gameObject;
        }
        objectCanvas[0] = object3D.transform.GetChild(0).GetChild(0).gameObject;

        // Canvases start shown, matching the even click count of 0.
        SetCanvasVisibility(true);
    }

    private void SetupEventListeners()
    {
        if (btnNextStep != null)
        {
            btnNextStep.onClick.AddListener(HandleNextButtonClick);
        }
        tgClick.tgRotate.onValueChanged.AddListener(HandleRotateToggle);
    }

    void HandleNextButtonClick()
    {  
        // Odd counts move forward and even counts return: click 1 runs PerformStateChange and
        // shows reload, click 2 runs RevertState and shows the object canvases again.
        clickCount++;
        StartCoroutine(clickCount % 2 == 1 ? PerformStateChange() : RevertState());
        
        ToggleUI(clickCount % 2 == 1);
        SetCanvasVisibility(clickCount % 2 == 0);



        pickObject.SetActive(clickCount % 2 == 1);
        // Every click reshuffles the tags and stops the current audio, in either direction.
        Shuffle();

        for (int i = 0; i < objBoxCollider.Length; i++)
        {
            // Colliders are re-enabled on every click; each listed object must carry a
            // BoxCollider.
            objBoxCollider[i].GetComponent<BoxCollider>().enabled = true;
        }
        hcnCollider.GetComponent<BoxCollider>().enabled = true;
    }

    private void HandleRotateToggle(bool isOn)
    {
        isRotate = isOn;
        // The background is hidden while rotation mode is on.
        backGround.enabled = !isOn;
    }

    private IEnumerator PerformStateChange()
    {

        // Tags and chat are hidden during the move; answers appear only after the mover reports
        // isMoveTo.
        SetObjectVisibility(false, false,false);
        objectMovement.enabled = true;
        objectMovement.Move();
        yield return new WaitUntil(() => objectMovement.isMoveTo);
        SetObjectVisibility(true, true, false);
    }

    private IEnumerator RevertState()
    {
        SetObjectVisibility(false, false, false);
        objectMovement.ReturnStartPos();
        yield return new WaitUntil(() => objectMovement.isMoveTo);
        // The mover is disabled only after it reports arrival, so the return movement can finish.
        objectMovement.enabled = false;
        SetObjectVisibility(false, false, true);
    }

    private void Shuffle()
    {
        for (int i = 0; i < CHILD_COUNT; i++)
        {
            // Int Range excludes the upper bound, so each tag goes to a slot from 0 to 2; later
            // moves shift the tags placed earlier.
            int randomIndex = Random.Range(0, CHILD_COUNT);
            objTagAnswer[i].transform.SetSiblingIndex(randomIndex);
            objTagAnswer[i].GetComponent<CALTEVEX_DragUI>().SetColorImage(1);
        }

        // Positions are reapplied by slot, not by tag, so whichever tag now sits in slot i takes
        // slot i's saved position.
        for (int i = 0; i < CHILD_COUNT; i++)
        {
            tagAnswer.transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = initialPosTagAnswer[i];
        }

        AudioPath.Instance.StopCurrentAudio();
    }

    /// <summary>
    /// showTag drives the picker, and showAnswer drives the tag and answer containers together.
    /// </summary>
    private void SetObjectVisibility(bool showTag, bool showAnswer, bool showChat)
    {
        pickObject.SetActive(showTag);
        tagObject.SetActive(showAnswer);
        tagAnswer.SetActive(showAnswer);
        chatObject.SetActive(showChat);
    }

    private void SetCanvasVisibility(bool isVisible)
    {
        foreach (var canvas in objectCanvas)
        {
            // Toggles the first child of each canvas, not the canvas itself.
            canvas.transform.GetChild(0).gameObject.SetActive(isVisible);
        }
    }

    private void ToggleUI(bool isEnabled)
    {
        reloadButton.SetActive(isEnabled);
    }
}
