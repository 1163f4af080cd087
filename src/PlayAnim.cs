/*
 * Each time the object is enabled, hides quayLai and waits for typeUI to finish writing. It then
 * activates every object in arrAnim and shows quayLai one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayAnim : MonoBehaviour
{
    public GameObject[] arrAnim;
    public TypewriterUI typeUI;
    public Button quayLai;

    IEnumerator step()
    {
        quayLai.gameObject.SetActive(false);
        yield return new WaitUntil(() => typeUI.isWritingComplete);
        foreach (GameObject anim in arrAnim)
        {
            anim.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        quayLai.gameObject.SetActive(true);
        
    }
    private void OnEnable()
    {
        StartCoroutine(step());
    }
}
