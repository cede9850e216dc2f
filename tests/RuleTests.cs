/*
 * Checks the rules that the jobs rest on, each starting from Level1: the gauge's bounds, the win
 * margin, where seeds and spores take, when plants die, and what a rope released high does. Place
 * makes offspring as a plant would. It instantiates a prefab at a point and gives it the scene's
 * LightDetector through its public spots field. Sow runs one frame after a Place and returns the
 * net number of plants of either kind that appeared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void The_gauge_refuses_to_pass_maxPlants_or_go_below_zero_and_SetFill_moves_to_counts()
    {
        Scenes.Load(1);
        Engine.Frame();
        EquilibreJauge jauge = Level.equilibreJauge;
        // Level1 opens with one flower and one mushroom on the gauge.
        Assert.Equal(new Vector2(1, 1), jauge.GetCount());
        // Worked trace from (1, 1): -2 flowers would give -1 and 99 mushrooms would give 100, and
        // the count stays (1, 1); 97 and 1 give (98, 2), which is kept. SetFill then sets both
        // counts outright rather than adding to them.
        jauge.UpdateFill(-2, 0);
        jauge.UpdateFill(0, 99);
        Assert.Equal(new Vector2(1, 1), jauge.GetCount());
        jauge.UpdateFill(97, 1);
        Assert.Equal(new Vector2(98, 2), jauge.GetCount());
        jauge.SetFill(10, 40);
        Assert.Equal(new Vector2(10, 40), jauge.GetCount());
    }

    [Fact]
    public void Only_fills_within_the_margin_of_both_requirements_win()
    {
        Scenes.Load(1);
        Engine.Frame();
        // Against Level1's targets of 30% and 20%, 36 flowers with 20 mushrooms does not win, but
        // 34 with 20 does.
        Level.SetFlowerAndShroom(36, 1);
        Do("wait 1.2");
        Level.SetFlowerAndShroom(36, 20);
        Do("wait 0.8");
        Assert.False(Level.victoryScreen.activeSelf);
        Level.SetFlowerAndShroom(34, 20);
        Do("wait 0.3");
        Assert.True(Level.victoryScreen.activeSelf);
    }

    [Fact]
    public void A_seed_vanishes_in_shade_on_a_taken_spot_or_outside_the_play_area_and_a_spore_in_open_light()
    {
        Scenes.Load(1);
        Engine.Frame();
        GameObject graine = Find<fleur>().graine, spore = Find<champignon>().spore;
        // (-2.4, -3.2) is in the shade of the obstacle at (-2, -2.5), the seed flower stands at (0, 0.5),
        // and (0, 5.2) is lit but above the play area.
        Assert.Equal(0, Sow(graine, new Vector2(-2.4f, -3.2f)));
        Assert.Equal(0, Sow(graine, new Vector2(0.2f, 0.5f)));
        Assert.Equal(0, Sow(graine, new Vector2(0, 5.2f)));
        // (0, 2.5) is lit, free and inside the area, so the seed grows one flower. A spore works
        // the other way: it fails in the open light at (0, -1.5) and grows in the shade at (-2.4,
        // -3.2).
        Assert.Equal(1, Sow(graine, new Vector2(0, 2.5f)));
        Assert.Equal(0, Sow(spore, new Vector2(0, -1.5f)));
        Assert.Equal(1, Sow(spore, new Vector2(-2.4f, -3.2f)));
    }

    [Fact]
    public void A_plant_dies_after_ten_seconds_of_failure_unless_its_conditions_return_and_an_obstacle_kills_a_flower()
    {
        Scenes.Load(1);
        Engine.Frame();
        // The flower prefab is reached through the seed prefab's fleurs field, and the mushroom
        // prefab through the spore's champignons field.
        GameObject flower = Find<fleur>().graine.GetComponent<graine>().fleurs;
        GameObject shaded = Place(flower, new Vector2(-2.4f, -3.2f));
        GameObject covered = Place(flower, new Vector2(0, 2.5f));
        GameObject lit = Place(Find<champignon>().spore.GetComponent<spore>().champignons, new Vector2(0, -1.5f));
        Transform[] blocks = System.Array.ConvertAll(Object.FindObjectsOfType<Drag_and_Drop>(), d => d.transform);
        // The obstacle moved onto (0, 2.5) covers the flower placed there, which is what makes
        // that flower fail.
        blocks[1].position = new Vector3(0, 2.5f, -1);
        // At 9.5 seconds all three plants still live and the shaded one plays its dying state. At
        // 10.5 the covered and lit ones are gone, while the shaded one, whose shade has lifted, is
        // spared.
        Do("wait 9.5");
        Assert.True(shaded && covered && lit);
        Assert.Equal("baseLayer.fleur_meurt", shaded.transform.GetChild(0).GetComponent<Animator>().state);
        // The shade over the first flower lifts.
        blocks[3].position = new Vector3(4, -2.5f, -1);
        Do("wait 1");
        Assert.False(covered || lit);
        Assert.True(shaded);
        // Shaded again, it has ten more seconds.
        blocks[3].position = new Vector3(-2, -2.5f, -1);
        Do("wait 1");
        Assert.True(shaded);
    }

    [Fact]
    public void A_rope_released_above_maxPos_restarts_nothing_and_eases_back_to_its_start()
    {
        Play(1);
        TestManager level = Level;
        RectTransform rope = level.restartButton.draggedItemRect;
        PullRope(800);
        Do("wait 0.1");
        // While held, the rope stays at the pointer's 800. Once released it eases back to 950, its
        // rest in PullRope, and the same manager stays, so nothing restarted.
        Assert.Equal(800, rope.position.y);
        Do("release rope");
        Do("wait 0.2");
        Assert.Equal(950, rope.position.y);
        Assert.Same(level, Level);
    }

    /// <summary>
    /// Sows a seed or a spore, and tells how many plants it grew into.
    /// </summary>
    static int Sow(GameObject seed, Vector2 at)
    {
        // Counting both kinds before and after one frame gives the net number of plants that the
        // placed seed or spore grew into.
        int before = Object.FindObjectsOfType<fleur>().Length + Object.FindObjectsOfType<champignon>().Length;
        Place(seed, at);
        Engine.Frame();
        return Object.FindObjectsOfType<fleur>().Length + Object.FindObjectsOfType<champignon>().Length - before;
    }

    /// <summary>
    /// Places a plant, a seed or a spore that knows the light, as the plant that makes it would.
    /// </summary>
    static GameObject Place(GameObject prefab, Vector2 at)
    {
        GameObject placed = Object.Instantiate(prefab, at, Quaternion.identity);
        // GetComponent returns the first attached component of the type, so the prefab's plant,
        // seed or spore script must be its first MonoBehaviour.
        MonoBehaviour plant = placed.GetComponent<MonoBehaviour>();
        // GetField without binding flags finds only a public field: a type without a public spots
        // field gives null here, and SetValue then throws.
        plant.GetType().GetField("spots").SetValue(plant, new List<LightDetector> { Find<LightDetector>() });
        return placed;
    }
}
