/*
 * A pop-up digit keypad builds a short number string and writes it into a TMP_InputField above it
 * when submitted. Start finds the child controls, links each digit button to its list position and
 * then hides the panel. Digits are stored in order in lstInput and copied to a TextMeshProUGUI
 * after each change. Whenever the panel is hidden, OnDisable clears the entry, turns the digit
 * buttons back on and sets the display to "0".
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_InputManager : MonoBehaviour
{
    [SerializeField] private string tagButtonSelect = "Input";
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnSubmit;
    [SerializeField] private Button btnDelete;
    [SerializeField] private Toggle tgMove;
    [SerializeField] private List<KeyValuePair<int, string>> lstInput;
    [SerializeField] private List<Button> lstButtonSelect;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private bool isMove;
    [SerializeField] private TMP_InputField inputFieldShow;
    [SerializeField] private int limitIndexKey = 5;
    void Start()
    {
        // InitComponent must run before EnterKey, because LoadButtonInput may rebuild
        // lstButtonSelect, which EnterKey then walks.
        InitComponent();
        EnterKey();
        ActionButton(btnDelete,RemoveLastKey);
        btnClose.onClick.AddListener(() =>{SetObjectEnable(false);});
        btnSubmit.onClick.AddListener(SubmitValueInput);
        // Hiding the panel here also runs OnDisable, so the display starts at "0".
        SetObjectEnable(false);
    }

    void InitComponent()
    {
        // Controls are first taken from child positions 1 to 4. The name lookups below run only
        // when the child at that position lacks the expected component.
        btnClose = transform.GetChild(3).GetComponent<Button>();
        tgMove = transform.GetChild(4).GetComponent<Toggle>();
        btnSubmit = transform.GetChild(1).GetComponent<Button>();
        btnDelete = transform.GetChild(2).GetComponent<Button>();
        if(btnClose == null)
        {
            btnClose = transform.Find("Close").GetComponent<Button>();
        }
        if(tgMove == null)
        {
            tgMove = transform.Find("Move").GetComponent<Toggle>();
        }
        if(btnSubmit == null)
        {
            btnSubmit = transform.Find("btnNhap").GetComponent<Button>();
        }
        if(btnDelete == null)
        {
            btnDelete = transform.Find("btnDelete").GetComponent<Button>();
        }
        text = transform.Find("Number").GetComponent<TextMeshProUGUI>();
        lstInput = new List<KeyValuePair<int, string>>();
        // If fewer than ten buttons were assigned, the list is rebuilt from tagged children.
        if(lstButtonSelect.Count < 10)
        {
            LoadButtonInput();
        }
        limitIndexKey = 5;
        SetMoveOn();

        if(inputFieldShow == null)
        {
            inputFieldShow = GetComponentInParent<TMP_InputField>();
        }
    }

    void EnterKey()
    {
        for (int i = 0; i < lstButtonSelect.Count; i++)
        {
            // The copy gives each lambda its own value. Capturing i directly would make every
            // button report the final loop count. The button at list position 3 enters "3".
            int index = i;
            ActionButton(lstButtonSelect[index], ()=>
            {
                GetCurrentButtonClick(index);
            });
        }
    }

    void RemoveLastKey()
    {
        if(lstInput.Count <= 0) return;
        lstInput.RemoveAt(lstInput.Count - 1);
        ShowTextList();
        SetInteractable(true);
    }

    void SetMoveOn()
    {
        tgMove.isOn = false;
        transform.GetComponent<CALTEVEX_DragUI>().enabled = false;
        tgMove.onValueChanged.AddListener((bool isOn)=>{
            // Dragging is enabled only while the Move toggle is off.
            transform.GetComponent<CALTEVEX_DragUI>().enabled = !tgMove.isOn;
        });
    }

    void SetObjectEnable(bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }

    void ActionButton(Button button,UnityEngine.Events.UnityAction action)
    {
        button.onClick.AddListener(action);
    }

    void GetCurrentButtonClick(int value)
    {
        // Inserting at Count appends, so each pair's key matches its position. For example, the
        // third digit gets key 2.
        int index = lstInput.Count;   
        lstInput.Insert(index, new KeyValuePair<int, string>(index, $"{value}"));
        ShowTextList();
        // At five digits the digit buttons are disabled; RemoveLastKey and OnDisable turn them back on.
        if(lstInput.Count >= limitIndexKey)
        {
            SetInteractable(false);
        }
    }

    string ShowTextList()
    {
        string value = "";
        for (int i = 0; i < lstInput.Count; i++)
        {
            value += lstInput[i].Value;
        }
        text.text = value;
        return value;
    }

    void LoadButtonInput()
    {
        // Only an object named "Calculator" rebuilds its list. Any other object keeps the assigned
        // buttons.
        if(!gameObject.name.Equals("Calculator")) return;
        lstButtonSelect.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform obj = transform.GetChild(i);
            if(obj.CompareTag(tagButtonSelect))
            {
                lstButtonSelect.Add(obj.GetComponent<Button>());
            }
        }
    }

    void SetInteractable(bool isInter)
    {
        foreach (var item in lstButtonSelect)
        {
            item.interactable = isInter;
        }
    }

    void OnEnable()
    {
        // Showing the panel turns dragging on whatever state the Move toggle is in.
        transform.GetComponent<CALTEVEX_DragUI>().enabled = true;
    }

    void OnDisable()
    {
        lstInput.Clear();
        SetInteractable(true);
        text.text = "0";
    }

    void SubmitValueInput()
    {
        // An empty entry writes an empty string. The deactivation that follows runs OnDisable,
        // which clears the stored digits.
        inputFieldShow.text = ShowTextList();
        gameObject.SetActive(false);
    }

}
