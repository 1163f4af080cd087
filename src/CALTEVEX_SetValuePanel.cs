/*
 * Shows a congratulation between lesson parts. SetTitleCongratulation fills the title with the
 * finished and next part names and plays particles; after timeToPlay seconds, ShowNotification
 * hides the title and shows a button labelled with the next part. Clicking that button hides the
 * panel, stops the particles, re-enables the next and previous buttons and asks CALTEVEX_LuaChon
 * to load the next scene.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_SetValuePanel : MonoBehaviour
{
    public static CALTEVEX_SetValuePanel Instance { get; private set; }

    [SerializeField] private Button btnNext;
    [SerializeField] private Button btnPre;

    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private Button changeContentButton;

    private const string titleFormat = "Chúc mừng các bạn đã hoàn thành phần {0}\nHãy tiếp tục với phần {1} nhé!"; // Định dạng tin nhắn
    [SerializeField] private int timeToPlay;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A duplicate panel destroys its own GameObject, so Instance keeps the first.
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        if (title == null)
        {
            title = GetComponentInChildren<TextMeshProUGUI>();
        }
        if (changeContentButton == null)
        {
            changeContentButton = GetComponentInChildren<Button>();
        }
        changeContentButton?.onClick.AddListener(OnChangeContentButtonClick);

        CALTEVEX_ControlParticleSystems.Instance.PlayStopParticle(false);
        // The change button starts hidden and appears only when the notification delay ends.
        if (changeContentButton.gameObject.activeSelf)
        {
            changeContentButton.gameObject.SetActive(false);
        }
    }

    private void OnChangeContentButtonClick()
    {
        gameObject.SetActive(false);
        CALTEVEX_ControlParticleSystems.Instance.PlayStopParticle(false);
        btnNext.interactable = true;
        btnPre.interactable = true;
        CALTEVEX_LuaChon.Instance.LoadNextScene();
    }

    public void SetTitleCongratulation(string currentString, string nextString)
    {
        // With no title or button the text step is skipped, yet the particles still start.
        if (title != null && changeContentButton != null)
        {
            UpdateTitleText(currentString, nextString);
        }
        CALTEVEX_ControlParticleSystems.Instance.PlayStopParticle(true);
    }

    private void UpdateTitleText(string currentString, string nextString)
    {
        StartCoroutine(ShowNotification(currentString, nextString));
    }

    private IEnumerator ShowNotification(string currentString, string nextString)
    {
        changeContentButton.gameObject.SetActive(false);
        title.gameObject.SetActive(true);
        // {0} takes the finished part and {1} the next; for example "Khám phá" and "Hoạt động"
        // fill the two slots in that order.
        title.text = string.Format(titleFormat, currentString, nextString);

        // Waits whole seconds only, since timeToPlay is an int.
        yield return new WaitForSeconds(timeToPlay);

        changeContentButton.gameObject.SetActive(true);
        title.gameObject.SetActive(false);
        
        TextMeshProUGUI titleChangeButton = changeContentButton.GetComponentInChildren<TextMeshProUGUI>();

        if(titleChangeButton != null)
        {
            titleChangeButton.text = nextString;
        }
    }
}
