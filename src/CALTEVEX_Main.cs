/*
 * Shows a quit confirmation. Start hides MessageBoxQuit and wires the buttons: btnQuit opens the
 * box, btnYes quits the application and btnNo hides the box again.
 */
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_Main : MonoBehaviour
{
    public GameObject MessageBoxQuit;
    [SerializeField] private Button btnYes;
    [SerializeField] private Button btnNo;
    [SerializeField] private Button btnQuit;

    private void Start()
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
        Application.Quit();
    }
    public void No()
    {
        MessageBoxQuit.SetActive(false);
    }
}
