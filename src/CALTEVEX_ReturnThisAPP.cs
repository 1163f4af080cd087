/*
 * Shows a quit confirmation box. The quit button opens it, No closes it, and Yes loads the scene
 * at build index 1. Start hides the box and wires the three buttons.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CALTEVEX_ReturnThisAPP : MonoBehaviour
{
    public GameObject MessageBoxQuit;

    [SerializeField] private Button btnYes;
    [SerializeField] private Button btnNo;
    [SerializeField] private Button btnQuit;

    void Start()
    {
        MessageBoxQuit.SetActive(false);
        
        btnQuit.onClick.AddListener(ExitApp);
        btnYes.onClick.AddListener(Yes);
        btnNo.onClick.AddListener(No);
    }

    public void ExitApp()
    {
        MessageBoxQuit.SetActive(true);
    }

    public void Yes()
    {
        SceneManager.LoadScene(1);
    }

    public void No()
    {
        MessageBoxQuit.SetActive(false);
    }
}
