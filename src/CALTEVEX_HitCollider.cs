using UnityEngine;

/// <summary>
/// Clickable flower part. A hit tells the parent's CALTEVEX_WoodController and then disables this
/// collider so it only counts once.
/// </summary>
public class CALTEVEX_HitCollider : MonoBehaviour
{
    public CALTEVEX_CanvasFlowerHD canvasFlowerHD;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GetObjectTop();
        }
    }

    public void GetObjectTop()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            if (gameObject == hit.collider.gameObject)
            {
                // The parent must have an CALTEVEX_WoodController.
                transform.parent.GetComponent<CALTEVEX_WoodController>().SetActiveFlower(gameObject);
                gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    private void OnEnable()
    {
        // Turns the collider back on each time the object is enabled, so the part can be clicked
        // again.
        gameObject.GetComponent<BoxCollider>().enabled = true;
    }
}
