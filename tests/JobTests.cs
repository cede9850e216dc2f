/*
 * Plays each job of the game as a player would, one test per job, on the shared static engine. A
 * test first loads the scene it needs, either directly with Scenes.Load or through GameTest.Play,
 * which also gets past the opening fade and tutorial. It then drives the scene with Do commands
 * and single Engine frames. It reads the outcome off TestManager, the scene's components and
 * SceneManager. The asserts check what a player would see: texts, panel flags, fill amounts,
 * positions, audio state and the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, as a player reaches it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Start_loads_the_first_level()
    {
        Scenes.Load(0);
        // The assert right after the click already expects Level1, although a load only takes
        // effect at the end of a frame, so the click command must run past that frame's end.
        Do("click start");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Credits_show_the_credits_panel()
    {
        Scenes.Load(0);
        // The credits panel starts inactive, so only the click can have turned it on.
        Assert.False(Scenes.credits.activeSelf);
        Do("click credits");
        Assert.True(Scenes.credits.activeSelf);
    }

    [Fact]
    public void A_level_opens_with_a_fade_and_its_targets_and_only_Level1_waits_for_the_tutorial()
    {
        Scenes.Load(1);
        Engine.Frame();
        Assert.Equal("30%", Level.flowerPerc.text);
        Assert.Equal("20%", Level.shroomPerc.text);
        Assert.Equal(1.1f, Level.restartButton.blackScreen.color.a, 3);
        Do("wait 8");
        Assert.True(Level.tutorialScreen.activeSelf);
        Assert.True(Level.timer.isStopped);
        Do("click ok");
        Do("wait 1");
        Assert.False(Level.tutorialScreen.activeSelf);
        Assert.False(Level.restartButton.blackScreen.gameObject.activeSelf);
        Assert.False(Level.timer.isStopped);

        // Level2 gets no ok click: four seconds of waiting alone leave its timer running.
        Scenes.Load(2);
        Do("wait 4");
        Assert.False(Level.timer.isStopped);
    }

    [Fact]
    public void The_timer_shows_the_minutes_and_seconds_run()
    {
        Scenes.Load(2);
        // Single frames run until the timer starts, so the 1.5 seconds after the loop count from
        // the timer's first running frame; 1.5 seconds reads 00:01, with the half second dropped.
        do
        {
            Engine.Frame();
        }
        while (Level.timer.isStopped);
        Do("wait 1.5");
        Assert.Equal("00:01", Level.timer.compteur.text);
    }

    [Fact]
    public void The_light_fan_stops_at_obstacles_and_follows_its_manager_and_its_object()
    {
        Scenes.Load(1);
        Engine.Frame();
        LightDetector fan = Find<LightDetector>();
        // Vertex 0 of the fan's mesh is its origin, as the check on (1, 1) below shows, and ray n
        // ends at vertex n + 1; that is why ray 196 is read at vertex 197.
        Vector3[] rays = fan.GetComponent<MeshFilter>().mesh.vertices;
        // The first ray points along x, where nothing stands; ray 196 points at 164 degrees, at the
        // obstacle at (-3.5, 1).
        Assert.Equal(6, Vector3.Distance(rays[0], rays[1]), 3);
        // That ray stops between 3 and 3.2 units from the origin, short of the 6 that the clear
        // ray along x reaches, because the obstacle cuts it.
        Assert.InRange(Vector3.Distance(rays[0], rays[197]), 3, 3.2f);
        Assert.True(fan.IsObjectBetweenPlantAndLightOrigin(new Vector3(-4.5f, 1.3f)));
        Assert.False(fan.IsObjectBetweenPlantAndLightOrigin(new Vector3(0, 3)));

        LightManager manager = Find<LightManager>();
        // Worked example: with radius 3, direction 90 and the light object moved to (1, 1), one
        // frame later the origin is at (1, 1) and the first ray ends 3 units straight up at (1,
        // 4). This shows that the fan follows both the manager's settings and the object's
        // position.
        manager.f_lightRadius = 3;
        manager.f_lightDirection = 90;
        Find<LightObject>().transform.position = new Vector3(1, 1);
        Engine.Frame();
        rays = fan.GetComponent<MeshFilter>().mesh.vertices;
        Assert.Equal(new Vector3(1, 1), rays[0]);
        Assert.Equal(1, rays[1].x, 3);
        Assert.Equal(4, rays[1].y, 3);
        // The light source's x scale and z rotation follow the same settings: 0.15 for radius 3,
        // and 90 degrees.
        Assert.Equal(0.15f, manager.go_LightSource.transform.localScale.x, 3);
        Assert.Equal(90, manager.go_LightSource.transform.eulerAngles.z);
    }

    [Fact]
    public void A_flower_in_light_spreads_flowers_into_the_light_and_the_gauge_counts_them()
    {
        Play(1);
        Do("wait 6");
        fleur[] flowers = Object.FindObjectsOfType<fleur>();
        Assert.True(flowers.Length > 2);
        // IsObjectBetweenPlantAndLightOrigin gives true for a shaded point, so every flower must
        // give false and every mushroom true.
        Assert.All(flowers, f => Assert.False(Find<LightDetector>().IsObjectBetweenPlantAndLightOrigin(f.transform.position)));
        // GetCount's x is checked against every live fleur, so a flower that spawns without
        // growing the gauge, or dies without shrinking it, fails here.
        Assert.Equal(flowers.Length, Level.equilibreJauge.GetCount().x);
    }

    [Fact]
    public void A_mushroom_in_shade_spreads_mushrooms_into_the_shade_and_the_gauge_counts_them()
    {
        // Level2 is loaded without Play, so the nine seconds include its opening fade.
        Scenes.Load(2);
        Do("wait 9");
        champignon[] mushrooms = Object.FindObjectsOfType<champignon>();
        Assert.True(mushrooms.Length > 1);
        Assert.All(mushrooms, m => Assert.True(Find<LightDetector>().IsObjectBetweenPlantAndLightOrigin(m.transform.position)));
        // GetCount's y must match the live mushrooms in the same way that x matches the flowers.
        Assert.Equal(mushrooms.Length, Level.equilibreJauge.GetCount().y);
    }

    [Fact]
    public void A_dragged_obstacle_keeps_its_grab_offset_and_steps_back_from_a_wall_or_an_obstacle()
    {
        Play(1);
        Transform block = Find<Drag_and_Drop>().transform;
        // The press lands on the block at (-3.5, 1) and the pointer then moves 110 pixels right.
        // The block's x moves by 110/108, in step with the pointer, so it keeps its offset from
        // the pointer rather than putting its centre under it.
        Do("mouse 590 650");
        Do("down");
        Do("mouse 700 650");
        Do("wait 0.1");
        Assert.Equal(-3.5f + 110f / 108, block.position.x, 3);
        Assert.Equal(1, block.position.y, 3);

        // Into the top wall, button held: back to where it was, and it stays there.
        Do("mouse 700 886");
        Do("wait 0.2");
        Assert.Equal(1, block.position.y, 3);
        Do("up");

        // Into the obstacle at (3, 2), then released: back again.
        Do("mouse 700 650");
        Do("down");
        // Pulled toward the obstacle at (3, 2), the block stands near 2.22 after 0.02 seconds. On
        // release it returns to the x it had before this drag.
        Do("mouse 1208 702");
        Do("wait 0.02");
        Assert.Equal(2.22f, block.position.x, 2);
        Do("up");
        Do("wait 0.1");
        Assert.Equal(-3.5f + 110f / 108, block.position.x, 3);
    }

    [Fact]
    public void The_gauge_animates_its_fills_to_count_over_maxPlants_and_shows_the_percentages()
    {
        Scenes.Load(1);
        Engine.Frame();
        Level.SetFlowerAndShroom(10, 5);
        Do("wait 0.1");
        Assert.True(Level.equilibreJauge.flowerMask.fillAmount < 0.1f);
        Do("wait 1");
        Assert.Equal(0.1f, Level.equilibreJauge.flowerMask.fillAmount, 3);
        Assert.Equal(0.05f, Level.equilibreJauge.shroomMask.fillAmount, 3);
        Assert.Equal("10%", Level.flowerPerc.text);
        Assert.Equal("5%", Level.shroomPerc.text);
        // After a reset the fills still run one at a time, in order.
        Level.equilibreJauge.ResetLevel();
        Level.GrowFlower(10);
        Level.GrowFlower(-2);
        Do("wait 1");
        Assert.Equal(0.18f, Level.equilibreJauge.flowerMask.fillAmount, 3);
    }

    [Fact]
    public void Winning_shows_the_victory_with_the_time_as_score_and_stops_the_timer()
    {
        Play(2);
        Do("click win");
        Do("wait 1.5");
        Assert.True(Level.victoryScreen.activeSelf);
        // The score is the timer's own text, so the two match whatever format the timer uses.
        Assert.Equal(Level.timer.compteur.text, Level.scoreText.text);
        Assert.True(Level.timer.isStopped);
    }

    [Fact]
    public void Next_fades_to_black_and_loads_the_next_level()
    {
        Play(1);
        Image black = Level.restartButton.blackScreen;
        // One second in, the black screen is up at an alpha between 0.5 and 0.7 while Level1 is
        // still active; a second later Level2 is active, so the load waits for the fade.
        Do("click next");
        Do("wait 1");
        Assert.True(black.gameObject.activeSelf);
        Assert.InRange(black.color.a, 0.5f, 0.7f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Do("wait 1");
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void The_rope_pulled_below_maxPos_and_released_restarts_the_level()
    {
        Play(1);
        // The timer runs for 1.5 seconds first, so reading 00:00 at the end shows a fresh level
        // rather than the old one.
        Do("wait 1.5");
        TestManager before = Level;
        PullRope(600);
        Do("wait 0.2");
        Do("release rope");
        // The manager from before the pull compares equal to null because the stub's == treats a
        // destroyed Object as null; this shows that the old scene was torn down, and Level now
        // gives the new one.
        Assert.True(before == null);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal("00:00", Level.timer.compteur.text);
    }

    [Fact]
    public void The_rope_held_below_maxPos_past_timeToHeld_quits()
    {
        Play(1);
        PullRope(600);
        // No quit has been asked after 1.5 seconds held, and one has after 2.5, so the hold needed
        // lies between the two.
        Do("wait 1.5");
        Assert.False(Application.quitRequested);
        Do("wait 1");
        Assert.True(Application.quitRequested);
        // Let go, so that the rope asks no more in the frame that loads the next test's scene.
        Do("release rope");
    }

    [Fact]
    public void The_ambiance_loops_and_the_test_keys_play_clips_and_toggle_the_listener()
    {
        Scenes.Load(1);
        Engine.Frame();
        // Each clip is checked on a fixed source index: ambiance on 0, bloomF on 2 and deathM on
        // 7. A clip played on another source fails.
        Assert.Equal("ambiance", Scenes.sources[0].clip.name);
        Assert.True(Scenes.sources[0].loop && Scenes.sources[0].isPlaying);
        Do("key right");
        Assert.Equal("bloomF", Scenes.sources[2].clip.name);
        Assert.True(Scenes.sources[2].isPlaying);
        Do("key left");
        Assert.Equal("deathM", Scenes.sources[7].clip.name);
        Assert.True(Scenes.sources[7].isPlaying);
        Do("key s");
        Assert.False(Scenes.listener.enabled);
        Do("key s");
        Assert.True(Scenes.listener.enabled);
    }

    [Fact]
    public void Mute_and_unmute_set_the_volume_and_swap_the_buttons()
    {
        Scenes.Load(0);
        AudioButton buttons = Find<AudioButton>();
        Do("click mute");
        // Mute sets the volume to 0 and shows offB instead of onB; unmute restores 1 and the
        // opposite buttons.
        Assert.Equal(0, AudioListener.volume);
        Assert.True(buttons.offB.activeSelf && !buttons.onB.activeSelf);
        Do("click unmute");
        Assert.Equal(1, AudioListener.volume);
        Assert.True(buttons.onB.activeSelf && !buttons.offB.activeSelf);
    }

    [Fact]
    public void The_restart_button_spins_under_the_pointer_and_its_click_fades_the_black_screen()
    {
        Play(1);
        Animator anim = Find<RestartButton>().anim;
        Do("hover restart");
        // Hovering and leaving only set the Animator's Spin bool, which is read straight off the
        // RestartButton's animator.
        Assert.True(anim.GetBool("Spin"));
        Do("leave restart");
        Assert.False(anim.GetBool("Spin"));
        Image black = Level.restartButton.blackScreen;
        Do("click restart");
        // One second after the click the black screen is up at an alpha between 0.6 and 0.8; 1.5
        // seconds later it is inactive again.
        Do("wait 1");
        Assert.True(black.gameObject.activeSelf);
        Assert.InRange(black.color.a, 0.6f, 0.8f);
        Do("wait 1.5");
        Assert.False(black.gameObject.activeSelf);
    }
}
