/*
 * Runs the lesson navigation bar: the first child is the previous button, the last child is the
 * next button, and the children between are lesson tags. Start reads the current scene id from
 * CALTEVEX_LuaChon, highlights the matching tag and wires the buttons. A tag loads its scene,
 * previous loads the prior scene, and next either ends the final slide or asks for a
 * congratulation between the current and next part names.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class CALTEVEX_ShowCurrent : MonoBehaviour
{
    public Button[] buttonsLesson; 
    public Image[] lstObjectChild; 
    public Color[] colors = new Color[2];
    public string[] nodeNames;


    public Button btnNext;
    public Button btnPrevious;
    public int count = 0;

    public GameObject obj;
    public GameObject objCanvas;
    void Start()
    {
        LoadBtnChangeCount();
        InitObject();
        ActionButton();
    }


    private void ActionButton()
    {
        btnNext.onClick.AddListener(() =>
        {
            // Scene ids 2 to 5 map to the four parts, so a count above 4 means the last part is
            // finished and the slide ends instead.
            if(count > 4)
            {
                obj.GetComponent<CALTEVEX_VanDungController>().EndSlide();
                obj.SetActive(false);
                objCanvas.SetActive(false);
            }
            else
            {
                // The current part is nodeNames[count - 2] and the next is nodeNames[count - 1];
                // at count 3 this passes "Hoạt động" and "Luyện tập". Both buttons stay disabled
                // until CALTEVEX_SetValuePanel re-enables them.
                CALTEVEX_LuaChon.Instance.SetObjectCongratulation(nodeNames[count - 2], nodeNames[count - 1]);
                obj.SetActive(false);
                objCanvas.SetActive(false);
                btnNext.interactable = false;
                btnPrevious.interactable = false;
            }
        });

        btnPrevious.onClick.AddListener(() =>
        {
             CALTEVEX_LuaChon.Instance.LoadPreviousScene();
        });

        for (int i = 0; i < buttonsLesson.Length; i++)
        {
            int index = i;
            buttonsLesson[i].onClick.AddListener(() =>
            {
                // Tag i loads scene i + 2, so the first tag opens scene 2.
                SceneManager.LoadScene(index + 2);
            });
        }
    }

    [ContextMenu("Init")]
    private void InitObject()
    {
        // Scene id 0 leaves obj and objCanvas as they are.
        if (CALTEVEX_LuaChon.Instance.idScene != 0)
        {
            obj.SetActive(true);
            objCanvas.SetActive(true);
        }

        if (lstObjectChild.Length == 0)
        {
            // The first and last children (back and next) are left out of the automatic fill.
            int size = transform.childCount - 2;
            lstObjectChild = new Image[size];

            for (int i = 0; i < size; i++)
            {
                lstObjectChild[i] = transform.GetChild(i + 1).GetComponent<Image>();
            }

        }
        if (buttonsLesson.Length == 0)
        {
            int size = transform.childCount - 2;

            buttonsLesson = new Button[size];
            for (int i = 0; i < size; i++)
            {
                buttonsLesson[i] = transform.GetChild(i + 1).GetComponent<Button>();
            }

        }

        nodeNames = new string[]
        {
            "Khám phá",
            "Hoạt động",
            "Luyện tập",
            "Vận dụng",
        };

        if (CALTEVEX_LuaChon.Instance.idScene == 1)
        {
            GetComponent<CALTEVEX_ObjectMovement>().ReturnStartPos();
        }
        count = CALTEVEX_LuaChon.Instance.idScene;
        // Scene 2 highlights tag 0; an index outside the list highlights none.
        SetColorTag(count - 2);
        // Going back is allowed only past the first part's scene.
        btnPrevious.interactable = count > 2;
    }

    public void SetColorTag(int index)
    {
        for (int i = 0; i < lstObjectChild.Length; i++)
        {
            lstObjectChild[i].color = (i == index) ? colors[0] : colors[1];
        }
        DebugUtility.Log("Dang tai object" + index);
    }


    private void LoadBtnChangeCount()
    {
        if(btnNext == null)
        {
            btnNext = transform.GetChild(transform.childCount - 1).GetComponent<Button>();
        }
        if(btnPrevious == null)
        {
            btnPrevious = transform.GetChild(0).GetComponent<Button>();
        }
    }
}
