/*
 * A singleton that tracks whether the UI pointer is over its element. Cannon reads Blocked so that
 * Fire1 presses made over the element do not fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlockPointer : Singleton.Singleton<BlockPointer>,
    IPointerEnterHandler,
    IPointerExitHandler
{
    public bool Blocked;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Blocked = true;
    }
    
    public void OnPointerExit(PointerEventData eventData)
    {
        Blocked = false;
    }
}
