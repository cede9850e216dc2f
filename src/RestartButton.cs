/*
 * Sets a spin animation flag, and fades a full-screen image from opaque to clear after a
 * half-second pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RestartButton : MonoBehaviour
{
    public Animator anim;
    public Image blackScreen;
    public void StartSpinning(bool yes)
    {
        anim.SetBool("Spin", yes);
    }

    public void StartFade()
    {
        StartCoroutine("FadeBlack");
    }
    
    IEnumerator FadeBlack()
    {
        var tempColor = blackScreen.color;
        blackScreen.gameObject.SetActive(true);
        
        yield return new WaitForSeconds(0.5f);
        
        // Alpha falls by 0.01 per frame, over about 100 frames; afterwards the image is hidden and
        // alpha is reset to 1 for the next fade.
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
