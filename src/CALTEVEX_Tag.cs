/*
 * Drop target holding a tag string; when a dragged object is dropped on it, OnDrop moves that
 * object's anchored position onto this box.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Drop target whose boxTag is compared with CALTEVEX_DragUI.tagDrag.
/// </summary>
public class CALTEVEX_Tag : MonoBehaviour, IDropHandler
{
    [SerializeField] private string boxTag;

    public string GetStringTag()
    {
        return boxTag;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if(eventData.pointerDrag != null)
        {
            eventData.pointerDrag.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
        }
    }
}
