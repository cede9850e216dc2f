/*
 * Turns a pull-down rope into restart and quit controls. While dragged, the rope follows the mouse
 * height. Pulling below maxPos darkens the screen in proportion to hold time and quits once
 * timeToHeld passes. Releasing after a pull past maxPos resets the game once, and the rope then
 * glides back to its start position.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RestartRope : MonoBehaviour
{
    public RectTransform draggedItemRect;
    float offset;
    bool dragging;
    Vector2 startPos;

    public float speed;
    public float maxPos ;
    public float timeToHeld;
    public float heldTime;

    public Image blackScreen;
    
    private bool used;

    void Start()
    {
        startPos = draggedItemRect.position;
        used = false;
    }

    public void Update() {
        if (dragging)
        {
            if (maxPos > Input.mousePosition.y)
            {

                heldTime += Time.deltaTime;
                
                blackScreen.gameObject.SetActive(true);
                Color tempColor = blackScreen.color;
                // For example, a timeToHeld of 2 with 1 second held gives an alpha of 0.5.
                tempColor.a = heldTime / timeToHeld;
                blackScreen.color = tempColor; 

                if (heldTime > timeToHeld)
                {
                    TestManager.Instance.QuitGame();
                }
                
                // Marks the pull so that release triggers the reset below; it also blocks
                // StartFadeOut.
                used = true;
                return;
            }

            // Held time restarts whenever the cursor goes back above maxPos.
            heldTime = 0;
            
            draggedItemRect.position = new Vector2(draggedItemRect.position.x, Input.mousePosition.y);
            
        }
        else
        {
            heldTime = 0;
            if (used)
            {
                used = false;
                TestManager.Instance.ResetGame();
            }

            draggedItemRect.position = Vector2.MoveTowards(draggedItemRect.position, startPos, speed * Time.deltaTime);
        }
    }
    
    public void ChangeDrag(bool t)
    {
        offset = draggedItemRect.position.y - Input.mousePosition.y;
        dragging = t;
    }
    
    public void StartFadeOut()
    {

        if (!used)
        {
            StartCoroutine("FadeOut");
        }

    }
    public void StartFade()
    {
        StartCoroutine("FadeBlack");
    }
    
    IEnumerator FadeOut()
    {
        var tempColor = blackScreen.color;
        
        // Raises alpha by 0.1 per frame, about 11 frames from clear, then hides the image.
        while (tempColor.a < 1.1f)
        {
            tempColor.a += 0.1f;
            blackScreen.color = tempColor;
            yield return null;
        }
        
        blackScreen.gameObject.SetActive(false);
    }
    IEnumerator FadeBlack()
    {
        var tempColor = blackScreen.color;
        
        tempColor.a = 1;
        blackScreen.color = tempColor;
        blackScreen.gameObject.SetActive(true);
       

        
        
        yield return new WaitForSeconds(1);
        // Waits a second at full black, then clears over about 100 frames and restores alpha 1 for
        // reuse.
        for (var i= 1f; i >= 0; i -= 0.01f)
        {
            tempColor.a = i;
            blackScreen.color = tempColor;
            yield return null;
        }
        
        blackScreen.gameObject.SetActive(false);
        tempColor.a = 1;
        blackScreen.color = tempColor;
    }
}
