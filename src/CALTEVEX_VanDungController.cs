/*
 * EndSlide shows endCanvas[0] and starts particles and audio. It then enables the canvas's
 * TypewriterUI and returns the bottom bar to its start position. Start hides that canvas
 * beforehand.
 */
using UnityEngine;

public class CALTEVEX_VanDungController : MonoBehaviour
{
    public GameObject[] endCanvas = new GameObject[2];
    [SerializeField] private CALTEVEX_ObjectMovement bottomBar;
    private void Start()
    {
        if (endCanvas[0].activeSelf)
        {
            endCanvas[0].SetActive(false);
        }
    }

    public void EndSlide()
    {
        endCanvas[0].SetActive(true);
        CALTEVEX_ControlParticleSystems.Instance.PlayStopParticle(true);
        CALTEVEX_LuaChon.Instance.PlayAudioName("NhacNen01");
        AudioPath.Instance.PlayAudioLoop();
        // This must come after the canvas is activated, because GetComponentInChildren skips
        // inactive objects by default.
        endCanvas[0].GetComponentInChildren<TypewriterUI>().enabled = true;
        bottomBar.ReturnStartPos();
    }
}
