/*
 * Drives an intro screen. Start wires the start button to load scene 1, finds missing objects by
 * name, hides the main canvas and the start button, and calls StartPos on every mover. Right arrow
 * or right click runs ChangeScreen, which moves the background and content, then each child panel
 * one after another, and finally reveals the start button. Left arrow is accepted only once the
 * content mover reports isMoveTo, and runs ReturnScreen to put everything back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CALTEVEX_BeginScript : MonoBehaviour
{
    public GameObject startObj;
    public GameObject content;

    [SerializeField] private CALTEVEX_ObjectMovement startMove;
    [SerializeField] private CALTEVEX_ObjectMovement contentMove;
    /// <summary>
    /// Four slots by default; Start, ChangeScreen and ReturnScreen index every slot, so each must
    /// be assigned in the inspector.
    /// </summary>
    [SerializeField] private CALTEVEX_ObjectMovement [] child = new CALTEVEX_ObjectMovement[4];

    public GameObject buttonStartObj;
    public Button buttonStart;
    public Button buttonNext;
    public GameObject canvasMain;

    private void Start()
    {
        // Runs before the name lookups, so the button listener is registered even if a later
        // lookup fails.
        ChangeScene();
        if(startObj == null)
        {
            startObj = GameObject.Find("BackgroundTemplate");
        }

        if(content == null)
        {
            content = GameObject.Find("BackgroundNoiDung");
        }

        startMove = startObj.GetComponent<CALTEVEX_ObjectMovement>();
        contentMove = content.GetComponent<CALTEVEX_ObjectMovement>();
        // Always replaces any inspector value with the object found by name.
        canvasMain = GameObject.Find("CanvasMain");

        canvasMain.SetActive(false);
        buttonStartObj.SetActive(false);
      
        startMove.StartPos();
        contentMove.StartPos();
        for (int i = 0; i < child.Length; i++)
        {
            child[i].StartPos();
        }
        buttonNext.interactable = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if(contentMove.isMoveTo)
            {
                Previous();
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetMouseButtonDown(1))
        {
            Next();
        }
    }

    void ChangeScene()
    {
        if(buttonStart != null)
        {
            buttonStart.onClick.AddListener(() =>
            {
                SceneManager.LoadScene(1);
            });
        }
        else
        {
            DebugUtility.LogError("Khong co button Start tai" + gameObject.name);
        }
    }

    void Next()
    {
        StartCoroutine(ChangeScreen());
    }

    private void Previous()
    {
        StartCoroutine(ReturnScreen());
        // Hides the canvas at once, without waiting for the coroutine to finish.
        canvasMain.SetActive(false);
    }


    IEnumerator ChangeScreen()
    {
        startMove.Move();
        contentMove.Move();
        // The canvas appears only after the content reports arrival.
        yield return new WaitUntil(() => contentMove.isMoveTo);
        canvasMain.SetActive(true);
        for (int i = 0; i < child.Length; i++)
        {
            child[i].Move();
            // Children move strictly one at a time: child i+1 starts only after child i reports
            // isMoveTo.
            yield return new WaitUntil(() => child[i].isMoveTo);
        }
        
        yield return new WaitUntil(() => child[^1].isMoveTo);
        buttonStartObj.SetActive(true);
    }

    IEnumerator ReturnScreen()
    {
        startMove.StartPos();
        contentMove.StartPos();

        yield return new WaitUntil(() => contentMove.isMoveTo);

        for (int i = 0; i < child.Length; i++)
        {
            child[i].StartPos();
        }
        buttonStartObj.SetActive(false);
    }
}
