/*
 * A mushroom that survives only where no unobstructed light reaches it, and that scatters spores
 * around itself. Each frame Update recomputes peutVivre from overlap tests, then calls either
 * expansion, which spawns spores carrying a copy of spots, or mort, which starts the death
 * animation and destroys the object ten seconds later unless it recovers first.
 */
using System.Collections.Generic;
using UnityEngine;

public class champignon : MonoBehaviour
{
    private bool peutVivre = true;
    public List<LightDetector> spots = new List<LightDetector>();
    public GameObject spore;
    private Animator animationChampignon;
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
        animationChampignon = transform.GetChild(0).GetComponent<Animator>();
        transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
    }

    // Update is called once per frame
    void Update()
    {
        peutVivre = false;

        // Standing on a light collider is survivable if every spot is blocked; an empty spots list
        // leaves lightWorks false, so the mushroom lives.
        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0f, 1 << LayerMask.NameToLayer("light")).Length != 0)
        {
            bool lightWorks = false;
            foreach (LightDetector spot in spots)
            {
                if (!spot.IsObjectBetweenPlantAndLightOrigin(transform.position))
                {
                    lightWorks = true;
                }
            }
            if (!lightWorks)
            {
                peutVivre = true;
            }
        }
        else
        {
            peutVivre = true;
        }

        // Kills it when more than one non-plant collider overlaps its point, for example 2 plants,
        // 1 light and 1 obstacle give 4 > 2 + 1.
        if (Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0f).Length > Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0f, 1 << LayerMask.NameToLayer("plantes")).Length + 1)
        {
            peutVivre = false;
        }

        tempsBase = tempsBase + Time.deltaTime;

        if ((peutVivre || invincible))
        {
            expansion();
            meurt = false;
        }
        else
        {
            mort();
        }
    }

    void expansion()
    {

        // Each spawn adds only 0.1 while tempsBase keeps running, even during dying, so after five
        // seconds a spore appears roughly every 0.1 s, and after a long pause one per frame until
        // the timer catches up.
        if (tempsBase > tempsSecondes + 5)
        {
            animationChampignon.Play("baseLayer.champignon_pousse");
            float rayon = Random.Range(0.2f, 0.8f);
            int orientation = Random.Range(0, 360);
            float x = rayon * Mathf.Cos(orientation);
            float y = rayon * Mathf.Sin(orientation);
            GameObject g = Instantiate(spore, new Vector2(transform.position.x + x, transform.position.y + y), Quaternion.identity);
            g.GetComponent<spore>().spots = new List<LightDetector>(spots);
            tempsSecondes = tempsSecondes + 0.1f;
        }
    }

    void mort()
    {
        if (!meurt)
        {
            animationChampignon.Play("baseLayer.champignon_meurt");
            meurt = true;
            tempsMort = tempsBase;
        }
        else if (tempsBase > tempsMort + 10)
        {
            Destroy(this.gameObject);
        }
    }
}
