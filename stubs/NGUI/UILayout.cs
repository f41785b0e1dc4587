// Stand-in for NGUI (not NGUI itself): grid, scroll view, centering and the touch point, kept as plain state.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    // Places the active children in sibling order along one horizontal line.
    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            Transform t = transform.GetChild(c);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            t.localPosition = new Vector3(i * cellWidth, 0f, t.localPosition.z);
            i++;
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
    public void CenterOn(Transform target)
    {
        if (target == null)
        {
            return;
        }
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
