/*
 * Wires each bottom-bar button to load a scene by build index, offset by two from the button's
 * position in the array.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CALTEVEX_BottomBarController : MonoBehaviour
{
    public Button[] buttonsBottomBar = new Button[4];
    public Button buttonNext;
    public Button buttonPrevious;
    public int sceneId;

    private void Start()
    {
        for (int i = 0; i < buttonsBottomBar.Length; i++)
        {
            // A copy made per iteration so each listener keeps its own index; for example, button
            // 3 loads scene 5.
            int index = i;
            buttonsBottomBar[i].onClick.AddListener(() => ActionButton(index));
        }
    }

    void ActionButton(int index)
    {
        if (index < 0)
        {
            return;
        }

        SceneManager.LoadScene(index + 2);
    }
}
