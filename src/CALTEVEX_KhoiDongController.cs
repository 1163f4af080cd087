/*
 * Runs an intro sequence as a scene-wide singleton. On every enable it resets the pika and chat
 * objects, slides the pika in, then slides the chat box in once the pika reports isMoveTo, then
 * shows question 0 from the button group and starts the question animation. Start wires the
 * scene-change button to CALTEVEX_LuaChon and caches the Animator that PlayAnim drives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_KhoiDongController : MonoBehaviour
{
    public static CALTEVEX_KhoiDongController Instance {get; set;}
    public GameObject chatObj, pikaObj, buttonGroup;
    public Button changeScene;
    private Animator pikaAnim;
    private void Awake()
    {
        // A second copy logs an error and destroys its own GameObject, so Instance keeps pointing
        // at the first one.
        if(Instance == null)
        {
            Instance = this;
            return;
        }
        Debug.LogError("Da co o" + gameObject.name);
        Destroy(gameObject);
    }
    private void Start()
    {
        if (!chatObj.activeSelf)
        {
            chatObj.SetActive(true);
        }
        if (changeScene != null)
        {
            changeScene.onClick.AddListener(() =>
            {
                CALTEVEX_LuaChon.Instance.LoadNextScene();
            }
            );
        }

        // pikaAnim is only set here, so PlayAnim needs Start to have run; StartKD reaches PlayAnim
        // only after its two WaitUntil yields.
        pikaAnim = pikaObj.GetComponent<Animator>(); 
    }
    private void OnEnable()
    {
        StartCoroutine(StartKD());
    }
    public IEnumerator StartKD()
    {
        var pikaMove = pikaObj.GetComponent<CALTEVEX_ObjectMovement>();
        var boxMove = chatObj.GetComponent<CALTEVEX_ObjectMovement>();

        pikaMove.StartPos();
        boxMove.StartPos();

        pikaMove.Move();
        yield return new WaitUntil(() => pikaMove.isMoveTo);
        boxMove.Move();
        yield return new WaitUntil(() => boxMove.isMoveTo);

        buttonGroup.GetComponent<CALTEVEX_QuestionController>().ShowQuestion(0);
        PlayAnim(true);
    }
    public void PlayAnim(bool animBool)
    {
        pikaAnim.Play(animBool ? "PikaQues" : "pikaCongratulation");
    }    
}
