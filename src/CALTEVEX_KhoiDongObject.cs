using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_KhoiDongObject : MonoBehaviour
{
    public GameObject chatObj;
    public GameObject pikaObj;
    public GameObject buttonGroup;
    public GameObject[] child;
    public GameObject[] objectQues;
    public Button buttonReturn;
    private int objectSelectValue;

    private void Start()
    {      
        // An out-of-range index hides every child and leaves chat, character and buttons
        // unchanged.
        ShowObject(-1);
        buttonReturn?.onClick.AddListener(ReturnStep);
        // -1 means no question is open; ReturnStep then shows no question again.
        objectSelectValue = -1;
    }

    public void ShowObject(int index)
    {
        // Nếu index không hợp lệ, ẩn tất cả các child
        if (index < 0 || index > child.Length - 1)
        {
            // Ẩn tất cả các child
            foreach (GameObject obj in child)
            {
                obj.SetActive(false);
            }
            LoadButtonReturn();
            return;
        }

        // Vô hiệu hóa các đối tượng không cần thiết ngay lập tức
        chatObj.SetActive(false);
        pikaObj.SetActive(false);
        buttonGroup.SetActive(false);

        // Kích hoạt child tại index và vô hiệu hóa các child khác
        for (int i = 0; i < child.Length; i++)
        {
            child[i].SetActive(i == index);
        }

        // Ẩn objectQues tương ứng
        objectQues[index].SetActive(false);

        objectSelectValue = index;
        LoadButtonReturn();
    }

    void LoadButtonReturn()
    {
        for (int i = 0; i < child.Length; i++)
        {
            if (child[i].activeSelf)
            {
                // Points buttonReturn at the open panel's Return button, found under its first
                // child. That button does not get the ReturnStep listener added in Start.
                buttonReturn = child[i].transform.GetChild(0).Find("Return").GetComponent<Button>();
            }
        }
    }

    public void ReturnStep()
    {
        foreach (var c in child)
        {
            c.SetActive(false);
        }
        chatObj.SetActive(true);
        pikaObj.SetActive(true);
        buttonGroup.SetActive(true);
        CALTEVEX_KhoiDongController.Instance.PlayAnim(false);
        DebugUtility.Log("Return Canvas");
        if (objectSelectValue >= 0)
        {
            objectQues[objectSelectValue].SetActive(true);
        }
        objectSelectValue = -1;
    }
}
