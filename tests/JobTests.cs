/*
 * Each test builds a world through Scenes or loads a named level, steps it a set number of frames
 * through Run, then checks characters, GUI records, animator and material values or the copies
 * Probe reports. Frames are read as 0.02 s each, so 50 frames make one second. Clicks are given in
 * pixels from the bottom left of the 1280x720 screen, and GUI.Button flips them to rects measured
 * from the top.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job of ../shared/JOBS.md (J1 to J16).
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test and clears
    /// the input, time scale, probes and scene that the last test left in the static world.
    /// </summary>
    public JobTests() { Run.Reset(); }

    [Fact]
    public void J1_MenuPlayLoadsFinalAndExitQuits()
    {
        // Time is stopped first, so the assert below shows that loading the menu sets the time
        // scale back to 1.
        Time.timeScale = 0;
        Scenes.Load("mainMenu");
        Assert.Equal(1, Time.timeScale);

        // Run.Click presses for one frame and releases on the next; GUI.Button flips y, so this
        // hits a rect containing (798, 720 - 429 = 291) measured from the top, and Help must leave
        // the level unchanged.
        Run.Click(798, 429); // Help
        Assert.Equal("mainMenu", Application.loadedLevelName);

        bool quit = false;
        System.Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed right after the click to keep
        // it from outliving this test.
        Application.quitting += onQuit;
        Run.Click(798, 369); // Exit
        Application.quitting -= onQuit;
        Assert.True(quit);

        // Play must load the level and place a mouse player; Run.Find would throw on an empty team
        // before NotNull is reached.
        Run.Click(798, 489); // Play
        Assert.Equal("final", Application.loadedLevelName);
        Assert.NotNull(Run.Find(Team.PlayerMouse));
    }

    [Fact]
    public void J2_KeyboardPlayerWalksAlongXWithWAndRunsThreeTimesAsFastWithShift()
    {
        Scenes.Load("final");
        Run.Frames(1);
        var keyboard = Run.Find(Team.PlayerKeyboard);

        // Holds the keys for 50 frames (one second), releases them and waits two frames so the
        // last step lands, checks that y did not change to three decimals, and returns the
        // distance gained along x. The second call starts where the first one stopped, which is
        // why only the difference is returned.
        float Move(params KeyCode[] keys)
        {
            var start = keyboard.Position;
            Input.heldKeys.UnionWith(keys);
            Run.Frames(50);
            Input.heldKeys.Clear();
            Run.Frames(2); // a character moves by the direction its controller set the step before
            Assert.Equal(start.y, keyboard.Position.y, 3);
            return keyboard.Position.x - start.x;
        }

        float walked = Move(KeyCode.W);
        float ran = Move(KeyCode.W, KeyCode.LeftShift);
        Assert.Equal(5, walked, 2); // 0.5 x Speed 10 for 1 s
        // Running gives 1.5 x Speed 10 = 15 a second, three times the walk of 5, which matches the
        // Speed of 15 that the animator shows in J15.
        Assert.Equal(3 * walked, ran, 2);
    }

    [Fact]
    public void J3_MousePlayerWalksTowardTheClickedGroundPointWhileTheButtonIsHeld()
    {
        Scenes.Load("final");
        Run.Frames(1);
        var mouse = Run.Find(Team.PlayerMouse);
        var start = mouse.Position;

        Input.mousePosition = new Vector3(1000, 360, 0); // right of the player, on the screen's middle row
        Input.mouseButton0Held = true;
        Run.Frames(10);
        Input.mouseButton0Held = false;
        Run.Frames(2);
        var moved = mouse.Position - start;
        // The full 0.2 s would give 3.0; the range leaves room for the step of lag before the
        // player starts moving.
        Assert.InRange(moved.x, 2.5f, 3.1f); // running: 1.5 x Speed 10 for 0.2 s
        Assert.InRange(moved.y, -0.1f, 0.5f);

        // Ten more frames with the button up must leave the position exactly equal, so the player
        // does not keep walking toward the clicked point after release.
        var stopped = mouse.Position;
        Run.Frames(10);
        Assert.Equal(stopped, mouse.Position);
    }

    [Fact]
    public void J4_CharacterBelowZeroHealthLeavesACorpseAndIsGone()
    {
        // A Probe on the corpse prefab records every corpse the game creates; Run.Reset has
        // already emptied Probe.Woken.
        Scenes.World().GetComponent<PrefabManager>().CorpsePrefab.AddComponent<Probe>();
        var chicken = Scenes.Body("victim", Team.ChickenGroupA, 3, 4, 2, 1, 30);
        Scenes.Activate();
        Run.Frames(1);
        Assert.Equal(30, chicken.Health);

        // The value is below zero rather than zero, because the rule test shows that Health 0
        // still lives.
        chicken.Health = -1;
        Run.Frames(1);

        Assert.Empty(Environment.Instance.GetBehaviours<Character>());
        var corpse = Assert.Single(Probe.Woken).transform.position;
        // The body was placed at 3, 4 and the corpse lands at world (3, 0, 4), so the second
        // placement coordinate is world z and the corpse sits at height 0.
        Assert.Equal((3f, 0f, 4f), (corpse.x, corpse.y, corpse.z));
    }

    [Fact]
    public void J5_ChickenSteersByItsBehavioursTurningAtMostPiRadiansASecond()
    {
        Scenes.World();
        var chicken = Scenes.Chicken("walker", Team.ChickenEnvironmentAggresive, 0, 0);
        chicken.gameObject.AddComponent<DummyMovement>(); // toward -z, while it looks toward +z
        var lone = Scenes.Chicken("lone", Team.ChickenGroupA, 10, 0);
        var cohesion = lone.gameObject.AddComponent<CohesionComponent>();
        (cohesion.CohesionRadius, cohesion.CohesionWeight) = (5, 1);
        Scenes.Activate();

        // The dot product of two unit vectors is the cosine of their angle: after two frames the
        // chicken has turned 0.02π rad, one step of π rad a second at 0.02 s, and cos(0.02π) is
        // about 0.998.
        Run.Frames(2);
        Assert.Equal(Mathf.Cos(Mathf.PI * 0.02f), Vector2.Dot(chicken.LookDir, new Vector2(0, 1)), 4);

        // A half turn takes π / (0.02π) = 50 steps, so 62 frames in all are enough to face -z
        // exactly and start moving that way.
        Run.Frames(60);
        Assert.Equal(-1, chicken.LookDir.y, 3);
        Assert.True(chicken.Position.y < -0.1f);
        // The walker is 10 away and of another team, outside radius 5, so the lone chicken's x
        // stays at exactly 10.
        Assert.Equal(10, lone.Position.x); // no ally in its radius: no cohesion pull
    }

    [Fact]
    public void J6_PanicRaisesMaximumSpeedSixfoldForOneSecond()
    {
        Scenes.World();
        var chicken = Scenes.Chicken("chicken", Team.ChickenGroupA, 0, 0);
        chicken.gameObject.AddComponent<PanicBehaviour>().PanicRadius = 3;
        var player = Scenes.Player("player", Team.PlayerKeyboard, 2, 0, null);
        Scenes.Activate();

        // The player starts 2 away, inside PanicRadius 3, so one frame lifts MaximumSpeed from 1
        // to 6.
        Run.Frames(1);
        Assert.Equal(6, chicken.MaximumSpeed);

        // Once the player is 20 away, panic still holds at 45 frames (0.9 s) and has ended by 55
        // frames (1.1 s), which brackets one second.
        player.transform.position = new Vector3(20, 1, 0);
        Run.Frames(45);
        Assert.Equal(6, chicken.MaximumSpeed);
        Run.Frames(10);
        Assert.Equal(1, chicken.MaximumSpeed);
    }

    [Fact]
    public void J7_NeutralChickenJoinsTheGroupOfAChickenWithinItsConversionRadius()
    {
        Scenes.World();
        var neutral = Scenes.Chicken("neutral", Team.ChickenEnvironmentNeutral, 0, 0);
        neutral.gameObject.AddComponent<NeutralChickenBehavior>(); // radius 5
        // Far B at distance 6 is outside the radius, and the aggressive chicken at distance 1 is
        // nearest but is not a group, so only near A at distance 3 can convert the neutral
        // chicken.
        Scenes.Body("far B", Team.ChickenGroupB, 0, 6, 2, 1, 30);
        Scenes.Body("aggressive", Team.ChickenEnvironmentAggresive, 1, 0, 2, 1, 30);
        Scenes.Body("near A", Team.ChickenGroupA, 3, 0, 2, 1, 30);
        Scenes.Activate();

        Run.Frames(1);
        Assert.Equal(Team.ChickenGroupA, neutral.Team);
    }

    [Fact]
    public void J8_ChickenFiresAtAnEnemyInRangeAndItsBulletsLowerItsHealth()
    {
        Scenes.World();
        // The enemy at distance 5 is within the Uzi's reach and the one 9 away is not; health 1000
        // keeps both alive through the 30 frames.
        var shooter = Scenes.Chicken("shooter", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<Uzi>(shooter.gameObject, 8);
        var enemy = Scenes.Body("enemy", Team.ChickenGroupB, 5, 0, 2, 1, 1000);
        var outOfRange = Scenes.Body("out of range", Team.ChickenGroupB, 0, 9, 2, 1, 1000);
        Scenes.Activate();

        Run.Frames(30);
        Assert.True(enemy.Health < 1000);
        Assert.Equal(1000, outOfRange.Health);
    }

    [Fact]
    public void J9_RocketAfterFiveSecondsExplodesDamagingEveryCharacterInRange()
    {
        // A Probe on the explosion prefab records each explosion as it is created.
        Scenes.World().GetComponent<PrefabManager>().ExplosionPrefab.AddComponent<Probe>();
        var shooter = Scenes.Chicken("shooter", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<RocketLauncher>(shooter.gameObject, 10);
        var beside = Scenes.Body("beside", Team.ChickenGroupB, 5, 0, 2, 1, 100);
        var target = Scenes.Body("target", Team.ChickenGroupB, 5, 1.2f, 2, 1, 100);
        var ally = Scenes.Body("shooter's ally", Team.ChickenGroupA, 6, 1, 2, 1, 100);
        Scenes.Activate();

        // 250 frames are five seconds, and no explosion may exist yet.
        Run.Frames(250);
        Assert.Empty(Probe.Woken);
        bool firingRocket = false;
        // Steps one frame at a time for up to two more seconds until the first explosion appears,
        // noting whether FiringRocket was set in any of those frames.
        for (int i = 0; i < 100 && Probe.Woken.Count == 0; i++)
        {
            Run.Frames(1);
            firingRocket |= shooter.GetComponent<CharacterView>().ModelAnimator.GetBool("FiringRocket");
        }

        var explosion = Assert.Single(Probe.Woken);
        // time holds the seconds given to ParticleSystem.Simulate since its last restart, so 5
        // here means the explosion was run five seconds in.
        Assert.Equal(5, explosion.particleSystem.time);
        Assert.True(firingRocket);
        // All three, the shooter's ally included, drop from 100 to 30, so the blast took 70 from
        // each of them whatever their team.
        Assert.All(new[] { beside, target, ally }, c => Assert.Equal(30, c.Health));
        Assert.Equal(30, shooter.Health); // out of the blast: untouched

        // The explosion must be destroyed between 0.9 s and 1.1 s after it appears.
        Run.Frames(45);
        Assert.False(explosion.Destroyed);
        Run.Frames(10);
        Assert.True(explosion.Destroyed);
    }

    [Fact]
    public void J10_TeamRelationsAreADirectionalTable()
    {
        Scenes.World();
        Scenes.Activate();

        // Relations are looked up by (from, to) and are not symmetric: the players count the
        // groups as allies while group A is scared of either player, and only the two groups are
        // enemies both ways.
        Assert.Equal(TeamRelation.Ally, TeamManager.GetRelationship(Team.PlayerMouse, Team.ChickenGroupA));
        Assert.Equal(TeamRelation.Scared, TeamManager.GetRelationship(Team.ChickenGroupA, Team.PlayerMouse));
        Assert.Equal(TeamRelation.Scared, TeamManager.GetRelationship(Team.ChickenGroupA, Team.PlayerKeyboard));
        Assert.Equal(TeamRelation.Ally, TeamManager.GetRelationship(Team.PlayerKeyboard, Team.ChickenGroupB));
        Assert.Equal(TeamRelation.Enemy, TeamManager.GetRelationship(Team.ChickenGroupA, Team.ChickenGroupB));
        Assert.Equal(TeamRelation.Enemy, TeamManager.GetRelationship(Team.ChickenGroupB, Team.ChickenGroupA));
    }

    [Fact]
    public void J11_EnvironmentListsByExactTypeFromStartUntilDestroyed()
    {
        Scenes.World();
        var rock = Scenes.New("rock", 0, 1, 0);
        var obstacle = rock.AddComponent<Obstacle>();
        var body = Scenes.Body("body", Team.ChickenGroupA, 3, 0, 2, 1, 30);
        Scenes.Activate();
        var environment = Environment.Instance;
        // Nothing is listed before the first frame, so registration happens during a frame step,
        // not at Activate.
        Assert.Empty(environment.GetBehaviours<Obstacle>());

        Run.Frames(1);
        Assert.Same(obstacle, Assert.Single(environment.GetBehaviours<Obstacle>()));
        Assert.Same(body.GetComponent<Entity>(), Assert.Single(environment.GetBehaviours<Entity>()));
        // An obstacle and a body are listed, yet asking for EnvironmentBehaviour returns nothing,
        // because the lists are kept per exact type.
        Assert.Empty(environment.GetBehaviours<EnvironmentBehaviour>());

        // After Destroy, one frame is enough for the obstacle to leave its list.
        Object.Destroy(rock);
        Run.Frames(1);
        Assert.Empty(environment.GetBehaviours<Obstacle>());
    }

    [Fact]
    public void J12_MatchEndsAndTimeStopsWhenASideHasNoChickensLeft()
    {
        Scenes.Load("final");
        Run.Frames(1);
        Assert.Equal(GameController.State.Playing, GameController.CurrentState);

        // Kill sets health to -1 for every character of the team, then runs two frames, which is
        // enough for the deaths and the state change.
        Run.Kill(Team.ChickenGroupB);

        Assert.Equal(GameController.State.Over, GameController.CurrentState);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J13_HudCountsThenWinnerScreenPlaysAgainOrReturnsToTheMenu()
    {
        Scenes.Load("final");
        Run.Frames(1);
        var miniMap = Environment.Instance.GetComponent<GameGUI>().MiniMapCamera.targetTexture;
        Assert.Equal((256, 144), (miniMap.width, miniMap.height)); // 20% of 1280x720
        // The DrawTexture record shows the mini map drawn at the texture's own size.
        Assert.Contains(GUI.drawn, item => item.kind == "DrawTexture" && item.rect.width == 256 && item.rect.height == 144);
        // A Box 2 pixels wide starting at x 639 covers 639 to 641, centred on 640, the middle of
        // the 1280-pixel screen.
        Assert.Contains(GUI.drawn, item => item.kind == "Box" && item.rect.x == 639 && item.rect.width == 2);
        // Exactly two labels are drawn in this frame, and each reads 6.
        Assert.Equal(new[] { "6", "6" }, GUI.drawn.Where(item => item.kind == "Label").Select(item => item.text));

        Run.Kill(Team.ChickenGroupB);
        Assert.Contains(GUI.drawn, item => item.text == "Winner Chicken Master\nMouse");

        // GUI.Button flips y, so 720 - 290 = 430 from the top; the click must restart the level in
        // Playing with time back at 1 after Over had set it to 0.
        Run.Click(640, 290); // Play Again
        Assert.Equal("final", Application.loadedLevelName);
        Assert.Equal(GameController.State.Playing, GameController.CurrentState);
        Assert.Equal(1, Time.timeScale);

        Run.Kill(Team.ChickenGroupB);
        // This is 720 - 240 = 480 from the top, 50 pixels below Play Again.
        Run.Click(640, 240); // Return to Main Menu
        Assert.Equal("mainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void J14_ChickenLookFollowsItsTeamAndRocketFlagsClearAfterHalfASecond()
    {
        Scenes.World();
        var chicken = Scenes.Chicken("chicken", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<RocketLauncher>(chicken.gameObject, 8);
        Scenes.Body("enemy", Team.ChickenGroupB, 6, 0, 2, 1, 30);
        Scenes.Activate();
        var view = chicken.GetComponent<CharacterView>();

        // Three frames let the chicken pick its target and set the flags; team A shows TextureA
        // and a red tint at 0.15 alpha on the bottom renderer.
        Run.Frames(3);
        Assert.Same(view.TextureA, view.ModelRenderer.material.GetTexture("_MainTex"));
        Assert.Equal(new Color(1, 0, 0, 0.15f), view.BottomRenderer.material.GetColor("_TintColor"));
        Assert.True(view.ModelAnimator.GetBool("Firing"));
        Assert.True(view.ModelAnimator.GetBool("ReadyingRocket"));

        // 30 more frames are 0.6 s, past half a second, so ReadyingRocket has been cleared.
        Run.Frames(30);
        Assert.False(view.ModelAnimator.GetBool("ReadyingRocket"));

        // Changing Team alone is enough: one frame later the texture and the blue tint follow it.
        chicken.Team = Team.ChickenGroupB;
        Run.Frames(1);
        Assert.Same(view.TextureB, view.ModelRenderer.material.GetTexture("_MainTex"));
        Assert.Equal(new Color(0, 0, 1, 0.15f), view.TopRenderer.material.GetColor("_TintColor"));
    }

    [Fact]
    public void J15_PlayerTextureFollowsTeamAndAnimatorShowsSpeedAndRunMode()
    {
        Scenes.Load("final");
        Run.Frames(1);
        var mouse = Run.Find(Team.PlayerMouse).GetComponent<PlayerView>();
        var keyboard = Run.Find(Team.PlayerKeyboard).GetComponent<PlayerView>();
        Assert.Same(mouse.MouseTexture, mouse.ModelRenderer.material.GetTexture("_MainTex"));
        Assert.Same(keyboard.KeyboardTexture, keyboard.ModelRenderer.material.GetTexture("_MainTex"));

        // After three frames held, the keyboard player runs at 1.5 x 10 = 15 with RunMode set, and
        // one frame after release RunMode is off.
        Input.heldKeys.UnionWith(new[] { KeyCode.W, KeyCode.LeftShift });
        Run.Frames(3);
        Assert.True(keyboard.ModelAnimator.GetBool("RunMode"));
        Assert.Equal(15, keyboard.ModelAnimator.GetFloat("Speed"), 3);
        Input.heldKeys.Clear();
        Run.Frames(1);
        Assert.False(keyboard.ModelAnimator.GetBool("RunMode"));
    }

    [Fact]
    public void J16_CameraClosesOnThePlayerKeepingItsFirstOffset()
    {
        Scenes.Load("final");
        Run.Frames(1);
        var mouse = Run.Find(Team.PlayerMouse).transform;
        var camera = mouse.GetComponent<PlayerController>().PlayerCamera.transform;
        // The offset taken after the first frame is what the camera keeps relative to the player.
        var offset = camera.position - mouse.position;

        mouse.position += new Vector3(10, 0, 5);
        Run.Frames(1);
        // Moving the player 10 along x opens a gap of 10, and after one frame 96% of it, 9.6,
        // remains.
        Assert.Equal(0.96f * 10, (mouse.position + offset - camera.position).x, 2); // closes 4% a frame

        // 0.96^400 is about 8e-8, so the gap of about 11.2 has closed to two decimals.
        Run.Frames(400);
        Assert.Equal(0, (mouse.position + offset - camera.position).magnitude, 2);
    }
}
