/*
 * Each test builds a small world from Scenes, runs it for a set number of 0.02 s frames and checks
 * the exact numbers behind movement, steering, firing, weapon timing, bullet and rocket life, and
 * the winner text. Cases that must not affect each other are placed tens of units apart, beyond
 * every radius used. As in JobTests, the constructor resets the static world before each test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, where a fault would slip past JobTests.
/// </summary>
public class RuleTests
{
    public RuleTests() { Run.Reset(); }

    [Fact]
    public void VelocityIsDirectionTimesSpeedClampedToMaximumSpeedAndZeroHealthLives()
    {
        Scenes.World();
        var body = Scenes.Body("body", Team.ChickenGroupA, 0, 0, 2, 1, 30); // Speed 2, MaximumSpeed 1
        Scenes.Activate();
        Run.Frames(1);

        // A direction of 0.25 times Speed 2 gives 0.5, under the cap, while a direction of 3 gives
        // 6, which is clamped to 1. The position after the two steps is 0.5 x 0.02 + 1 x 0.02 =
        // 0.03.
        body.SetDirection(new Vector2(0.25f, 0));
        Run.Frames(1);
        Assert.Equal(0.5f, body.Velocity.x, 4);
        body.SetDirection(new Vector2(3, 0));
        Run.Frames(1);
        Assert.Equal(1, body.Velocity.x, 4);
        Assert.Equal(0.03f, body.Position.x, 4);
        // The look direction is the unit direction of travel, exactly (1, 0), even though the
        // direction set was (3, 0).
        Assert.Equal((1f, 0f), (body.LookDir.x, body.LookDir.y));

        // Health of exactly 0 keeps the character listed, because only negative health kills, as
        // J4 relies on.
        body.Health = 0;
        Run.Frames(2);
        Assert.Contains(body, Environment.Instance.GetBehaviours<Character>());
    }

    [Fact]
    public void SteeringFleesPlayersAvoidsRocksAndFlocks()
    {
        Scenes.World();
        // The cases sit 40 apart, so their radii of 5 or less never reach another case.
        Character Chicken(float x) => Scenes.Chicken("chicken", Team.ChickenGroupA, x, 0);
        var fleeing = Chicken(0);
        var flee = fleeing.gameObject.AddComponent<RunAwayFromPlayerComponent>();
        (flee.EffectRadius, flee.EffectWeight) = (5, 1);
        // The player is 2 to the left, so fleeing must push the chicken toward +x.
        Scenes.Player("player", Team.PlayerKeyboard, -2, 0, null);
        var avoiding = Chicken(40);
        var avoid = avoiding.gameObject.AddComponent<ObstacleAvoidance>();
        (avoid.EffectRadius, avoid.EffectWeight) = (5, 1);
        // The rock is placed at (40, 1, 2), on the chicken's positive y side, so avoidance pushes
        // the chicken toward negative y.
        Scenes.New("rock", 40, 1, 2).AddComponent<Obstacle>();
        var cohering = Chicken(80);
        var cohesion = cohering.gameObject.AddComponent<CohesionComponent>();
        (cohesion.CohesionRadius, cohesion.CohesionWeight) = (5, 1);
        // This ally is 3 away, inside radius 5, so cohesion pulls the chicken toward +x.
        Scenes.Body("far ally", Team.ChickenGroupA, 83, 0, 2, 1, 30);
        var separating = Chicken(120);
        var separation = separating.gameObject.AddComponent<SeparationComponent>();
        (separation.SeparationRadius, separation.SeparationWeight) = (2, 1);
        // This ally is 1 away, inside radius 2, so separation pushes the chicken toward -x.
        Scenes.Body("close ally", Team.ChickenGroupA, 121, 0, 2, 1, 30);
        Scenes.Activate();

        Run.Frames(100); // turning round takes up to 1 s
        Assert.True(fleeing.Position.x > 0.2f);
        Assert.True(avoiding.Position.y < -0.2f);
        Assert.True(cohering.Position.x > 80.2f);
        Assert.True(separating.Position.x < 119.8f);
    }

    [Fact]
    public void FiringAtAnEnemySilencesSteeringBelowFivePercentOfTheImportance()
    {
        Scenes.World();
        var chicken = Scenes.Chicken("chicken", Team.ChickenGroupA, 0, 0);
        chicken.gameObject.AddComponent<DummyMovement>();
        Scenes.Armed<Uzi>(chicken.gameObject, 8);
        var enemy = Scenes.Body("enemy", Team.ChickenGroupB, 5, 0, 2, 1, 1000);
        Scenes.Activate();

        Run.Frames(30);
        // While the chicken fires at the enemy, steering adds no movement at all, and the position
        // stays at exactly zero.
        Assert.Equal((0f, 0f), (chicken.Position.x, chicken.Position.y));
        Assert.True(enemy.Health < 1000);

        // At x 30 the enemy is beyond reach, firing stops, and DummyMovement moves the chicken
        // toward negative y again.
        enemy.transform.position = new Vector3(30, 1, 0);
        Run.Frames(30);
        Assert.True(chicken.Position.y < -0.1f);
    }

    [Fact]
    public void AScaredChickenDoesNotFire()
    {
        Scenes.World();
        var chicken = Scenes.Chicken("chicken", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<Uzi>(chicken.gameObject, 8);
        var enemy = Scenes.Body("enemy", Team.ChickenGroupB, 5, 0, 2, 1, 1000);
        Scenes.Player("player", Team.PlayerKeyboard, -3, 0, null); // within MinDistanceToInhibit 5
        Scenes.Activate();

        Run.Frames(30);
        // An enemy at distance 5 is hit in the other tests, so here fear alone stops every shot.
        Assert.Equal(1000, enemy.Health);
    }

    [Fact]
    public void UziFiresAtOnceThenEveryFifthOfASecondAndMachineGunEveryHalfSecond()
    {
        Scenes.World();
        var uzi = Scenes.Chicken("uzi", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<Uzi>(uzi.gameObject, 3);
        var uziTarget = Scenes.Body("uzi's target", Team.ChickenGroupB, 2.5f, 0, 2, 1, 1000);
        var machineGun = Scenes.Chicken("machine gun", Team.ChickenGroupA, 0, 20);
        Scenes.Armed<MachineGun>(machineGun.gameObject, 3);
        var machineGunTarget = Scenes.Body("machine gun's target", Team.ChickenGroupB, 2.5f, 20, 2, 1, 1000);
        Scenes.Activate();

        Run.Frames(4); // fire is set in the first step, the shot leaves in the second and hits in the fourth
        // One bullet deals 5, so 995 is exactly one hit on each target.
        Assert.Equal(995, uziTarget.Health);
        Assert.Equal(995, machineGunTarget.Health);

        Run.Frames(48); // one second after the first shot
        // In that second the Uzi fires at 0, 0.2, 0.4, 0.6 and 0.8 s for five hits, and the shot
        // at 1.0 s has not landed yet; the machine gun fires at 0 and 0.5 s for two hits.
        Assert.Equal(1000 - 5 * 5, uziTarget.Health);
        Assert.Equal(1000 - 2 * 5, machineGunTarget.Health);
    }

    [Fact]
    public void BulletIsGoneOnAnyHitAndAfterThreeSecondsAtMost()
    {
        Scenes.World().GetComponent<PrefabManager>().BulletPrefab.AddComponent<Probe>();
        var blocked = Scenes.Chicken("blocked", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<Uzi>(blocked.gameObject, 10);
        var hidden = Scenes.Body("behind the rock", Team.ChickenGroupB, 8, 0, 2, 1, 1000);
        var rock = Scenes.New("rock", 4, 1, 0);
        rock.AddComponent<Obstacle>();
        rock.AddComponent<SphereCollider>().radius = 1;
        var missing = Scenes.Chicken("missing", Team.ChickenGroupA, 0, 20);
        Scenes.Armed<Uzi>(missing.gameObject, 10);
        var runaway = Scenes.Body("runaway", Team.ChickenGroupB, 5, 20, 2, 1, 1000);
        Scenes.Activate();

        Run.Frames(2); // both fire their first shot
        // Moving the runaway far off makes the second bullet miss everything.
        runaway.transform.position = new Vector3(0, 1, 60);
        // Probe.Woken fills in creation order, and the blocked shooter was created first, so index
        // 0 is its bullet toward the rock.
        var (intoRock, intoNothing) = (Probe.Woken[0], Probe.Woken[1]);
        Run.Frames(10);
        // The rock's sphere of radius 1 at x 4 lies between the shooter and the hidden enemy, so
        // that bullet is gone within 10 frames.
        Assert.True(intoRock.Destroyed);
        Run.Frames(130);
        Assert.False(intoNothing.Destroyed);
        Run.Frames(20);
        // It is alive after 142 frames (2.84 s) and gone by 162 (3.24 s), which brackets a
        // three-second life.
        Assert.True(intoNothing.Destroyed);
        Assert.Equal(1000, hidden.Health);
    }

    [Fact]
    public void RocketStartsAtATenthOfItsSpeedAndSpeedsUpToIt()
    {
        Scenes.World().GetComponent<PrefabManager>().RocketPrefab.AddComponent<Probe>();
        var launcher = Scenes.Chicken("launcher", Team.ChickenGroupA, 0, 0);
        Scenes.Armed<RocketLauncher>(launcher.gameObject, 30);
        Scenes.Body("far enemy", Team.ChickenGroupB, 25, 0, 2, 1, 1000);
        Scenes.Activate();
        // Steps until the first rocket exists, for at most 300 frames.
        for (int i = 0; i < 300 && Probe.Woken.Count == 0; i++) Run.Frames(1);
        var rocket = Assert.Single(Probe.Woken).transform;

        float Step()
        {
            float x = rocket.position.x;
            Run.Frames(1);
            return rocket.position.x - x;
        }

        Assert.Equal(0.04f, Step(), 4); // Speed 0.4 a step
        // Speed grows by 0.4 x 0.9 x 0.02 = 0.0072 a step, so starting from 0.04 it reaches 0.4
        // after 50 steps, within the 60 frames run before the last check.
        Assert.Equal(0.04f + 0.4f * 0.9f * 0.02f, Step(), 4);
        Run.Frames(60);
        Assert.InRange(Step(), 0.4f, 0.41f);
    }

    [Fact]
    public void KeyboardWinsWhenTheMouseSideHasNoChickensLeft()
    {
        Scenes.Load("final");
        Run.Frames(1);
        Run.Kill(Team.ChickenGroupA);
        // This mirrors J13: with group A wiped out, the keyboard side wins.
        Assert.Contains(GUI.drawn, item => item.text == "Winner Chicken Master\nKeyboard");
    }
}
