/*
 * A spore that lives for one frame. Start discards it if any light spot reaches it or its point is
 * crowded; Update turns a surviving spore into a mushroom inside the play bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class spore : MonoBehaviour
{
    public List<LightDetector> spots = new List<LightDetector>();
    public GameObject champignons;
    // Start is called before the first frame update
    void Start()
    {
        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.2f, 1 << LayerMask.NameToLayer("light")).Length != 0)
        {
            foreach(LightDetector spot in spots)
            {
                // A single unobstructed spot is enough to reject the spore.
                if(!spot.IsObjectBetweenPlantAndLightOrigin(transform.position))
                {
                    Destroy(this.gameObject);
                    enabled = false;
                }
            }
            // The lit branch allows up to two colliders within 0.2 units and the unlit branch only
            // one, since a lit point already has at least one light-layer collider in range.
            if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.2f).Length > 2)
            {
                Destroy(this.gameObject);
                enabled = false;
            }
        } 
        else
            if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.2f).Length > 1)
            {
                Destroy(this.gameObject);
                enabled = false;
            }
    }
    void Update()
    {

        if (transform.localPosition.x > -9 && transform.localPosition.x < 9 && transform.localPosition.y > -5 && transform.localPosition.y < 5)
        {
            // The mushroom gets its own copy of the light list and starts out vulnerable.
            GameObject g = Instantiate(champignons, new Vector2(transform.localPosition.x, transform.localPosition.y), Quaternion.identity);
            g.GetComponent<champignon>().spots = new List<LightDetector>(spots);
            g.GetComponent<champignon>().invincible = false;
        }
        Destroy(this.gameObject);
    }

}
