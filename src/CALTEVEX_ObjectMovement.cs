using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CALTEVEX_ObjectMovement : MonoBehaviour
{
    public float duration = 1f; // Thời gian di chuyển (giây)
    public bool isMoveTo; // Biến kiểm tra xem đã di chuyển đến nơi chưa
    public Vector2 posStart;
    public Vector2 posEnd;

    // Di chuyển đối tượng từ posStart đến posEnd
    public void Move()
    {
        isMoveTo = false;
        MovePointToPointUI(posStart, posEnd);
    }
    public void ReturnStartPos()
    {
        isMoveTo = false;
        // Starts from the current position, so returning mid-move does not jump.
        MovePointToPointUI(transform.localPosition, posStart);
    }
    private void MovePointToPointUI(Vector2 posStart, Vector2 posEnd)
    {
        gameObject.transform.localPosition = posStart;
        // A newer move replaces one still running, so only one sets the position and isMoveTo.
        StopAllCoroutines();
        StartCoroutine(MoveObject(gameObject, posEnd));
    }
    private IEnumerator MoveObject(GameObject obj, Vector2 targetPos)
    {
        float elapsedTime = 0f;
        Vector2 startingPos = obj.transform.localPosition;

        // Duy trì di chuyển đến targetPos trong suốt thời gian duration
        while (elapsedTime < duration)
        {
            // Tính toán vị trí hiện tại dựa trên thời gian trôi qua và tốc độ di chuyển
            obj.transform.localPosition = Vector2.Lerp(startingPos, targetPos, elapsedTime / duration);

            // Tăng thời gian trôi qua dựa trên thời gian thực (Time.deltaTime)
            elapsedTime += Time.deltaTime;

            // Chờ đến frame tiếp theo để tiếp tục di chuyển
            yield return null;
        }
        // Đảm bảo đối tượng đến đúng vị trí targetPos sau khi di chuyển xong
        obj.transform.localPosition = targetPos;
        isMoveTo = true;
    }
    public void StartPos()
    {
        gameObject.transform.localPosition = posStart;
    }
}
