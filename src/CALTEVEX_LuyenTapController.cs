/*
 * Switches between two pairs of content: the first two children of this object and the first two
 * children of luyenTap. On Start and on re-enable it shows the pair at idShow. The change-content
 * button starts non-interactable. When pressed, it shows index 1 of both pairs, hides itself, sets
 * the popup answer's indexResults to 2 and resets the popup's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_LuyenTapController : MonoBehaviour
{
    public GameObject[] childObj = new GameObject[2];
    public GameObject[] childCanvas = new GameObject[2];
    public GameObject luyenTap;
    [SerializeField]
    int idShow;
    public Button btnChangeContent;
    [SerializeField]
    CALTEVEX_KP_PopupAnswer popupAnswer;
    void Start()
    {
        InitScript();
        ActionButton();
    }
    void InitScript()
    {
        // Children 0 and 1 must exist, since GetChild throws on a missing index.
        childObj[0] = transform.GetChild(0).gameObject;
        childObj[1] = transform.GetChild(1).gameObject;

        if (luyenTap != null)
        {
            childCanvas[0] = luyenTap.transform.GetChild(0).gameObject;
            childCanvas[1] = luyenTap.transform.GetChild(1).gameObject;
        }
        btnChangeContent.interactable = false;
        SetActiveObjChild(childObj, idShow);
        SetActiveObjChild(childCanvas, idShow);
    }
    void SetActiveObjChild(GameObject[] arr, int index)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            // childCanvas holds nulls when luyenTap is unassigned.
            arr[i]?.SetActive(i == index);
        }
    }
    public void ActionButton()
    {
        // Without a button, no listener is added.
        if (btnChangeContent == null) return;
        btnChangeContent.onClick.AddListener(() =>
        {
            SetActiveObjChild(childObj, 1);
            SetActiveObjChild(childCanvas, 1);
            btnChangeContent.gameObject.SetActive(false);
            popupAnswer.indexResults = 2;
            popupAnswer.GetComponent<CALTEVEX_ObjectMovement>().StartPos();
        });
    }
    private void OnEnable()
    {
        // The first OnEnable runs before Start while the arrays are still empty, so it skips. It
        // also always skips when luyenTap is unassigned, since childCanvas[0] then stays null.
        if (childCanvas[0] == null || childObj[0] == null) return;
        SetActiveObjChild(childCanvas, idShow);
        SetActiveObjChild(childObj, idShow);

    }
}
