/*
 * Counts down from totalTime after the clock button is pressed. The click shows "Bắt đầu" for one
 * second and starts the timer, but time only decreases once that notification ends and sets
 * isShow. At zero the timer stops, shows "Hết giờ" for three seconds and plays the ring sound. The
 * next-question and previous buttons reset the timer and stay locked until
 * InteractableButton(true) is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CountDownTimer : MonoBehaviour
{
    public float totalTime = 60f;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI textNotification;

    private float currentTime;
    private bool isRunning = false;
    [SerializeField] private bool isShow = false;

    public Button clock;
    [SerializeField] private Button btnNextQuestion;
    [SerializeField] private Button btnPre;

    void Start()
    {
        ResetTimer();
        InitObject();
        ActionButtonClock();
        ActionButtonNextQuestion();
    }

    void Update()
    {
        if (isRunning)
        {
            if (currentTime > 0)
            {
                // While the start notification is on screen isShow is false, so the clock holds at
                // its full value.
                if (isShow)
                {
                    currentTime -= Time.deltaTime;
                    UpdateTimerDisplay();
                }
            }
            else
            {
                // Clamps the last frame's overshoot so the display reads 00:00.
                currentTime = 0;
                isRunning = false;
                isShow = false;
                UpdateTimerDisplay();
                if (!isShow)
                {
                    StartCoroutine(SetTextNotification("Hết giờ", 3));
                    CALTEVEX_LuaChon.Instance.PlayAudioName("ring");
                }
            }
        }
    }

    private void ActionButtonClock()
    {
        if(clock == null)
        {
            return;
        }

        clock.onClick.AddListener(() =>
        {
            StartCoroutine(SetTextNotification("Bắt đầu", 1));
            StartTimer();
            CALTEVEX_LuaChon.Instance.PlayAudioName("10s");
        });
        // Locks the next and previous buttons as soon as the clock is wired.
        InteractableButton(false);
    }

    private void ActionButtonNextQuestion()
    {
        if(btnNextQuestion == null || btnPre == null)
        {
            return;
        }
        btnNextQuestion.onClick.AddListener(() =>
        {
            ResetTimer();
            InteractableButton(false);
        });
        btnPre.onClick.AddListener(() =>
        {
            ResetTimer();
            InteractableButton(false);
        });
    }

    private void InitObject() 
    {
        isShow = false;
        // Always replaces the inspector clock with this object's own Button; Start runs this
        // before ActionButtonClock, so the listener goes on that Button.
        clock = GetComponent<Button>();
        ResetTimer();
    }


    private void UpdateTimerDisplay()
    {
        // For 75.4 seconds, minutes = 1 and seconds = floor(15.4) = 15, shown as "01:15".
        int minutes = Mathf.FloorToInt(currentTime / 60);
        int seconds = Mathf.FloorToInt(currentTime % 60);
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void StartTimer()
    {
        isRunning = true;
    }

    public void PauseTimer()
    {
        isRunning = false;
    }

    public void ResetTimer()
    {
        currentTime = totalTime;
        isRunning = false;
        isShow = false;
        UpdateTimerDisplay();
    }

    public void SetTime(float newTime)
    {
        totalTime = newTime;
        ResetTimer();
    }

    private IEnumerator SetTextNotification(string message, int timeToShow)
    {
        textNotification.text = message;
        yield return new WaitForSeconds(timeToShow);
        textNotification.text = "";
        // Also reached after the end notification, but by then isRunning is false, so nothing
        // counts.
        isShow = true;
    }
    public void InteractableButton(bool isInteractable)
    {
        btnNextQuestion.interactable = isInteractable;
        btnPre.interactable = isInteractable;
    }
}
