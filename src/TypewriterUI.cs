/*
 * Reveals the text already on a Text or TMP_Text component, one character every timeBtwChars
 * seconds, with leadingChar trailing the typed part. StartCoroutineText copies the current text
 * into writer, clears the component and starts the matching coroutine. CompleteWriting stops that
 * coroutine, shows the full text and sets isWritingComplete, which other scripts poll. It runs at
 * the loop's end or when the right arrow key is pressed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SocialPlatforms;

public class TypewriterUI : MonoBehaviour
{
    [SerializeField] private float timeBtwChars = 0.05f;
    [SerializeField] private string leadingChar = "";
    [SerializeField] private float delayBeforeStart = 0f;
    [SerializeField] private bool leadingCharBeforeDelay = false;

    private Text _text;
    private TMP_Text _tmpProText;

    private string writer;

    public bool isWritingComplete { get; private set; }

    Coroutine typewriterCoroutine; // Biến để theo dõi coroutine hiện tại

    /// <summary>
    /// Values set here are overwritten when StartCoroutineText reads writer from the component.
    /// </summary>
    public string TEXT_WRITER
    {
        set { writer = value; }
    }

    private void Start()
    {
        // This overrides the serialized value, so the inspector setting for timeBtwChars has no
        // effect.
        timeBtwChars = 0.055f;
        StartCoroutineText();
    }

    public void StartCoroutineText()
    {
        _text = GetComponent<Text>();
        _tmpProText = GetComponent<TMP_Text>();

        isWritingComplete = false;

        if (_text != null)
        {
            writer = _text.text;
            _text.text = "";

            typewriterCoroutine = StartCoroutine(nameof(TypeWriterText));
        }
        if (_tmpProText != null)
        {
            writer = _tmpProText.text;
            _tmpProText.text = "";

            typewriterCoroutine = StartCoroutine(nameof(TypeWriterTMP));
        }
    }

    IEnumerator TypeWriterText()
    {
        isWritingComplete = false; // Đặt lại về false khi bắt đầu

        _text.text = leadingCharBeforeDelay ? leadingChar : "";

        yield return new WaitForSeconds(delayBeforeStart);

        foreach (char c in writer)
        {
            if (_text.text.Length > 0)
            {
                // This strips the trailing leadingChar before adding the next character. With "_",
                // text "a_" becomes "a", then "ab_".
                _text.text = _text.text.Substring(0, _text.text.Length - leadingChar.Length);
            }

            _text.text += c.ToString();
            _text.text += leadingChar;

            yield return new WaitForSeconds(timeBtwChars);
        }
        CompleteWriting();
    }

    IEnumerator TypeWriterTMP()
    {
        isWritingComplete = false; // Đặt lại về false khi bắt đầu

        _tmpProText.text = leadingCharBeforeDelay ? leadingChar : "";

        yield return new WaitForSeconds(delayBeforeStart);

        foreach (char c in writer)
        {
            if (_tmpProText.text.Length > 0)
            {
                _tmpProText.text = _tmpProText.text.Substring(0, _tmpProText.text.Length - leadingChar.Length);
            }

            _tmpProText.text += c.ToString();
            _tmpProText.text += leadingChar;

            yield return new WaitForSeconds(timeBtwChars);
        }
        CompleteWriting();
    }

    public void CompleteWriting()
    {
        // Stopping first means no further characters are typed after the full text is set.
        if (typewriterCoroutine != null)
        {
            StopCoroutine(typewriterCoroutine);
        }

        if (_text != null)
        {
            _text.text = writer;
        }
        else if (_tmpProText != null)
        {
            _tmpProText.text = writer;
        }

        isWritingComplete = true;
        DebugUtility.Log(isWritingComplete + ", " + gameObject.name);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            CompleteWriting();
        }
    }
}
