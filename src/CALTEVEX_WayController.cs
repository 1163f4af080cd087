/*
 * Lets a toggle group choose one of six fixed routes, highlights that route's path meshes and
 * hands its waypoints to the mover. Each route pairs a waypoint list ending at target with three
 * path meshes, stored as a one-entry dictionary. Start builds the routes, selects route 0, then
 * wires the move button and toggles. Changing the toggle re-targets and resets the mover, while
 * the button only sets its isMove flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CALTEVEX_WayController : MonoBehaviour
{
    /// <summary>
    /// Each element is a dictionary with exactly one pair, whose key is the waypoints and whose
    /// value is the highlighted meshes; the capacity of 6 matches the six routes.
    /// </summary>
    private List<Dictionary<List<Transform>, List<Transform>>> lstWay = new List<Dictionary<List<Transform>, List<Transform>>>(6);
    [SerializeField] private List<Toggle> lstToggle;
    [SerializeField] private List<Transform> lstObject;
    [SerializeField] private List<Transform> lstTarget;
    [SerializeField] private ToggleGroup tgGroup;
    [SerializeField] private Transform target;
    [SerializeField] private Material[] materialSelect;
    [SerializeField] private Button buttonMoveObject;

    private CALTEVEX_MoveObjectToTarget moveToTarget;

    void Start()
    {
        // Must be found before SetValueTarget(0), which writes to it.
        moveToTarget = GetComponentInChildren<CALTEVEX_MoveObjectToTarget>();
        InitializeWays();
        SetValueTarget(0, true);
        SetupButtonListener();
        SetupToggleListeners();
    }

    void InitializeWays()
    {
        // lstWay is private and not serialized, so it starts empty and is built on each Start.
        if (lstWay.Count <= 0)
        {
            AddItemListKey();
        }
    }

    void SetupButtonListener()
    {
        if (buttonMoveObject != null)
        {
            buttonMoveObject.onClick.AddListener(AntMove);
        }
    }

    public void AntMove()
    {
        moveToTarget.isMove = true;
    }

    void SetupToggleListeners()
    {
        foreach (var toggle in lstToggle)
        {
            // Every value change, on or off, rereads the group, so repeated events just reapply
            // the current route.
            toggle.onValueChanged.AddListener(_ => GetActiveToggleFromGroup());
        }
    }

    void GetActiveToggleFromGroup()
    {
        // When no toggle is active, the route is left unchanged.
        var selectedToggle = tgGroup.ActiveToggles().FirstOrDefault();
        if (selectedToggle != null)
        {
            // The route index is the toggle's position in lstToggle, so toggle order must match
            // route order.
            int index = lstToggle.IndexOf(selectedToggle);
            SetValueTarget(index, true);
        }
    }

    public void SetValueTarget(int index, bool isShow)
    {
        // The value side holds the path meshes and the key side the waypoints; the mover is reset
        // after it receives the new waypoints.
        var selectedPath = SelectPathObject(index);
        moveToTarget.lstTarget = SelectListObjectPoint(index);
        SetColorPath(selectedPath, lstObject, isShow);
        moveToTarget.ResetPos();
    }

    List<Transform> SelectPathObject(int index)
    {
        return SelectFromDictionary(index, kvp => kvp.Value);
    }

    List<Transform> SelectListObjectPoint(int index)
    {
        return SelectFromDictionary(index, kvp => kvp.Key);
    }

    List<Transform> SelectFromDictionary(int index, System.Func<KeyValuePair<List<Transform>, List<Transform>>, List<Transform>> selector)
    {
        if (index < 0 || index >= lstWay.Count)
        {
            Debug.LogError("Index out of range!");
            return null;
        }
        // Each dictionary has a single pair, so FirstOrDefault returns that pair's key or value.
        return lstWay[index].Select(selector).FirstOrDefault();
    }

    void SetColorPath(List<Transform> selectedPath, List<Transform> allObjects, bool isShowColor)
    {
        // False paints every object with materialSelect[1]; true paints route members with
        // materialSelect[0] and the rest with materialSelect[1].
        if (!isShowColor)
        {
            foreach (var obj in allObjects)
            {
                obj.GetComponent<MeshRenderer>().material = materialSelect[1];
            }
        }
        else
        {
            foreach (var obj in allObjects)
            {
                obj.GetComponent<MeshRenderer>().material = selectedPath.Contains(obj) ? materialSelect[0] : materialSelect[1];
            }
        }
    }

    [ContextMenu("LoadWay")]
    void AddItemListKey()
    {
        lstWay.Clear();
        // Every route starts at lstTarget[0], passes two of 1, 2, 3, 4, 5 and 7, then 6, then
        // target; route 0, for example, runs 0, 1, 2, 6, target.
        var lstKey = new List<List<Transform>>
        {
            new List<Transform> { lstTarget[0], lstTarget[1], lstTarget[2], lstTarget[6], target },
            new List<Transform> { lstTarget[0], lstTarget[1], lstTarget[5], lstTarget[6], target },
            new List<Transform> { lstTarget[0], lstTarget[3], lstTarget[2], lstTarget[6], target },
            new List<Transform> { lstTarget[0], lstTarget[3], lstTarget[7], lstTarget[6], target },
            new List<Transform> { lstTarget[0], lstTarget[4], lstTarget[5], lstTarget[6], target },
            new List<Transform> { lstTarget[0], lstTarget[4], lstTarget[7], lstTarget[6], target }
        };

        // Three path meshes per route, in the same order as lstKey; lstObject needs at least 12
        // entries and lstTarget at least 8.
        var lstObj = new List<List<Transform>>
        {
            new List<Transform> { lstObject[4], lstObject[5], lstObject[2] },
            new List<Transform> { lstObject[4], lstObject[9], lstObject[1] },
            new List<Transform> { lstObject[7], lstObject[6], lstObject[2] },
            new List<Transform> { lstObject[7], lstObject[3], lstObject[10] },
            new List<Transform> { lstObject[0], lstObject[8], lstObject[9] },
            new List<Transform> { lstObject[0], lstObject[11], lstObject[10] }
        };

        for (int i = 0; i < lstKey.Count; i++)
        {
            lstWay.Add(new Dictionary<List<Transform>, List<Transform>> { { lstKey[i], lstObj[i] } });
        }
    }

    [ContextMenu("LoadObjectList")]
    void LoadObject()
    {
        lstToggle = tgGroup.GetComponentsInChildren<Toggle>().ToList();
        // Skips the first child and drops the last two: with 11 children, Take(8) yields children
        // 1 to 8.
        lstTarget = transform.Cast<Transform>().Skip(1).Take(transform.childCount - 3).ToList();
        // Path meshes are the direct children of the last child.
        lstObject = transform.GetChild(transform.childCount - 1).Cast<Transform>().ToList();
    }
}
