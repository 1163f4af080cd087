/*
 * Switches which colliders receive hits: the mesh colliders of every object tagged Plane, or the
 * rubikCollider box. Reset and the Load context menu fill both arrays by tag search. Start wires
 * tgTick so that ticking it enables the planes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_CreatePoint : MonoBehaviour
{
    public GameObject[] arrPlane;
    public MeshCollider[] meshPlane;
    [SerializeField] private BoxCollider rubikCollider;
    [SerializeField] private Toggle tgTick;

    private void Start()
    {
        if (tgTick != null)
        {
            tgTick.onValueChanged.AddListener((bool isOn) =>
            {
                // Reads tgTick.isOn rather than the lambda argument; both carry the same value.
                SetEnableCollider(tgTick.isOn);
            });

        }
        // The planes start off whatever the toggle's initial state is.
        SetEnableCollider(false);
    }
    private void Reset()
    {
        LoadArrayPlane();
    }

    private void Update()
    {
        
    }

    [ContextMenu("Load")]
    private void LoadArrayPlane()
    {
        // Tag search returns only active objects, so inactive planes are left out.
        arrPlane = GameObject.FindGameObjectsWithTag("Plane");
        meshPlane = new MeshCollider[arrPlane.Length];
        for(int i = 0; i < arrPlane.Length; i++)
        {
            meshPlane[i] = arrPlane[i].GetComponent<MeshCollider>();
        }
    }
    private void SetEnableCollider(bool isActive)
    {
        foreach (MeshCollider collider in meshPlane)
        {
            collider.enabled = isActive;
        }
        // Exactly one side is enabled: the planes or the box, never both.
        rubikCollider.enabled = !isActive;
    }    
}
