/*
 * Lets the player drag a sprite with the mouse while collisions stop it at obstacles and walls.
 * Mouse callbacks set the drag flags and the grab offset. Each drag frame records the old position
 * before moving. While a blocking contact persists, the stay callback pops those positions to step
 * the object back, and leaving the contact re-enables dragging.
 */
using System.Collections.Generic;
using UnityEngine;

public class Drag_and_Drop : MonoBehaviour
{
    [SerializeField] public LayerMask obstacleMask;
    [SerializeField] public LayerMask wallMask;
    /// <summary>
    /// b_canDrag starts true; the enter callback clears it during a drag and the exit callback
    /// restores it.
    /// </summary>
    bool b_isDragged, b_playerPerformDragging, b_isHittingAWall, b_canDrag = true;
    Vector2 v2_MousePosition, v2_offsetMousePosition;
    /// <summary>
    /// Undo stack of positions: it gets one entry per drag frame and is popped only while the
    /// object is pushed out of a contact.
    /// </summary>
    List<Vector3> v3_PreviousPositions = new List<Vector3>();
    float f_ElementWidth, f_ElementHeight;
    private void Start()
    {
        v3_PreviousPositions.Add(transform.position);
        f_ElementWidth = gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
        f_ElementHeight = gameObject.GetComponent<SpriteRenderer>().bounds.size.y;
    }
    void Update()
    {
        v2_MousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Pins z to -1 each frame, since MoveObject assigns a Vector2 sum that leaves z at 0.
        transform.position = new Vector3(transform.position.x, transform.position.y, -1);
        ReDragProcessing();
    }
    private void MoveObject()
    {
        v3_PreviousPositions.Add(transform.position);
        transform.position = v2_MousePosition + v2_offsetMousePosition;
    }
    private void ReDragProcessing()
    {
        // The search radius is 1.5 times the larger sprite side; for example, a 2 by 1 sprite
        // gives a radius of 3.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(v2_MousePosition, Mathf.Max(f_ElementWidth*1.5f, f_ElementHeight * 1.5f), obstacleMask);
        Collider2D[] wall = Physics2D.OverlapCircleAll(v2_MousePosition, Mathf.Max(f_ElementWidth * 1.5f, f_ElementHeight * 1.5f), wallMask);
        // Re-grabs with the old offset when the button is still held after a drag was cut, but
        // only if exactly one obstacle and no wall lie near the cursor.
        if (colliders.Length == 1 && wall.Length == 0 && b_isDragged == false && b_playerPerformDragging == true && b_isHittingAWall == false) 
        {
            transform.position = v2_MousePosition + v2_offsetMousePosition;
            b_isDragged = true;
        }
    }
    private void OnMouseDown()
    {
        b_playerPerformDragging = true;
        if (b_canDrag == true)
        {
            b_isDragged = true;
            // Keeps the grab point under the cursor instead of snapping the object's centre to it.
            v2_offsetMousePosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y) - v2_MousePosition;
        }
    }
    private void OnMouseDrag()
    {
        if (b_isDragged == true)
        {
            MoveObject();
        }
    }
    private void OnMouseUp()
    {
        b_playerPerformDragging = false;
        b_isDragged = false;
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (b_isDragged == true)
        {
            if ((obstacleMask.value & (1 << other.gameObject.layer)) != 0)
            {
                b_isDragged = false;
                b_canDrag = false;
            }
            else if ((wallMask.value & (1 << other.gameObject.layer)) != 0)
            {
                b_isHittingAWall = true;
                b_isDragged = false;
                b_canDrag = false;
            }
        }
    }
    private void OnCollisionStay2D(Collision2D other)
    {
        if ((obstacleMask.value & (1 << other.gameObject.layer)) != 0 || (wallMask.value & (1 << other.gameObject.layer)) != 0)
        {
            if (b_canDrag == false)
            {
                // Each stay callback steps back one recorded position; with an empty history the
                // object stays where it is.
                if(v3_PreviousPositions.Count>0)
                {
                    transform.position=v3_PreviousPositions[v3_PreviousPositions.Count-1];
                    v3_PreviousPositions.RemoveAt(v3_PreviousPositions.Count-1);
                }
            }
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if ((obstacleMask.value & (1 << other.gameObject.layer)) != 0)
        {
            b_canDrag = true;
        }
        else if((wallMask.value & (1 << other.gameObject.layer)) != 0) 
        {
            b_isHittingAWall = false; 
            b_canDrag = true;
        }
    }
}
