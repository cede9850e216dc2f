/*
 * A seed that lives for one frame. Start discards it unless it lies on light within 0.2 units, is
 * reached by an unobstructed spot and is not crowded; Update turns a surviving seed into a flower
 * inside the play bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class graine : MonoBehaviour
{
    public List<LightDetector> spots = new List<LightDetector>();
    public GameObject fleurs;
    // Start is called before the first frame update
    void Start()
    {
        bool istransparent = false;
        foreach (LightDetector spot in spots)
        {
            if (!spot.IsObjectBetweenPlantAndLightOrigin(transform.position))
            {
                istransparent = true;
            }
        }
        if (!istransparent)
        {
            Destroy(this.gameObject);
            // Destroy takes effect only at the end of the frame, so disabling the component is
            // what keeps Update from planting a flower.
            enabled = false;
        }
        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.2f, 1 << LayerMask.NameToLayer("light")).Length == 0)
        {
            Destroy(this.gameObject);
            enabled = false;
        }
        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.2f).Length > 2)
        {
            Destroy(this.gameObject);
            enabled = false;
        }
    }
    void Update()
    {

        // The bounds are open intervals, so a seed at exactly x = 9 is removed without a flower.
        if (transform.localPosition.x > -9 && transform.localPosition.x < 9 && transform.localPosition.y > -5 && transform.localPosition.y < 5)
        {
            GameObject g = Instantiate(fleurs, new Vector2(transform.localPosition.x, transform.localPosition.y), Quaternion.identity);
            g.GetComponent<fleur>().spots = new List<LightDetector>(spots);
            g.GetComponent<fleur>().invincible = false;
        }
        Destroy(this.gameObject);
    }
}
