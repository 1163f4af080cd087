/*
 * Every frame, sets the mute state of the first AudioSource under this object from the toggle,
 * which starts on, so audio starts unmuted.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class CALTEVEX_ControllerAudio : MonoBehaviour
{
   
    public Toggle volume;

    
    void Start()
    {
        volume.isOn = true;
    }

    private void Update()
    {
        AudioSource audioSource = GetComponentInChildren<AudioSource>();
        if (audioSource != null)
        {
            audioSource.mute = !volume.isOn;
        }
    }
}
