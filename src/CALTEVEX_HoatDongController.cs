/*
 * Keeps a static reference to the first instance and shows at most one activity at a time. Start
 * collects the direct children and hides them all with index -1.
 */
using UnityEngine;

public class CALTEVEX_HoatDongController : MonoBehaviour
{
    public static CALTEVEX_HoatDongController Instance;

    [SerializeField] private GameObject [] objectChildHD;
    [SerializeField] private GameObject[] objectCanvas;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A later instance is only logged; it stays alive and Instance keeps the first.
            Debug.LogError("Script da ton tai Da ton tai " + gameObject.name);
        }
    }
    void Start()
    {
        LoadObject3D();
        SetActiveObject(-1);
    }

    [ContextMenu("Load Object 3D")]
    private void LoadObject3D()
    {
        int numberObject = transform.childCount;
        objectChildHD = new GameObject[numberObject];
        for (int i = 0; i < numberObject; i++)
        {
            objectChildHD[i] = transform.GetChild(i).gameObject;
        }
    }

    public void SetActiveObject(int index)
    {
        for (int i = 0; i < objectChildHD.Length; i++)
        {
            objectChildHD[i].SetActive(i == index);
            // objectCanvas is indexed in step with the children, so it needs at least as many
            // entries.
            objectCanvas[i].SetActive(i == index);
        }
    }
}
