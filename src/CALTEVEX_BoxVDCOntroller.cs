/*
 * Drives a box's Animator from the selection state of the linked question. Each frame it reads
 * question.isSelected. While the question is selected, it enables the animator and plays the
 * WoodBoxCreate state; otherwise it sets the exit flag.
 */
using UnityEngine;

public class CALTEVEX_BoxVDCOntroller : MonoBehaviour
{
    private bool isPlaying;
    [SerializeField] private CALTEVEX_QuestionVD question;
    
    [SerializeField] private GameObject backGround;
    [SerializeField] private GameObject obj3D;
    [SerializeField] private Animator anim;

    private void Start()
    {
        SetPlayingAnimation(false);
        obj3D.SetActive(false);
    }
    private void Update()
    {
        isPlaying = question.isSelected;
        //mở hộp Quiz
        if (isPlaying)
        {
            SetPlayingAnimation(true);
        }
        // đóng hộp Quiz
        else
        {
            // The animator stays enabled, so the closing animation plays.
            anim.SetBool("exit", true);
        }
    }
    public void SetPlayingAnimation(bool isEnable)
    {
        // A disabled Animator does not update, so after Start the box keeps its pose until the
        // question is first selected.
        anim.enabled = isEnable;
        if(isEnable)
        {
            anim.SetBool("exit", false);
            anim.Play("WoodBoxCreate");
        }    
        else
            anim.SetBool("exit", true);
    }
}
