using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene on the stand-in engine: input set, frames run, the scripts' state read.
public class GameTests
{
    readonly UI ui = Scene.Build();
    readonly StringWriter log = new StringWriter();
    PlayerMove player => ui.PlayerCode;

    public GameTests() => Console.SetOut(log);

    static void Run(float seconds)
    {
        // The frame count is seconds over 0.02, rounded: Run(0.2f) is 10 frames and Run(0.04f) is
        // 2.
        for (int i = 0; i < MathF.Round(seconds / Engine.dt); i++) Engine.Frame();
    }

    // A zombie from the prefab, made before the first frame, so that the first wave waits for it to go.
    ZombiMove Zombi(float x, float speed = 0)
    {
        // Instantiate copies the inactive prefab, switches the copy on and remaps references, so
        // z.Helth_Bar is the copy's own bar. Speed 0 keeps the zombie in place.
        var z = UnityEngine.Object.Instantiate(ui.ZombiSpawner.zombi, new Vector3(x, 1, 0), Quaternion.Euler(0, 0, 0)).GetComponent<ZombiMove>();
        z.speed = speed;
        return z;
    }

    static void Near(Vector3 want, Vector3 got)
    {
        Assert.Equal(want.x, got.x, 0.05f);
        Assert.Equal(want.y, got.y, 0.05f);
    }

    static void PointsAt(Vector3 target, Vector3 direction)
    {
        var (a, b) = (direction.normalized, target.normalized);
        // Both vectors are normalized, so a dot product above 0.99 means they are within about 8
        // degrees of each other.
        Assert.True(a.x * b.x + a.y * b.y > 0.99f, $"{direction} does not point at {target}");
    }

    void Click(int button, float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        // The first frame lets the player turn to the new cursor. The button then counts for the
        // second frame only, since Frame clears buttonsDown at its end.
        Engine.Frame();
        Input.buttonsDown.Add(button);
        Engine.Frame();
    }

    [Fact]
    public void PlayerRunsAtSpeedAndLandsAfterAJump()
    {
        Input.horizontal = 1;
        Run(1);
        Assert.InRange(player.transform.position.x, player.Speed * 0.9f, player.Speed * 1.1f);
        Input.horizontal = 0;
        Input.keysDown.Add(KeyCode.Space);
        Run(0.2f);
        Assert.True(player.transform.position.y > 1.5f);
        Run(2);
        Assert.Equal(1, player.transform.position.y, 0.01f);
    }

    [Fact]
    public void PlayerFacesGunPointerAndCameraFollowTheCursor()
    {
        var cursor = new Vector3(5, 3, 0);
        Input.mousePosition = cursor;
        Run(0.04f);
        // A cursor right of the player flips the x scale to -0.4. With DISX and DISY both 2, the
        // expected camera is (2.5, 3) at z -10.
        Assert.Equal(-0.4f, player.transform.localScale.x);
        Near(cursor, player.pointer.transform.position);
        Near(new Vector3(5 / player.DISX, 4 / player.DISY + 1, 0), player.Cameraa.position);
        Assert.Equal(-10, player.Cameraa.position.z);
        Input.mousePosition = cursor = new Vector3(-5, 3, 0);
        Engine.Frame();
        Assert.Equal(0.4f, player.transform.localScale.x);
        PointsAt(cursor - player.gunROT.transform.position, player.fbs.transform.position - player.bulitSpawn.position);
    }

    [Fact]
    public void ShotAfterTurningFliesAtTheCursorAndGoesAfterTwoSeconds()
    {
        Input.mousePosition = new Vector3(5, 6, 0);
        Engine.Frame();
        // Aiming right for a frame and then clicking left checks that a shot fired just after
        // turning still heads for the new cursor, at the scene's speed of 20.
        Click(0, -5, 6);
        var bulit = Assert.Single(GameObject.FindGameObjectsWithTag("Bulit"));
        Near(player.bulitSpawn.position, bulit.transform.position);
        Engine.Frame();
        var velocity = bulit.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(20, Vector2.Distance(velocity, new Vector2(0, 0)), 0.01f);
        PointsAt(Input.mousePosition - bulit.transform.position, velocity);
        Run(1.9f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Bulit"));
        Run(0.1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bulit"));
    }

    [Fact]
    public void BulletsTakeBodyAndHeadHealthAndAKillingHeadShotThrowsTheHead()
    {
        var z = Zombi(6);
        Click(0, 6, 1);
        Run(0.4f);
        // Each body hit is expected to take 34: 100 to 66, then 66 to 32, with the bar at 2.5 * 32
        // / 100 = 0.8.
        Assert.Equal(66, z.Helth);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bulit"));
        Click(0, 6, 1);
        Run(0.4f);
        Assert.Equal(32, z.Helth);
        Assert.Equal(0.8f, z.Helth_Bar.transform.localScale.x, 0.001f);
        z.transform.position = player.transform.position;
        Engine.Frame();
        Assert.Equal(32, z.Helth);
        Assert.Equal(0.8f, z.Helth_Bar.transform.localScale.x, 0.001f);

        z.transform.position = new Vector3(6, 1, 0);
        var head = Assert.Single(Engine.Live<ZombiHed>());
        Click(0, 6, 2.3f);
        Run(0.5f);
        // The head shot leaves 32 - 67 before the zombie clamps its Helth at 0.
        Assert.Equal(2.5f * (32 - 67) / 100, z.Helth_Bar.transform.localScale.x, 0.001f);
        Assert.Null(head.transform.parent);
        Assert.True(head.BloodSpray.activeSelf);
        Assert.True(head.transform.position.y > 3);
        Run(8);
        Assert.DoesNotContain(head, Engine.Live<ZombiHed>());
    }

    [Fact]
    public void GrenadeBlastsOnceAfterThreeSecondsWithinItsRadius()
    {
        var (near, far) = (Zombi(3), Zombi(-8));
        Click(1, 3, 1);
        var grinade = Assert.Single(Engine.Live<Grinade>());
        // The cursor is 3 units right of the player, and a throw force of 1 should make 3 the
        // grenade's x velocity.
        Assert.Equal(3 * player.Grinade_ThrowForce, grinade.GetComponent<Rigidbody2D>().velocity.x, 0.01f);
        var particles = grinade.ParticlSystem.GetComponent<ParticleSystem>();
        // The blast should come between 2.9 and 3.1 seconds after the throw. It takes 50 from the
        // zombie at x 3 (bar 2.5 * 50 / 100 = 1.25), 20 from the player and nothing from the
        // zombie at -8, outside radius 3.
        Run(2.9f);
        Assert.False(particles.isPlaying);
        Run(0.2f);
        Assert.True(particles.isPlaying);
        Assert.Contains("sound Grinade_Clip", log.ToString());
        Assert.Equal(50, near.Helth);
        Assert.Equal(1.25f, near.Helth_Bar.transform.localScale.x, 0.001f);
        Assert.Equal(80, player.Player_Helth);
        Assert.Equal(100, far.Helth);
        Run(0.5f);
        Assert.Equal(50, near.Helth);
        Assert.Empty(Engine.Live<Grinade>());
    }

    [Fact]
    public void TouchingZombiTakesPlayerHealthThatGrowsBack()
    {
        var z = Zombi(0.5f);
        Run(0.4f);
        // A zombie overlapping the player costs 10 health within 0.4 seconds, and the bar, 2 wide
        // at full health, shows 2 * 90 / 100 = 1.8.
        Assert.Equal(90, player.Player_Helth);
        Assert.Equal(1.8f, player.Player_HelthBar.transform.localScale.x, 0.001f);
        for (int i = 0; i < 400; i++)
        {
            Engine.Frame();
            Assert.True(player.Player_HelthBar.transform.localScale.x >= 0);
        }
        z.transform.position = new Vector3(-5, 1, 0);
        Engine.Frame();
        int health = player.Player_Helth;
        Run(1);
        Assert.InRange(player.Player_Helth, health + 1, health + 2);
    }

    [Fact]
    public void ZombisChaseJumpWallsPushApartAndRunLeftInZone1()
    {
        // Speed 2 for 0.5 seconds moves the chaser from 12 to 11. Zombies a and b start half a
        // unit apart and should end more than 1 apart, and the zombie in Zone_1 should head left.
        var (chaser, a, b, zoned) = (Zombi(12, 2), Zombi(-5, 2), Zombi(-4.5f, 2), Zombi(-30, 2));
        Run(0.5f);
        Assert.Equal(1, chaser.transform.localScale.x);
        Assert.Equal(11, chaser.transform.position.x, 0.1f);
        Assert.Equal(-1, a.transform.localScale.x);
        Assert.True(b.transform.position.x - a.transform.position.x > 1);
        Assert.True(zoned.transform.position.x < -30.5f);
        foreach (var h in Engine.Live<ZombiHed>())
            PointsAt(player.transform.position + Vector3.up * h.look - h.transform.position,
                h.transform.rotation * new Vector3(-h.Zombi.transform.localScale.x, 0, 0));
        // A wall 3 high spanning x 16.25 to 16.75 makes the climber at 17.5 jump. Its upward speed
        // must never exceed JumpPower, so jumps do not stack.
        var wall = new GameObject("ground") { tag = "ground", layer = Scene.WallLayer };
        wall.transform.position = new Vector3(16.5f, 1.5f, 0);
        wall.AddComponent<Collider2D>().size = new Vector2(0.5f, 3);
        var climber = Zombi(17.5f, 2);
        for (int i = 0; i < 175; i++)
        {
            Engine.Frame();
            Assert.True(climber.RD.velocity.y <= climber.JumpPower + 0.01f);
        }
        // After 3.5 more seconds the chaser should be past the step at x 8 and back on the floor
        // at y 1.
        Assert.True(chaser.transform.position.x < 7.5f);
        Assert.Equal(1, chaser.transform.position.y, 0.01f);
    }

    [Fact]
    public void ZombiDiesOnceAndGoesFiveSecondsLater()
    {
        var z = Zombi(6);
        Engine.Frame();
        z.Helth = 0;
        Run(0.1f);
        Assert.True(z.Deth);
        Assert.False(z.ZombiCollider.enabled);
        Assert.False(z.Helth_Bar.activeSelf);
        Assert.Equal(2, log.ToString().Split("sound zombi_clip").Length);
        Run(4.8f);
        // The zombie should stay for about 5 seconds after dying and be gone 0.12 seconds later.
        Assert.Contains(z, Engine.Live<ZombiMove>());
        Run(0.12f);
        Assert.DoesNotContain(z, Engine.Live<ZombiMove>());
    }

    [Fact]
    public void EachWaveBringsAsManyZombisAsItsNumber()
    {
        // Three frames are enough for wave 1 to spawn its one zombie at a spawn point, x 12 or
        // -12.
        Run(0.06f);
        var first = Assert.Single(GameObject.FindGameObjectsWithTag("zombi"));
        Assert.Equal(12, Math.Abs(first.transform.position.x), 0.05f);
        first.GetComponent<ZombiMove>().Helth = 0;
        // Killing that zombie should start wave 2 within 5.5 seconds, and wave 2 brings two
        // zombies within another second.
        Run(5.5f);
        Assert.Equal(2, ui.ZombiSpawner.Waves);
        Run(1);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("zombi").Length);
    }

    [Fact]
    public void HudShowsTheWaveAndYouDiedThenQuits()
    {
        Run(0.1f);
        Assert.Equal(" WaVe 1", ui.WaveNamber.GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(ui.youdied.activeSelf);
        player.Player_Helth = 0;
        Engine.Frame();
        Assert.True(ui.youdied.activeSelf);
        Run(4.9f);
        Assert.False(Engine.quit);
        Run(0.1f);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GizmosDrawTheGrenadeRadiusAndTheZombiRaysAndRadius()
    {
        var z = Zombi(6);
        Click(1, 3, 1);
        Engine.Send("OnDrawGizmos");
        var (g, p, down) = (Assert.Single(Engine.Live<Grinade>()), z.transform.position, z.transform.position.y - z.RayCastdowner);
        var text = log.ToString();
        // Vector3 prints only x and y, so the expected lines are built with the same formatting:
        // the grenade's radius in green, two rays RayCastdowner below the zombie in red, and radis
        // in yellow.
        Assert.Contains($"green sphere {g.transform.position} r {g.GrinadeDamgeRides}", text);
        Assert.Contains($"red line {new Vector3(p.x, down, 0)} {new Vector3(p.x - z.RayCastDistanse, down, 0)}", text);
        Assert.Contains($"red line {new Vector3(p.x, down, 0)} {new Vector3(p.x + z.RayCastDistanse, down, 0)}", text);
        Assert.Contains($"yellow sphere {p} r {z.radis}", text);
    }
}
