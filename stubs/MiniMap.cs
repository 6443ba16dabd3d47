// Stand-in for the bl_MiniMap asset: the map's target, and each item's icon shown, hidden or gone.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool iconShown = true;
    public bool iconGone;

    public void HideItem()
    {
        iconShown = false;
    }

    public void DestroyItem(bool inmediate)
    {
        iconShown = false;
        iconGone = true;
    }
}
