// Stand-in for NGUI (not NGUI itself): grid, scroll view, centering and the touch point, kept as plain state.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    // Places the children in sibling order: along the line, then line after line downward.
    public void Reposition()
    {
        int per = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (hideInactive && !t.gameObject.activeSelf)
            {
                continue;
            }
            int along = i % per, line = i / per;
            i++;
            bool h = arrangement == Arrangement.Horizontal;
            t.localPosition = new Vector3((h ? along : line) * cellWidth, -(h ? line : along) * cellHeight, t.localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    [System.NonSerialized] bool homeKnown;
    [System.NonSerialized] Vector3 home;

    // Where the view rests before it is first scrolled.
    internal Vector3 Home()
    {
        if (!homeKnown)
        {
            homeKnown = true;
            home = transform.localPosition;
        }
        return home;
    }

    public void ResetPosition()
    {
        transform.localPosition = Home();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    [System.NonSerialized] public GameObject centeredObject;

    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
        centeredObject = target.gameObject;
        UIScrollView view = null;
        for (Transform p = transform.parent; p != null && view == null; p = p.parent)
        {
            view = p.GetComponent<UIScrollView>();
        }
        if (view == null)
        {
            return;
        }
        Vector3 offset = Vector3.zero;
        for (Transform t = target; t != null && t != view.transform; t = t.parent)
        {
            offset += t.localPosition;
        }
        Vector3 h = view.Home();
        view.transform.localPosition = new Vector3(h.x - offset.x, h.y - offset.y, h.z);
    }
}

public class UICamera : MonoBehaviour
{
    public static Vector2 lastTouchPosition;
}
