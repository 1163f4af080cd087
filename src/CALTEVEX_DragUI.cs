/*
 * Begin drag clears the placement and lets raycasts pass through the box. Drag moves the box by
 * the pointer delta, and end drag clears isDrag so the next trigger overlap with a tagged box can
 * place and color it. The reload button only resets the box and text colors.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Draggable answer box. It snaps onto an CALTEVEX_Tag box and turns color 0 if its tag matches,
/// otherwise color 2, playing the matching sound.
/// </summary>
public class CALTEVEX_DragUI : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
    public Canvas canvas;
    private RectTransform rectTransform;
    private CanvasGroup canvasGroup;
    private Image image;
    public string tagDrag;
    public Button reload;
    private Vector2 startPos;

    /// <summary>
    /// Index 1 is the neutral color used at start and on each new drag; index 0 marks a match and
    /// index 2 a mismatch.
    /// </summary>
    [SerializeField] private Color[] colorBox;
    [SerializeField] private bool isDrag = false;
    /// <summary>
    /// Reset on each drag start so a box that is dropped again is judged again.
    /// </summary>
    private bool isPlaced;

    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        image = GetComponent<Image>();
        SetColorImage(1);
        startPos = GetComponent<RectTransform>().anchoredPosition;
        if (reload != null)
        {
            reload.onClick.AddListener(ReloadPosition);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        // Dividing by the canvas scale factor turns screen pixels into canvas units; with scale 2,
        // a 10-pixel pointer move shifts the box 5 units.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
        isDrag = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Lets the pointer ray reach the drop target under the box, so that target's OnDrop can
        // fire.
        canvasGroup.blocksRaycasts = false;
        SetColorImage(1);
        isPlaced = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        canvasGroup.blocksRaycasts = true;
        isDrag = false;
    }

    /// <summary>
    /// This runs on every physics step while the boxes overlap; it acts once a drag has ended, and
    /// only once until the next drag.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        CALTEVEX_Tag boxTag = other.GetComponent<CALTEVEX_Tag>();
        if (boxTag == null || isDrag || isPlaced)
        {
            return;
        }
        isPlaced = true;
        if (tagDrag == boxTag.GetStringTag())
        {
            SetColorImage(0);
            CALTEVEX_LuaChon.Instance.PlayAudioName("traLoiDung");
        }
        else
        {
            SetColorImage(2);
            CALTEVEX_LuaChon.Instance.PlayAudioName("traLoiSai");
        }
        GetComponentInChildren<TextMeshProUGUI>().color = colorBox[1];
        // Copies the target's anchored position, the same snap CALTEVEX_Tag.OnDrop performs.
        rectTransform.anchoredPosition = other.GetComponent<RectTransform>().anchoredPosition;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other != null)
        {
            GetComponentInChildren<TextMeshProUGUI>().color = Color.red;
        }
    }

    public void SetColorImage(int indexColor)
    {
        // Indexes outside colorBox are ignored, so with three colors SetColorImage(3) leaves the
        // image unchanged.
        if(indexColor >= 0 && indexColor < colorBox.Length)
        {
            image.color = colorBox[indexColor];
        }
    }

    private void ReloadPosition()
    {
        image.color = colorBox[1];
        GetComponentInChildren<TextMeshProUGUI>().color = Color.red;
    }
}
