/*
 * A flower that survives only on lit ground reached by at least one unobstructed spot, and that
 * spreads seeds from there. Update, expansion and mort use the same timers and crowding test as
 * the mushroom: seeding starts after five seconds of existence, and dying destroys the object ten
 * seconds after the death animation starts unless the flower recovers.
 */
using System.Collections.Generic;
using UnityEngine;

public class fleur : MonoBehaviour
{
    private bool peutVivre = true;
    public List<LightDetector> spots = new List<LightDetector>();
    public GameObject graine;
    private Animator animationFleur;
    private float tempsBase;
    //mesure du temps pour la propagation
    private float tempsSecondes;
    //temps de la mort
    private float tempsMort;
    private bool meurt;
    public bool invincible;

    // Start is called before the first frame update
    void Start()
    {
        animationFleur = transform.GetChild(0).GetComponent<Animator>();
        transform.eulerAngles = new Vector3(0, 0,  Random.Range(0, 360));
    }

    // Update is called once per frame
    void Update()
    {
        peutVivre = false;

        // Unlike the mushroom, having no light-layer collider here or an empty spots list leaves
        // peutVivre false.
        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0f, 1 << LayerMask.NameToLayer("light")).Length != 0)
        {
            foreach (LightDetector spot in spots)
            {
                if (!spot.IsObjectBetweenPlantAndLightOrigin(transform.position))
                {
                    peutVivre = true;
                }
            }
        }

        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0f).Length > Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0f, 1 << LayerMask.NameToLayer("plantes")).Length + 1)
        {
            peutVivre = false;
        }

        tempsBase = tempsBase + Time.deltaTime;

        if ((peutVivre || invincible))
        {
            expansion();
            // Resetting meurt means a later loss of light replays the death animation and restarts
            // the ten-second countdown from that moment.
            meurt = false;
        }
        else
        {
            mort();
        }
    }

    void expansion()
    {

        if (tempsBase > tempsSecondes + 5)
        {
            animationFleur.Play("baseLayer.fleur_pousse");
            float rayon = Random.Range(0.2f, 0.8f);
            int orientation = Random.Range(0, 360);
            float x = rayon * Mathf.Cos(orientation);
            float y = rayon * Mathf.Sin(orientation);
            GameObject g = Instantiate(graine, new Vector2(transform.position.x + x, transform.position.y + y), Quaternion.identity);
            g.GetComponent<graine>().spots = new List<LightDetector>(spots);
            tempsSecondes = tempsSecondes + 0.1f;
        }
    }

    void mort()
    {
        // The first failing frame only starts the animation and records the time; later failing
        // frames wait for the ten-second delay.
        if (!meurt)
        {
            animationFleur.Play("baseLayer.fleur_meurt");
            meurt = true;
            tempsMort = tempsBase;
        }
        else if (tempsBase > tempsMort + 10)
        {
            Destroy(this.gameObject);
        }
    }
}
