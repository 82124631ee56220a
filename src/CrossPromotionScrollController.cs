/*
 * Turns drags on this object into horizontal scrolling of the promotion list. The object stays at
 * its start position while the list moves against the pointer delta and is clamped between the
 * list's minX and maxX.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CrossPromotionScrollController : MonoBehaviour
{
    private Dragable _dragable;
    public Dragable dragable
    {
        get
        {
            if(_dragable == null)
            {
                _dragable = GetComponent<Dragable>();
                if(_dragable == null)
                {
                    _dragable = gameObject.AddComponent<Dragable>();
                }
            }

            return _dragable;
        }
    }

    public CrossPromotionController listParent;
    private Vector3 startPosition;

    private void Start()
    {
        dragable.BeingDraggedEvent += OnDrag;
        startPosition = transform.position;
    }

    private void OnDrag()
    {
        // Holding this object at its start position undoes any movement from the drag, so only the
        // list moves.
        transform.position = startPosition;
        // The pointer's screen-space delta is converted to world units through the GUI camera.
        Vector2 mouseDelta = HelperFunctions.ScreenDistanceToWorldDistance(dragable.GetMouseTouch().deltaPosition, GUICamera.instance.camera);
        // The list moves twice the pointer distance in the opposite x direction; for example, a
        // pointer move of 1 unit right moves the list 2 units left.
        listParent.transform.position -= new Vector3(mouseDelta.x * 2f, 0f, 0f);
        listParent.transform.position = new Vector3(Mathf.Clamp(listParent.transform.position.x, listParent.minX, listParent.maxX), listParent.transform.position.y, 0f);
    }
}
