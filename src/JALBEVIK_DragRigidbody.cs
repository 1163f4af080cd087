/*
 * Rotates this object with the right mouse button. A press outside UI whose ray hits a collider
 * named nameObj that is also obj starts rotating. Each frame then turns the object by the mouse
 * movement since the last frame, and release stops it.
 */
using UnityEngine;

public class JALBEVIK_DragRigidbody : MonoBehaviour
{
    public string nameObj;
    public GameObject obj;
    private float m_previousX;
    private float m_previousY;
    private Camera m_camera;
    public bool m_rotating = false;

    [SerializeField] private float rotationRate = 3f;

    // Start is called before the first frame update
    void Start()
    {
        m_camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) && hit.transform.name == nameObj)
            {
                Debug.Log(hit.transform.name);

                if (obj == hit.collider.gameObject)
                {
                    m_rotating = true;
                    m_previousX = Input.mousePosition.x;
                    m_previousY = Input.mousePosition.y;
                }
            }
        }
        if (m_rotating)
        {
            // Vertical movement turns the object about world X and horizontal movement about world
            // Y, reversed; with rate 3, a 10-pixel move right rotates -30 degrees about Y.
            float yRotation = (Input.mousePosition.y - m_previousY)* rotationRate;
            float xRotation = (Input.mousePosition.x - m_previousX)* rotationRate;
            transform.Rotate(yRotation, -xRotation, 0, Space.World);
            m_previousX = Input.mousePosition.x;
            m_previousY = Input.mousePosition.y;
        }

        if (Input.GetMouseButtonUp(1))
        {
            m_rotating = false;
        }
    }
}
