/*
 * Starts the panel hidden and flips it on each button click: odd click counts show it, even counts
 * hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_AnHien : MonoBehaviour
{
    public int count;
    public GameObject panelHuongDan;
    public Button btnTutorial;

    void Start()
    {
        panelHuongDan.SetActive(false);
        btnTutorial.onClick.AddListener(AnHien);
    }

    public void AnHien()
    {
        count++;
        panelHuongDan.SetActive(count % 2 != 0);
    }
}
