using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_QuestionController : MonoBehaviour
{
    [SerializeField]
    private Button[] buttons; // Mảng chứa các nút bấm
    [SerializeField]
    private GameObject[] objects; // Mảng chứa các đối tượng để active
    [SerializeField]
    private TextMeshProUGUI txtQues;

    private void Start()
    {
        InitializeButtons();
    }

    private void InitializeButtons()
    {
        // Gán sự kiện OnClick cho từng nút
        for (int i = 0; i < buttons.Length; i++)
        {
            // A per-iteration copy. Capturing i directly would give every listener the final
            // value, buttons.Length.
            int index = i; // Lưu giá trị chỉ mục
            buttons[index].onClick.AddListener(() => ShowQuestion(index));

        }
    }
    IEnumerator EnableInteractable(int index)
    {
        
        // The label is 1-based: index 0 shows "Câu 1:".
        txtQues.text = "Câu "+ (index + 1).ToString() + ":";

        objects[index].transform.Find("GiaiDo");
        TypewriterUI typewriterUI = objects[index].GetComponentInChildren<TypewriterUI>();
        
        yield return new WaitUntil(()=> typewriterUI.isWritingComplete);
    }
    // Phương thức để kích hoạt đối tượng dựa trên chỉ mục
    public void ShowQuestion(int index)
    {
        // A negative index hides every object and skips the label, coroutine and animation.
        if(index < 0)
        {
            SetAllObjectsActive(false);
            return;
        }    
        SetObjectActiveByIndex(index);
        StartCoroutine(EnableInteractable(index));
        CALTEVEX_KhoiDongController.Instance.PlayAnim(true);
    }
    

    // Phương thức để đặt trạng thái active cho tất cả các đối tượng
    private void SetAllObjectsActive(bool isActive)
    {
        foreach (GameObject obj in objects)
        {
            obj.SetActive(isActive);
        }
    }

    // Phương thức để đặt trạng thái active cho đối tượng theo chỉ mục
    private void SetObjectActiveByIndex(int index)
    {
        // Exactly one object, the one at index, is left active.
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == index);
        }
    }
}
