// Replacement for the outside minimap component, written from the game's calls alone: the map
// switches between its small and its big size, and a car's icon can be taken off it.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    bool isBig;

    public void ToggleSize()
    {
        isBig = !isBig;
        Debug.Log("minimap: " + (isBig ? "big" : "small"));
    }
}

public class bl_MiniMapItem : MonoBehaviour
{
    bool onMap = true;

    public void DestroyItem(Collider col)
    {
        if (onMap)
        {
            onMap = false;
            Debug.Log("minimap: icon of " + col.gameObject.name + " removed");
        }
    }
}
