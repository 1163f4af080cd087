/*
 * Moves this object toward its target while isMove is set, either straight to target or through
 * the lstTarget waypoints in order. Each step turns it to face the direction still left to go.
 * Reaching target within 0.001 clears isMove, turns it to 180 degrees and stops the walk
 * animation. Other scripts set isMove to start it and call ResetPos to put it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CALTEVEX_MoveObjectToTarget : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private float moveSpeed;
    public List<Transform> lstTarget;
    [SerializeField]
    private int currentIndex;
    [SerializeField]
    private Vector3 currentPos;
    public bool isMove;
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        // The start pose is fixed here and kept in currentPos for ResetPos, overwriting any
        // Inspector value.
        currentPos = new Vector3(-.5f, .25f, .5f);
        transform.localPosition = currentPos;
        transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        if (animator == null)
        {
            // Without an assigned animator, it falls back to the Animator on the first child of
            // the first child.
            animator = transform.GetChild(0).GetChild(0)?.GetComponent<Animator>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isMove)
        {
            if (lstTarget != null && lstTarget.Count > 0)
            {
                // On reaching a waypoint it snaps there and advances. currentIndex stops at the
                // last index, so the object keeps heading to the final waypoint.
                if (Vector3.Distance(transform.localPosition, lstTarget[currentIndex].localPosition) <= .001f)
                {
                    transform.localPosition = lstTarget[currentIndex].localPosition;
                    if (currentIndex < lstTarget.Count - 1)
                    {
                        currentIndex++;
                    }
                }
                if (currentIndex < lstTarget.Count)
                {
                    UseMoveTowards(lstTarget[currentIndex]);
                }
            }
            else
            {
                UseMoveTowards(target);
            }


            // It stops only on reaching target, then turns to face 180 degrees; with waypoints,
            // target should be the final one.
            if (Vector3.Distance(transform.localPosition, target.localPosition) <= .001f)
            {
                isMove = false;
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                PlayingAnimation(false);
            }
        }
        // Called every frame with the current isMove, so the animator keeps following the moving
        // state.
        PlayingAnimation(isMove);

    }
    void UseMoveTowards(Transform target)
    {
        if (target == null) return;
        transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed * Time.deltaTime);
        // The direction is taken from the new position after the step, so the object faces the
        // path still left to go.
        Vector3 direction = (target.position - transform.position).normalized;
        transform.localRotation = Quaternion.LookRotation(direction);
    }
    public void ResetPos()
    {
        // isMove and rotation are left unchanged, so if isMove is still true the object walks
        // again from the start.
        transform.localPosition = currentPos;
        currentIndex = 0;
    }
    void PlayingAnimation(bool isPlaying)
    {
        if (!isPlaying)
        {
            animator.SetBool("exit", true);
            DebugUtility.Log("Anim stop!");
            return;
        }
        animator.SetBool("exit", false);
        DebugUtility.Log("Anim playing!");
        animator?.Play("NewAntMove");
    }
}
