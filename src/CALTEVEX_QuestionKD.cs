/*
 * Shows one intro question. Its first child is typed out, and once the TypewriterUI reports
 * isWritingComplete the third child, a button, appears. Pressing the button hides it, shows the
 * answer in the second child, plays a sound through CALTEVEX_LuaChon and switches the KhoiDong
 * pika to its congratulation animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_QuestionKD : MonoBehaviour
{
    public GameObject answer;
    public TypewriterUI typeWrite;
    public GameObject buttonGDObj;
    [SerializeField]
    private Button btnGD;
    private void Start()
    {
        InitScript();
        if (btnGD != null)
        {
            btnGD.onClick.AddListener(() =>
            {
                ActionButtonGD();
                CALTEVEX_LuaChon.Instance.PlayAudioName("traLoiDung");

            });
        }
        else
        {
            Debug.Log("Button is null");
        }

        // If the typewriter is already disabled, the button stays hidden, since only typeWriting
        // shows it.
        if(typeWrite.enabled)
        {
            StartCoroutine(typeWriting());
        }
    }
    void InitScript()
    {
        // Child order is fixed: 0 is the typewriter, 1 the answer and 2 the button; the public
        // fields are overwritten from these.
        typeWrite = transform.GetChild(0).GetComponent<TypewriterUI>();
        answer = transform.GetChild(1).gameObject;
        buttonGDObj = transform.GetChild(2).gameObject;
        btnGD = buttonGDObj.GetComponent<Button>();
        answer.SetActive(false);
        buttonGDObj.SetActive(false);
    }
    void ActionButtonGD()
    {
        buttonGDObj.SetActive(false);
        answer.SetActive(true);
        CALTEVEX_KhoiDongController.Instance.PlayAnim(false);
    }
    IEnumerator typeWriting()
    {
        buttonGDObj.SetActive(false);
        yield return new WaitUntil(() => typeWrite.isWritingComplete);
        typeWrite.enabled = false;
        buttonGDObj.SetActive(true);
    }
}
