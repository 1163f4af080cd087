using UnityEngine;

/// <summary>
/// The wooden model whose children are the clickable parts; each part's first child is its flower,
/// hidden until the part is clicked.
/// </summary>
public class CALTEVEX_WoodController : MonoBehaviour
{
    public void SetActiveFlower(GameObject part)
    {
        part.transform.GetChild(0).gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // CALTEVEX_HitCollider turns each part's collider back on at the same moment, so every part
        // can be clicked anew.
        foreach (Transform part in transform)
        {
            part.GetChild(0).gameObject.SetActive(false);
        }
    }
}
