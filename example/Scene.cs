/*
 * Builds a fresh game: Build resets the static engine, then lays out the ground, a trigger zone,
 * the bullet, grenade and zombie prefabs, the player with its child points, a spawner and the UI
 * holder. It sets the scripts' fields by hand, as an editor would. Prefabs are made inactive, so
 * they run no script and take no part in physics until Instantiate copies them and switches the
 * copy on. The returned UI reaches both the spawner and the player script, which is how the host
 * and the tests get at the game.
 */
using UnityEngine;
using UnityEngine.UI;

// The host's part: the scene and prefabs that the scene file would hold, with the scripts' fields set as an editor would.
public static class Scene
{
    public const int ZombiLayer = 8, WallLayer = 9, PlayerLayer = 10;

    /// <summary>
    /// A child's localPosition is scaled by its parent's lossy scale, so offsets under the player
    /// shrink by 0.4. For example, bulitSpawn at -3 under gunROT ends 1.2 units left of it.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, bool prefab = false)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(!prefab);
        return g;
    }

    static void Box(GameObject g, float w, float h, bool trigger = false)
    {
        var c = g.AddComponent<Collider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
    }

    public static UI Build()
    {
        Engine.Reset();
        // A floor 200 wide whose top is at y 0, and a step at x 8 whose top is at 0.5. Collider
        // sizes ignore transform scale here, so the player's 1 by 2 box rests with its centre at y
        // 1.
        foreach (var (x, y, width, height) in new[] { (0f, -0.5f, 200f, 1f), (8f, 0.25f, 0.5f, 0.5f) })
        {
            var g = Make("ground", null, x, y);
            g.tag = "ground";
            g.layer = WallLayer;
            Box(g, width, height);
        }
        Box(Make("Zone_1", null, -30, 1), 4, 4, true);

        var bulit = Make("Bulit", null, 0, 0, true);
        bulit.tag = "Bulit";
        bulit.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(bulit, 0.2f, 0.2f, true);
        bulit.AddComponent<Bulit>().Speed = 20;

        var grinade = Make("Grinade", null, 0, 0, true);
        grinade.AddComponent<Rigidbody2D>();
        Box(grinade, 0.3f, 0.3f);
        var g2 = grinade.AddComponent<Grinade>();
        g2.GrinadeDamgeRides = 3;
        // Masks are bit sets of layers: 1 << 8 | 1 << 10 is 1280, so the grenade test expects the
        // blast to reach the player as well as zombies.
        g2.zombi = 1 << ZombiLayer | 1 << PlayerLayer;
        g2.Grinade_Clip = new AudioClip { name = "Grinade_Clip" };
        g2.ParticlSystem = Make("ParticlSystem", grinade, 0, 0);
        g2.ParticlSystem.AddComponent<ParticleSystem>();
        g2.AudioSoursee = Make("AudioSoursee", null, 0, 0, true);
        g2.AudioSoursee.AddComponent<AudioSource>();

        var player = Make("Police_Simi_Man", null, 0, 1);
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.transform.localScale = new Vector3(0.4f, 0.4f, 1);
        Box(player, 1, 2);
        var p = player.AddComponent<PlayerMove>();
        p.Rigidbody = player.AddComponent<Rigidbody2D>();
        p.Rigidbody.freezeRotation = true;
        (p.Speed, p.Jump, p.DISX, p.DISY, p.Grinade_ThrowForce) = (5, 8, 2, 2, 1);
        p.gunROT = Make("gunROT", player, 0, 1);
        p.bulitSpawn = Make("bulitSpawn", p.gunROT, -3, 0).transform;
        p.fbs = Make("fbs", p.gunROT, -4, 0);
        p.Player_HelthBar = Make("Player_HelthBar", player, 0, 3);
        p.Player_HelthBar.transform.localScale = new Vector3(2, 0.75f, 1);
        p.pointer = Make("pointer", null, 0, 0);
        p.Cameraa = Make("Camera", null, 0, 0).transform;
        p.Cameraa.gameObject.AddComponent<Camera>();
        (p.bulit, p.Grinade) = (bulit, grinade);

        var zombi = Make("zombi", null, 0, 0, true);
        zombi.tag = "zombi";
        zombi.layer = ZombiLayer;
        zombi.AddComponent<Rigidbody2D>().freezeRotation = true;
        // The zombie's own box is a trigger, so only the solid feet box below it stands on the
        // ground. That box's bottom sits 1 below the zombie's centre, on the floor when the zombie
        // is at y 1.
        Box(zombi, 1, 2, true);
        var z = zombi.AddComponent<ZombiMove>();
        (z.speed, z.RayCastDistanse, z.RayCastdowner, z.JumpPower, z.radis, z.moveOutFourse, z.Helth) = (2, 1, 0.55f, 4, 1.5f, 100, 100);
        (z.WallLayer, z.ZombiLayer) = (1 << WallLayer, 1 << ZombiLayer);
        z.clip = new AudioClip { name = "zombi_clip" };
        z.Source = zombi.AddComponent<AudioSource>();
        Box(Make("feet", zombi, 0, -0.75f), 0.6f, 0.5f);
        z.Helth_Bar = Make("Helth_Bar", zombi, 0, 1.9f);
        z.Helth_Bar.transform.localScale = new Vector3(2.5f, 0.3f, 1);
        var body = Make("body", zombi, 0, 0);
        Box(body, 1.2f, 2, true);
        body.AddComponent<ZombiBody>().Zombi = z;
        var head = Make("head", zombi, 0, 1.3f);
        Box(head, 0.6f, 0.6f, true);
        var h = head.AddComponent<ZombiHed>();
        (h.Zombi, h.HedThrowMaxForce, h.look) = (z, 6, 0.5f);
        h.BloodSpray = Make("BloodSpray", head, 0, 0);

        var spawner = Make("ZombiSpawner", null, 0, 0).AddComponent<ZombiSpawner>();
        spawner.zombi = zombi;
        spawner.spawnZombi = new[] { Make("spawn", null, 12, 1), Make("spawn", null, -12, 1) };

        var ui = Make("UI", null, 0, 0).AddComponent<UI>();
        (ui.ZombiSpawner, ui.PlayerCode) = (spawner, p);
        ui.WaveNamber = Make("WaveNamber", null, 0, 0);
        ui.WaveNamber.AddComponent<Text>();
        ui.youdied = Make("youdied", null, 0, 0);
        return ui;
    }
}
