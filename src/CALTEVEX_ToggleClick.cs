/*
 * Lets the user explore a chosen mesh through its dinh, canh and mat parts. LoadObject shows one
 * entry of objsMesh and collects the children of its three part groups, and the three toggles
 * choose which group's box colliders take clicks. Clicking a canh piece swaps its material, and
 * clicking a dinh piece makes it visible. Choosing the third toggle shows the mat pieces and the
 * rotate toggle. The return button restores rotation, hides all meshes, moves the toggle group
 * back and clears the collected parts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_ToggleClick : MonoBehaviour
{
    [SerializeField]
    private ToggleGroup tgGroup;
    [SerializeField]
    private Toggle[] arrToggle = new Toggle[3];
    [SerializeField]
    public Toggle tgRotate;
    [SerializeField]
    private Button returnBtn;

    public GameObject[] objsMesh;
    [SerializeField]
    private GameObject dinh, canh, mat;
    public GameObject[] arrDinh;
    public GameObject[] arrCanh;
    public GameObject[] arrMat;
    public List<GameObject> lstClick;
    public Material currentMaterial, material;
    public GameObject objSelect;
    public bool isReturn;
    /// <summary>
    /// Index -1 hides every mesh and the return button. A valid index shows and moves in that mesh,
    /// while every other mesh is reset to its start position.
    /// </summary>
    [ContextMenu("Load Dinh-Canh-Mat")]
    void LoadObject(int index)
    {
        returnBtn.gameObject.SetActive(index >= 0);
        for (int i = 0; i < objsMesh.Length; i++)
        {
            objsMesh[i].SetActive(i == index);
            if (i == index)
            {
                objsMesh[i].GetComponent<CALTEVEX_ObjectMovement>().Move();
                continue;
            }
            objsMesh[i].GetComponent<CALTEVEX_ObjectMovement>().StartPos();
        }
        // The groups are looked up only when one is null, which the return button arranges by
        // clearing them after its LoadObject(-1). Children 0, 1 and 2 of the shown mesh must be
        // the dinh, canh and mat groups.
        if (dinh == null || canh == null || mat == null)
        {
            dinh = objsMesh[index].transform.GetChild(0).gameObject;
            canh = objsMesh[index].transform.GetChild(1).gameObject;
            mat = objsMesh[index].transform.GetChild(2).gameObject;
        }
        // The arrays are rebuilt from the groups' current children on every load.
        arrDinh = new GameObject[dinh.transform.childCount];
        arrCanh = new GameObject[canh.transform.childCount];
        arrMat = new GameObject[mat.transform.childCount];
        for (int i = 0; i < arrDinh.Length; i++)
        {
            arrDinh[i] = dinh.transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < arrCanh.Length; i++)
        {
            arrCanh[i] = canh.transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < arrMat.Length; i++)
        {
            arrMat[i] = mat.transform.GetChild(i).gameObject;
        }
    }

    void Start()
    {
        InitScript();
        ActionToggle(0);
        ActionButton();
    }
    void InitScript()
    {
        // Without an assigned group, the three toggles are children 1 to 3 of this object's
        // ToggleGroup; child 0 is skipped.
        if (tgGroup == null)
        {
            tgGroup = GetComponent<ToggleGroup>();
            arrToggle = new Toggle[3];
            for (int i = 0; i < arrToggle.Length; i++)
            {
                arrToggle[i] = tgGroup.transform.GetChild(i + 1).GetComponent<Toggle>();
            }
        }
        tgRotate.isOn = false;
        tgRotate.gameObject.SetActive(false);

        lstClick.Clear();
        if (arrToggle.Length != 0)
        {
            // Toggle 0 is turned on before the listeners below are added, so this change does not
            // run them.
            arrToggle[0].isOn = true;
        }
        // Resets any canh pieces already in the array to currentMaterial.
        for (int i = 0; i < arrCanh.Length; i++)
        {
            arrCanh[i].GetComponent<MeshRenderer>().material = currentMaterial;
        }

        // Each listener ignores isOn, so it also runs when its toggle turns off.
        arrToggle[0].onValueChanged.AddListener((bool isOn) =>
        {
            ActionToggle(0);
            DisableSetupMesh(false);
        });
        arrToggle[1].onValueChanged.AddListener((bool isOn) =>
        {
            ActionToggle(1);
            DisableSetupMesh(false);
        });
        arrToggle[2].onValueChanged.AddListener((bool isOn) =>
        {
            ActionToggle(2);
            DisableSetupMesh(true);
        });

    }
    /// <summary>
    /// Hides every dinh piece, resets every canh piece to currentMaterial, and shows or hides the
    /// mat pieces and the rotate toggle together. This undoes the marks made by clicks in Update.
    /// </summary>
    public void DisableSetupMesh(bool isMeshShow)
    {
        for (int i = 0; i < arrDinh.Length; i++)
        {
            arrDinh[i].GetComponent<MeshRenderer>().enabled = false;
        }
        for (int i = 0; i < arrCanh.Length; i++)
        {
            arrCanh[i].GetComponent<MeshRenderer>().material = currentMaterial;
        }
        for (int i = 0; i < arrMat.Length; i++)
        {
            arrMat[i].GetComponent<MeshRenderer>().enabled = isMeshShow;
        }
        tgRotate.gameObject.SetActive(isMeshShow);
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                // The raycast returns the first collider hit; a piece reacts only if it is in
                // arrCanh or arrDinh.
                GameObject go = hit.transform.gameObject;
                if (arrCanh.Contains(go))
                {
                    go.GetComponent<MeshRenderer>().material = material;
                }
                if (arrDinh.Contains(go))
                {
                    go.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }
    }
    void ActionButton()
    {
        if (returnBtn != null)
        {
            returnBtn.onClick.AddListener(() =>
            {
                // Only the first two meshes have a restore rotation, chosen by comparing them with
                // objSelect.
                if (objSelect == objsMesh[0])
                {
                    objsMesh[0].transform.localRotation = Quaternion.Euler(new Vector3(-110, 0, -15));
                }
                else if (objSelect == objsMesh[1])
                {
                    objsMesh[1].transform.localRotation = Quaternion.Euler(new Vector3(-100, 20, 0));
                }
                isReturn = true;
                // LoadObject(-1) runs before the groups are cleared, so it rebuilds the arrays
                // from the old groups, and DisableSetupMesh then resets those pieces.
                LoadObject(-1);
                SetMoveToggleGroup(false);
                DisableSetupMesh(true);
                // This fires toggle 0's listener only if the toggle was off, and it still acts on
                // the filled arrays, which are emptied just below.
                arrToggle[0].isOn = true;

                dinh = null; canh = null; mat = null;
                arrDinh = new GameObject[0];
                arrCanh = new GameObject[0];
                arrMat = new GameObject[0];
                lstClick.Clear();
                tgRotate.isOn = false;

            });
        }
    }
    public void ActiveClone(GameObject obj1, GameObject obj2, bool isOn)
    {
        obj1.SetActive(isOn);
        obj2.SetActive(!isOn);
    }
    /// <summary>
    /// i is 1-based here: SetIndexActive(1) loads mesh 0, and SetIndexActive(0) gives index -1,
    /// which hides all meshes.
    /// </summary>
    public void SetIndexActive(int i)
    {
        LoadObject(i - 1);
    }
    public void ActiveBoxColliderObject(GameObject[] arr, bool isEnabled)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            // Every element needs a BoxCollider.
            arr[i].GetComponent<BoxCollider>().enabled = isEnabled;
        }
    }
    /// <summary>
    /// Index 0 enables the dinh colliders, 1 the canh colliders and 2 the mat colliders; any other
    /// index disables all three.
    /// </summary>
    void ActionToggle(int index)
    {
        ActiveBoxColliderObject(arrDinh, index == 0);
        ActiveBoxColliderObject(arrCanh, index == 1);
        ActiveBoxColliderObject(arrMat, index == 2);
    }
    public void SetTgUIIndex(bool dinh, bool canh, bool mat)
    {
        arrToggle[0].interactable = dinh;
        arrToggle[1].interactable = canh;
        arrToggle[2].interactable = mat;
    }
    public void SetMoveToggleGroup(bool isMove)
    {
        if (isMove)
        {
            tgGroup.GetComponent<CALTEVEX_ObjectMovement>().Move();
            return;
        }
        tgGroup.GetComponent<CALTEVEX_ObjectMovement>().StartPos();
    }
    /// <summary>
    /// Hides the dinh pieces, resets the canh materials, and hides the mat pieces and the rotate
    /// toggle.
    /// </summary>
    public void StartObjMesh()
    {
        DisableSetupMesh(false);
    }

}
