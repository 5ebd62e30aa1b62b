using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The scene lives in the engine stand-in's static host, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md (J1 to J24), on the example's arena, then the rules the jobs rest on.
public class JobTests
{
    // The example's arena; the dungeon master sleeps unless a test wants its waves.
    static Arena NewArena(bool waves = false)
    {
        var arena = new Arena();
        arena.master.SetActive(waves);
        return arena;
    }

    /// <summary>
    /// Time becomes a frame count at 60 a second, rounded to the nearest frame: 0.5 s is 30 frames
    /// and 0.75 s is 45.
    /// </summary>
    static void Seconds(float seconds) => Host.Step((int)Math.Round(seconds * 60));
    /// <summary>
    /// Sets the held keys with no mouse movement. Hold() with no keys releases them all, as J1
    /// relies on to stop walking.
    /// </summary>
    static void Hold(params string[] keys) => Host.Hold(0, 0, keys);
    /// <summary>
    /// Matches the exact name over every object in the scene. Copies carry the (Clone) suffix, so
    /// prefabs with the bare name are left out.
    /// </summary>
    static GameObject[] Named(string name) => Host.objects.Where(o => o.name == name).ToArray();
    static Behaviour_Player Player(Arena a) => a.player.GetComponent<Behaviour_Player>();
    /// <summary>
    /// The animated model is the first child; its bools and triggers record what the creature's
    /// code set.
    /// </summary>
    static Animator Model(GameObject go) => go.transform.GetChild(0).GetComponent<Animator>();
    static Vector3 At(float x, float z) => new Vector3(x, 1, z);

    // Puts a creature at (x, 1, z) facing the player.
    static T Place<T>(Arena a, GameObject go, float x, float z) where T : MonoBehaviour
    {
        go.transform.position = At(x, z);
        go.transform.LookAt(a.player.transform);
        return go.GetComponent<T>();
    }

    // A copy of an enemy prefab, made and pointed at the player as the dungeon master does.
    static T Spawn<T>(Arena a, GameObject prefab, float x, float z) where T : Behaviour_Enemy
    {
        var enemy = Place<T>(a, Object.Instantiate(prefab), x, z);
        // Copies need the player reference set by hand; Place alone does not set it.
        enemy.player = a.player;
        return enemy;
    }

    /// <summary>
    /// Read from eulerAngles, so the value lies in the range 0 to 360.
    /// </summary>
    static float Yaw(GameObject go) => go.transform.eulerAngles.y;

    // Steps frame by frame until the condition holds, for at most 10 seconds.
    static void Until(Func<bool> done)
    {
        // The condition is checked before each step, so one already true takes no frames; after
        // 600 steps the assert fails the test.
        for (int i = 0; i < 600 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    [Fact]
    public void J1_move_and_jump()
    {
        var a = NewArena();
        Hold("w");
        Seconds(1);
        Assert.Equal(12, a.player.transform.position.z, 0.1f);
        Assert.True(Model(a.player).bools["Walking"]);
        Hold("s");
        Seconds(1);
        Assert.Equal(8, a.player.transform.position.z, 0.1f);
        Hold("d");
        Seconds(0.5f);
        Assert.Equal(5, a.player.transform.position.x, 0.1f);
        Hold();
        Host.Step();
        Assert.False(Model(a.player).bools["Walking"]);
        Assert.Equal(1, a.player.transform.position.y, 0.01f);

        Hold("space");
        Seconds(0.2f);
        Assert.True(Model(a.player).bools["Jumping"]);
        float height = a.player.transform.position.y;
        Assert.InRange(height, 3.5f, 4.5f);
        Hold("space"); // in the air: no second jump
        Host.Step();
        // Pressing space again in mid-air must not raise the vertical speed back to 20 or more.
        Assert.True(Player(a)._vert_speed < 20);
        // Two seconds is enough to land back at y = 1 and to clear Jumping.
        Seconds(2);
        Assert.Equal(1, a.player.transform.position.y, 0.01f);
        Assert.False(Model(a.player).bools["Jumping"]);
    }

    [Fact]
    public void J2_escape_quits()
    {
        NewArena();
        // A frame with nothing held must not quit, so the quit comes from escape alone.
        Host.Step();
        Assert.False(Host.quit);
        Hold("escape");
        Host.Step();
        Assert.True(Host.quit);
    }

    [Fact]
    public void J3_player_hurt_then_game_over()
    {
        var a = NewArena();
        Host.Step();
        var player = Player(a);
        player.Attacked(1);
        Assert.Equal(9, player.health);
        Assert.Equal("Health: 9", Host.logs.Last());
        // The scene light flashes red on a hit and is white again within 0.2 s.
        Assert.Equal(Color.red, a.light.color);
        Seconds(0.2f);
        Assert.Equal(Color.white, a.light.color);

        // At 1 health one hit ends the game: the player is marked dead, the Alive bool clears, and
        // the second label shows the survival time.
        player.health = 1;
        player.Attacked(1);
        Host.Step();
        Assert.False(player.alive);
        Assert.False(Model(a.player).bools["Alive"]);
        Assert.StartsWith("You survived until time: ", Host.labels[1]);
        // Input is ignored after death: holding w for 0.6 s leaves z at 0, the light stays red,
        // and the village scene is loaded.
        Hold("w");
        Seconds(0.6f);
        Assert.Equal(0, a.player.transform.position.z);
        Assert.Equal(Color.red, a.light.color);
        Assert.Equal("LevelVillage", Host.scene);
    }

    [Fact]
    public void J4_shots_wait_for_the_delay_alternate_and_scale()
    {
        var a = NewArena();
        var attack = a.player.GetComponent<Attack>();
        // Holding the button fires at once, one fireball by frame 2, and no second shot 25 frames
        // later.
        Hold("mouse 0");
        Host.Step(2);
        Assert.Single(Named("Fireball(Clone)"));
        Host.Step(25);
        var shots = Named("Fireball(Clone)");
        Assert.Single(shots);
        // The first shot starts on the left at x = -0.25 and the next one at x = 0.25, so the
        // sides alternate.
        Assert.Equal(-0.25f, shots[0].transform.position.x, 0.001f);
        Assert.Contains("Attack", Model(a.player).triggers);
        var fireball = shots[0].GetComponent<Fireball2>();
        // The default modifiers give damage 0.5 and scale 0.75.
        Assert.Equal(0.5f, fireball.damage);
        Assert.Equal(0.75f, shots[0].transform.localScale.x, 0.001f);

        Host.Step(10);
        shots = Named("Fireball(Clone)");
        Assert.Equal(2, shots.Length);
        Assert.Equal(0.25f, shots[1].transform.position.x, 0.001f);

        attack.damage_mod = 9; // size caps at mod 5, damage does not
        attack.speed_mod = 2;
        // With damage_mod 9 the scale stops at 3 while the damage is the full 9; speed_mod 2 gives
        // speed 40, twice the 20 seen in J5.
        Seconds(0.5f);
        var big = Named("Fireball(Clone)").Last();
        Assert.Equal(3, big.transform.localScale.x, 0.001f);
        Assert.Equal(9, big.GetComponent<Fireball2>().damage);
        Assert.Equal(40, big.GetComponent<Fireball2>().speed);
    }

    [Fact]
    public void J5_fireball_hits_an_enemy_passes_dead_ones_and_fizzles()
    {
        var a = NewArena();
        var rat = Spawn<Behaviour_Enemy_Rat>(a, a.rat, 0, 6);
        Hold("mouse 0");
        Host.Step(2);
        Hold();
        var shot = Named("Fireball(Clone)").Single();
        Host.Step();
        Assert.Contains("fireball shoot", Host.sounds);
        float z = shot.transform.position.z;
        Host.Step();
        // The shot moves 20 units a second, which is 20/60 ≈ 0.333 units a frame.
        Assert.Equal(20f / 60, shot.transform.position.z - z, 0.001f);
        Seconds(0.3f);
        // The rat 6 units ahead loses 0.5 of its 3 health, leaving 2.5.
        Assert.Equal(2.5f, rat.health);
        Assert.Contains("fireball explode", Host.sounds);
        // The exploding copy's light rises to 10 while the prefab's stays at 1, so only the clone
        // changes.
        Assert.Equal(10, shot.GetComponent<Fireball2>().light0.intensity);
        Assert.Equal(1, a.fireball.GetComponent<Fireball2>().light0.intensity);
        Seconds(0.15f);
        Assert.DoesNotContain(shot, Host.objects);

        // A dead enemy is passed through, and a shot that meets nothing is gone after 1.25 s.
        rat.HitByPlayerAttack(a.player.transform.position, 3);
        a.player.transform.Rotate(0, 90, 0);
        Hold("mouse 0");
        Host.Step(2);
        Hold();
        shot = Named("Fireball(Clone)").Single();
        // 74 frames (1.23 s) after firing the shot still exists; 6 frames later (1.33 s) it is
        // gone, which brackets the 1.25 s life.
        Seconds(1.2f);
        Assert.Contains(shot, Host.objects);
        // The dead rat is at 2.5 - 3 = -0.5 and is not hit again.
        Assert.Equal(-0.5f, rat.health);
        Seconds(0.1f);
        Assert.DoesNotContain(shot, Host.objects);
        // Only the first shot explodes, so the shot that passes the rat and then expires makes no
        // second sound.
        Assert.Single(Host.sounds, "fireball explode");
    }

    [Fact]
    public void J6_melee_enemy_spots_chases_and_strikes()
    {
        var a = NewArena();
        var rat = Spawn<Behaviour_Enemy_Rat>(a, a.rat, 0, -2.2f);
        // The rat at z = -2.2 sees the player and is within reach in two frames.
        Host.Step(2);
        Assert.True(rat.playerSeen);
        Assert.True(rat.inAttackRange);
        Assert.True(Model(rat.gameObject).bools["playerSeen"]);
        rat.moveSpeedAttack = 0; // holds its ground within reach: a strike every 2 s
        // Over 4.5 s a strike every 2 s lands two hits, taking health from 10 to 8, while the
        // squeak plays only once.
        Seconds(4.5f);
        Assert.Single(Host.sounds, "rat squeak");
        Assert.Equal(8, Player(a).health);
        Assert.Contains("Attack", Model(rat.gameObject).triggers);

        rat.moveSpeedAttack = 3; // turns and follows the player, who walks off
        Hold("w");
        Seconds(1);
        Hold();
        Seconds(1);
        // The rat has followed 6 units toward +z and faces yaw 0, along the player's path.
        Assert.Equal(-2.2f + 6, rat.transform.position.z, 0.1f);
        Assert.Equal(0, Yaw(rat.gameObject), 0.01f);

        var knight = Spawn<Behaviour_Enemy_Knight>(a, a.knight, 40, 40);
        Host.Step();
        // Reads the base stats of four types in one tuple: rat health 3, small rat 1, and knight
        // 40 with speeds 1 and 5.
        Assert.Equal((3f, 1f, 40f, 1f, 5f), (rat.health_full, a.smallRat.GetComponent<Behaviour_Enemy_SmallRat>().health_full, knight.health_full, knight.moveSpeed, knight.moveSpeedAttack));
    }

    [Fact]
    public void Enemy_seen_passes_on_to_enemies_that_its_casts_hit()
    {
        var a = NewArena();
        // All three rats lie on lines through the origin; behind sits on the same diagonal as
        // front, further out.
        var front = Spawn<Behaviour_Enemy_Rat>(a, a.rat, 20, -20);
        var behind = Spawn<Behaviour_Enemy_Rat>(a, a.rat, 30, -30); // the front rat hides the player from it
        var away = Spawn<Behaviour_Enemy_Rat>(a, a.rat, -25, 25);
        // Turned 180 degrees, it faces away from the player.
        away.transform.Rotate(0, 180, 0);
        Host.Step(2);
        Assert.True(front.playerSeen);
        Assert.True(behind.playerSeen);
        Assert.False(away.playerSeen);
        // Exactly one squeak plays, though two of the three rats end up aware of the player.
        Assert.Single(Host.sounds, "rat squeak");
    }

    [Fact]
    public void Enemy_wound_stun_death_and_rising()
    {
        var a = NewArena();
        var rat = Spawn<Behaviour_Enemy_Rat>(a, a.rat, 20, -20);
        Host.Step();
        rat.stun_chance = -1; // never stunned
        // A hit from (30,-20) on the rat at (20,-20) comes from +x, so the rat turns to yaw 90 and
        // moves along x in the next frame.
        rat.HitByPlayerAttack(At(30, -20), 1);
        Assert.Equal(90, Yaw(rat.gameObject), 0.01f); // turned to the attacker
        Host.Step();
        Assert.NotEqual(0, rat.total_move_vector.x);
        rat.stun_chance = 98; // always stunned: no scan, no chase, only the fall
        rat.HitByPlayerAttack(At(30, -20), 1);
        // The stun freezes all movement for at least 0.1 s and has ended by 0.2 s.
        Seconds(0.1f);
        Assert.Equal((0f, 0f), (rat.total_move_vector.x, rat.total_move_vector.z));
        Seconds(0.1f);
        Assert.NotEqual(0, rat.total_move_vector.x);

        // A third hit of 1 takes health from 3 to 0. The rat dies, its controller and its second
        // child's collider are switched off, and without extreme mode it stays dead.
        rat.HitByPlayerAttack(At(30, -20), 1);
        Assert.False(rat.alive);
        Assert.False(Model(rat.gameObject).bools["Alive"]);
        Assert.False(rat.GetComponent<CharacterController>().enabled);
        Assert.False(rat.transform.GetChild(1).GetComponent<Collider>().enabled);
        Seconds(1);
        Assert.False(rat.alive);

        Player(a).extreme_mode_game = true; // dead enemies rise at once, each time quicker and faster
        Host.Step();
        // With extreme mode on, the rat rises in the next frame at full health 3 with stats 15,
        // 4.5 and 1.
        Assert.True(rat.alive);
        Assert.Equal(3, rat.health);
        Assert.True(rat.GetComponent<CharacterController>().enabled);
        Assert.Equal((15f, 4.5f, 1f), (rat.respawnTime, rat.moveSpeedAttack, rat.attackDelay));
        for (int i = 0; i < 10; i++) rat.Resurrect();
        // After eleven rises in all, the three values read 4, 12 and 0.5.
        Assert.Equal((4f, 12f, 0.5f), (rat.respawnTime, rat.moveSpeedAttack, rat.attackDelay));

        var smallRat = a.smallRat.GetComponent<Behaviour_Enemy_SmallRat>();
        // The small rat dies while extreme mode is already on and is alive again by 20.5 s.
        smallRat.HitByPlayerAttack(At(0, 0), 1);
        Seconds(1);
        Assert.False(smallRat.alive); // extreme mode was already on: it waits for its respawn time
        Seconds(19.5f);
        Assert.True(smallRat.alive);
    }

    [Fact]
    public void J7_goblin_throws_rocks_and_keeps_its_distance()
    {
        var a = NewArena();
        var goblin = Spawn<Behaviour_Enemy_Goblin>(a, a.goblin, 21, -21);
        Seconds(2.9f);
        Assert.True(goblin.playerSeen);
        // The goblin, about 29.7 units away, sees the player within 2.9 s and throws its first
        // rock at 3 s.
        Until(() => Named("Rock(Clone)").Length > 0);
        Assert.Equal(3, Time.time, 0.02f);
        var rock = Named("Rock(Clone)").Single();
        // The rock starts 2 units from the goblin and heads the way the goblin faces.
        Assert.Equal(2, Vector3.Distance(rock.transform.position, goblin.transform.position), 0.06f);
        Assert.Equal(goblin.transform.eulerAngles.y, Yaw(rock), 0.01f);
        // The first rock costs 1 health within 1.5 s and the next within 4 s more; meanwhile the
        // goblin settles 30 units from the player.
        Seconds(1.5f);
        Assert.Equal(9, Player(a).health);
        Seconds(4);
        Assert.Equal(8, Player(a).health);
        Assert.Equal(30, Vector3.Distance(goblin.transform.position, a.player.transform.position), 0.2f);
        Assert.Equal(2, goblin.health);
    }

    [Fact]
    public void J8_snake_cultist_spits_a_fan_of_poison()
    {
        var a = NewArena();
        var snake = Spawn<Behaviour_Enemy_SnakeCultist>(a, a.snake, 0, -7);
        // The snake, 7 units away, spits nothing for 4 s, then five globs within two frames.
        Seconds(4);
        Assert.Empty(Named("Poison(Clone)"));
        Host.Step(2);
        var globs = Named("Poison(Clone)");
        Assert.Equal(5, globs.Length);
        for (int i = 0; i < 5; i++)
        {
            // Maps the difference in yaw into -180 to 180: a glob at 315 from a snake at 0 gives
            // (315 + 540) % 360 - 180 = -45.
            float turn = (Yaw(globs[i]) - Yaw(snake.gameObject) + 540) % 360 - 180;
            // The expected turns step by 22.5: -45, -22.5, 0, 22.5 and 45.
            Assert.Equal(-45 + 22.5f * i, turn, 0.5f);
        }
        // The outer globs start 4 apart, and the snake closes to between 4.5 and 5.5 units from
        // the player.
        Assert.Equal(4, Vector3.Distance(globs[0].transform.position, globs[4].transform.position), 0.1f);
        Assert.InRange(Vector3.Distance(snake.transform.position, a.player.transform.position), 4.5f, 5.5f);
        Assert.Equal(10, snake.health);
    }

    [Fact]
    public void J9_wizard_fires_a_row_of_missiles_and_stays_dead()
    {
        var a = NewArena();
        // Placed rather than spawned, so no player reference is set here.
        var wizard = Place<Behaviour_Enemy_Wizard>(a, a.wizard, 35, -35);
        Seconds(1.5f);
        Assert.Empty(Named("MagicMissile(Clone)"));
        Host.Step(2);
        var missiles = Named("MagicMissile(Clone)");
        // Five missiles form a row 16 wide, all parallel to the wizard's facing; a second row of
        // five follows after 1.5 s.
        Assert.Equal(5, missiles.Length);
        Assert.Equal(16, Vector3.Distance(missiles[0].transform.position, missiles[4].transform.position), 0.1f);
        Assert.All(missiles, m => Assert.Equal(Yaw(a.wizard), Yaw(m), 0.01f));
        Seconds(1.5f);
        Assert.Equal(10, Named("MagicMissile(Clone)").Length);
        Assert.Equal(50, Vector3.Distance(wizard.transform.position, a.player.transform.position), 0.2f);
        Assert.Equal(20, wizard.health);

        // 20 damage matches its full health. Extreme mode does not raise it, and it logs Wz.
        wizard.HitByPlayerAttack(At(0, 0), 20);
        Player(a).extreme_mode_game = true;
        Host.Step();
        Assert.False(wizard.alive);
        Assert.Contains("Wz", Host.logs);
    }

    [Fact]
    public void J10_cultist_aims_a_volley_at_the_player_and_stays_dead()
    {
        var a = NewArena();
        var cultist = Place<Behaviour_Enemy_Cultist>(a, a.cultist, -35, -35);
        Seconds(2.5f);
        Host.Step(2);
        var missiles = Named("MagicMissile(Clone)");
        Assert.Equal(5, missiles.Length);
        // Extending each missile's forward by its distance to the player must land within 0.05 of
        // the player, so every missile is aimed at it.
        foreach (var m in missiles)
            Assert.Equal(0, Vector3.Distance(m.transform.position + m.transform.forward * Vector3.Distance(m.transform.position, a.player.transform.position), a.player.transform.position), 0.05f);
        Assert.Equal(240, cultist.health);
        cultist.HitByPlayerAttack(At(0, 0), 240);
        Player(a).extreme_mode_game = true;
        Host.Step();
        Assert.False(cultist.alive);
        Assert.Contains("Wz", Host.logs);
    }

    /// <summary>
    /// Makes a copy of the prefab at (x, 1, z), turned by yaw, with no thrower set.
    /// </summary>
    static GameObject Throw(GameObject prefab, float x, float z, float yaw)
    {
        var p = Object.Instantiate(prefab);
        p.transform.position = At(x, z);
        p.transform.Rotate(0, yaw, 0);
        return p;
    }

    [Fact]
    public void J11_enemy_projectiles_fly_hurt_the_player_and_explode()
    {
        var a = NewArena();
        Host.Step();
        // Turned -90, the rock heads toward -x, at the player near the origin.
        var rock = Throw(a.rock, 20, 0, -90);
        var poison = Throw(a.poison, 0, 14, 180); // through the message zone, which it ignores
        var missile = Throw(a.missile, -20, -3, 180); // at the tower
        Seconds(0.2f);
        // From 0.2 s of flight: the rock covers 5 units (25/s) while rising to 1.3-1.4, the poison
        // 2 units (10/s) flat at y = 1, and the missile 4 units (20/s) while drifting off its x.
        Assert.Equal(15, rock.transform.position.x, 0.05f);
        Assert.InRange(rock.transform.position.y, 1.3f, 1.4f);
        Assert.Equal(12, poison.transform.position.z, 0.05f);
        Assert.Equal(1, poison.transform.position.y, 0.001f);
        Assert.Equal(-7, missile.transform.position.z, 0.05f);
        Assert.NotEqual(-20, missile.transform.position.x);

        // At 0.4 s the missile's scale is 0.6.
        Seconds(0.2f);
        Assert.Equal(0.6f, missile.transform.localScale.x, 0.001f); // grew 1.2x
        Seconds(0.45f);
        // At 0.85 s the rock is falling, one hit has landed, and the missile is gone.
        Assert.True(rock.GetComponent<Rock>()._vertSpeed < 0); // arcs down
        Assert.Equal(9, Player(a).health);
        Assert.DoesNotContain(missile, Host.objects);
        Seconds(0.5f);
        // By 1.35 s the rock is gone and a second hit has landed; by 1.55 s the poison glob is
        // gone as well.
        Assert.DoesNotContain(rock, Host.objects);
        Assert.Equal(8, Player(a).health);
        Seconds(0.2f);
        Assert.DoesNotContain(poison, Host.objects);
    }

    [Fact]
    public void J12_villager_spots_the_player_turns_when_wounded_and_dies()
    {
        var a = NewArena();
        var npc = Place<Behaviour_NPC>(a, a.villager, 0, -1.8f);
        npc.do_not_wander = true;
        Seconds(3);
        // The villager 1.8 units away sees the player, gasps once and is in range within 3 s, yet
        // does no damage and does not move.
        Assert.Single(Host.sounds, "villager gasp");
        Assert.True(npc.inAttackRange);
        Assert.Equal(10, Player(a).health); // its attack does no harm
        Assert.Equal(-1.8f, npc.transform.position.z, 0.01f);

        npc.transform.position = At(5, 5);
        npc.transform.Rotate(0, 180, 0);
        npc.playerSeen = false;
        // Hit from the origin while at (5,5) facing away, it loses 1 of its 3 health, notices the
        // player and turns along (-5,-5), which is yaw 225.
        npc.HitByPlayerAttack(At(0, 0), 1);
        Assert.Empty(Host.errors);
        Assert.Equal(2, npc.health);
        Assert.True(npc.playerSeen);
        Assert.Equal(225, Yaw(a.villager), 0.01f);
        // 2 more damage kills it; extreme mode raises it the next frame with respawn time 10.
        npc.HitByPlayerAttack(At(0, 0), 2);
        Assert.False(npc.alive);
        Assert.False(npc.GetComponent<CharacterController>().enabled);
        Player(a).extreme_mode_game = true;
        Host.Step();
        Assert.True(npc.alive);
        Assert.Equal(10, npc.respawnTime);

        npc.do_not_wander = false; // wanders off with random turns
        npc.transform.position = At(-30, 30);
        Seconds(9);
        // Wandering takes it more than 1 unit from (-30,30) within 9 s.
        Assert.True(Vector3.Distance(npc.transform.position, At(-30, 30)) > 1);
        Seconds(11); // the wait of its death ends without a second rise
        Assert.Equal(10, npc.respawnTime);
    }

    [Fact]
    public void J13_camera_views_turning_sensitivity_and_map()
    {
        var a = NewArena();
        Host.Step();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The default third-person view sits at (0,16,-13), with the cursor locked.
        Assert.Equal(new Vector3(0, 16, -13), a.camera.transform.position);
        Host.Hold(0, 1, "f"); // first person, the mouse pitching the view as far as 45 degrees
        Seconds(1);
        Assert.Equal(new Vector3(0, 2, 0), a.camera.transform.position);
        // The pitch stops at 45 degrees; eulerAngles reads -45 as 315.
        Assert.Equal(315, a.camera.transform.eulerAngles.x, 0.01f);
        // Each press of f moves to the next view: first person, (0,6,-7), (0,31,10), then back to
        // the default.
        Hold("f");
        Host.Step();
        Assert.Equal(new Vector3(0, 6, -7), a.camera.transform.position);
        Hold("f");
        Host.Step();
        Assert.Equal(new Vector3(0, 31, 10), a.camera.transform.position);
        Hold("f");
        Host.Step();
        Assert.Equal(new Vector3(0, 16, -13), a.camera.transform.position);

        Host.Hold(1, 0); // the mouse turns the player, 3 degrees a frame
        Seconds(0.5f);
        Assert.Equal(90, Yaw(a.player), 0.01f);
        // After a 90 degree turn, the camera's offset of -13 behind the player lies along x.
        Assert.Equal(-13, a.camera.transform.position.x, 0.01f);

        // l raises the sensitivity level from the default 4 and wraps from 6 to 1.
        Hold("l");
        Host.Step();
        Assert.Contains("Sensitivity: 5/6", Host.labels[0]);
        Hold("l");
        Host.Step();
        Hold("l");
        Host.Step();
        Assert.Contains("Sensitivity: 1/6", Host.labels[0]);
        Host.Hold(1, 0); // a quarter of the default level's turn
        Seconds(0.5f);
        // Level 1 turns 0.75 degrees a frame: 90 + 30 × 0.75 = 112.5.
        Assert.Equal(112.5f, Yaw(a.player), 0.01f);

        // m toggles a map view 350 up, looking straight down; pressing m again returns the camera
        // to y 16.
        Hold("m");
        Host.Step();
        Assert.Equal(350, a.camera.transform.position.y, 0.01f);
        Assert.Equal(90, a.camera.transform.eulerAngles.x, 0.1f);
        Hold("m");
        Host.Step();
        Assert.Equal(16, a.camera.transform.position.y, 0.01f);
    }

    [Fact]
    public void J14_camera_sees_what_blocks_it_and_sees_through_what_it_enters()
    {
        var a = NewArena();
        var rotate = a.camera.GetComponent<Rotate>();
        var tower = a.tower.GetComponent<Renderer>().material;
        // At (-20,0) the tower stands between the camera and the player, so the camera's cast hits
        // it and the camera shifts upward.
        a.player.transform.position = At(-20, 0);
        Host.Step();
        Assert.True(rotate.upshifting);
        Assert.Same(a.tower.transform, rotate.upshift_hit.transform);
        Hold("w");
        // Walking forward takes the camera into the tower, which drops to alpha 0.1, then returns
        // to full once the camera is clear and no longer upshifting.
        Seconds(0.25f);
        Assert.Equal(0.1f, tower.color.a);
        Seconds(0.5f);
        Assert.False(rotate.upshifting);
        Assert.Equal(1, tower.color.a);

        // Once tagged Ignore, the tower stays opaque while the player walks back.
        a.tower.tag = "Ignore";
        Hold("s");
        Seconds(1.5f);
        Assert.Equal(1, tower.color.a);
    }

    [Fact]
    public void J15_hud_shows_health_sensitivity_time_and_a_message()
    {
        var a = NewArena();
        Seconds(2.1f);
        // The single line shows time 2 at 2.1 s, counting whole seconds only.
        Assert.Equal(new[] { "Health: 10. Sensitivity: 4/6. Time: 2" }, Host.labels);
        a.gui.GetComponent<myGUI>().DisplayMessage("Hello");
        Host.Step();
        Assert.Equal("Hello", Host.labels[1]);
    }

    [Fact]
    public void J16_message_zone_shows_its_text_and_clears_it_after_leaving()
    {
        var a = NewArena();
        var text = a.zone.GetComponent<MessageTrigger>().text0;
        // Walking forward for 0.75 s enters the zone. Its text stays for 1 s after the player
        // backs out and is gone 1.8 s later.
        Hold("w");
        Seconds(0.75f);
        Assert.Equal(text, Host.labels[1]);
        Hold("s");
        Seconds(1);
        Assert.Equal(text, Host.labels[1]);
        Seconds(1.8f);
        Assert.Single(Host.labels);

        // A timed message lasts exactly the 1 s it was given.
        a.player.GetComponent<MessageTrigger>().DisplayMessage("For a while", 1);
        Host.Step();
        Assert.Equal("For a while", Host.labels[1]);
        Seconds(1);
        Assert.Single(Host.labels);
    }

    [Fact]
    public void Message_zone_leaves_a_newer_message_alone()
    {
        var a = NewArena();
        Hold("w");
        Seconds(0.75f);
        Hold("s");
        Seconds(1);
        a.gui.GetComponent<myGUI>().DisplayMessage("Newer");
        // The zone's clearing after the player leaves does not remove a message shown later.
        Seconds(2);
        Assert.Equal("Newer", Host.labels[1]);
    }

    [Fact]
    public void J17_plate_opens_its_door_once_and_only_for_the_player()
    {
        var a = NewArena();
        var door = a.door.GetComponent<Behaviour_Door>();
        // A villager standing at z = -10 does not open the door.
        var villager = Place<Behaviour_NPC>(a, a.villager, 0, -10);
        villager.do_not_wander = true;
        Seconds(0.5f);
        Assert.False(door.open0);
        a.villager.SetActive(false);

        // The player backs onto the plate from z = -8.6; the plate flattens to 0.02 and clicks.
        a.player.transform.position = At(0, -8.6f);
        Hold("s");
        Host.Step(2);
        Hold();
        Host.Step();
        Assert.Equal(0.02f, a.plate.transform.localScale.y, 0.0001f);
        Assert.Contains("plate click", Host.sounds);
        Seconds(0.5f);
        // The door swings from its start down to 270 in about 1.5 s.
        Assert.InRange(Yaw(a.door), 309, 315);
        Seconds(1);
        Assert.Equal(270, Yaw(a.door), 1.6f);
        Hold("w"); // off the plate and on again
        Seconds(0.25f);
        Hold("s");
        Seconds(0.75f);
        Hold();
        Seconds(1);
        Assert.Equal(0.02f, a.plate.transform.localScale.y, 0.0001f);
        // Stepping off and back on keeps the plate down, with no new click or creak.
        Assert.Single(Host.sounds, "plate click");
        Assert.Equal(270, Yaw(a.door), 1.6f);
        Assert.Single(Host.sounds, "door creak");
    }

    [Fact]
    public void J18_lava_and_poison_stream_hurt_while_the_player_stands_in_them()
    {
        var a = NewArena();
        var player = Player(a);
        // Lava at x = 8 costs 3 health in 0.8 s, the poison stream at x = -8 another 2 in 1 s, and
        // the origin nothing.
        a.player.transform.position = At(8, 0);
        Seconds(0.8f);
        Assert.Equal(7, player.health);
        a.player.transform.position = At(-8, 0);
        Seconds(1);
        Assert.Equal(5, player.health);
        a.player.transform.position = At(0, 0);
        Seconds(1);
        Assert.Equal(5, player.health);
    }

    [Fact]
    public void J19_powerups_work_once_and_only_for_the_player()
    {
        var a = NewArena();
        Host.Step();
        var player = Player(a);
        var attack = a.player.GetComponent<Attack>();
        // Health starts at 3, so the gain back to 10 shows in the end.
        player.health = 3;
        var colours = new[] { Color.white, Color.green, Color.blue, Color.yellow };
        for (int type = 0; type < 4; type++)
        {
            var p = Object.Instantiate(a.powerup).GetComponent<Powerup>();
            p.player0 = a.player;
            p.powerup_type = type;
            p.transform.position = a.player.transform.position;
            // Each powerup placed on the player is taken in the next frame: the light turns its
            // colour, the mesh is hidden and the first child is switched off.
            Host.Step();
            Assert.Equal(colours[type], a.light.color);
            Assert.False(p.GetComponent<MeshRenderer>().enabled);
            Assert.False(p.transform.GetChild(0).gameObject.activeSelf);
            // A second touch by direct call, then moving the powerup away, must change nothing
            // more.
            p.OnTriggerEnter(a.player.GetComponent<Collider>());
            p.transform.position = At(50, 50);
            Seconds(0.2f);
        }
        // One powerup of each type leaves attack delay 0.5 × 0.67, health 10, damage_mod 1 and
        // speed_mod 2, with four sounds rather than eight.
        Assert.Equal((0.5f * 0.67f, 10f, 1f, 2f), (attack.attackDelay, player.health, attack.damage_mod, attack.speed_mod));
        Assert.Equal(4, Host.sounds.Count(s => s == "powerup"));

        var unused = Object.Instantiate(a.powerup).GetComponent<Powerup>();
        unused.player0 = a.player;
        // Placed at the villager, the powerup stays visible, since only the player takes it.
        unused.transform.position = a.villager.transform.position;
        Host.Step(2);
        Assert.True(unused.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void J20_dungeon_master_hides_its_enemies_then_wakes_a_type_each_wave()
    {
        var a = NewArena(waves: true);
        // The first frame hides 14 enemies at set points: 4 rats, 4 goblins, 3 snake cultists and
        // 3 knights.
        Host.Step();
        var groups = new[] { "Rat(Clone)", "Goblin(Clone)", "SnakeCultist(Clone)", "Knight(Clone)" }.Select(Named).ToArray();
        Assert.Equal(new[] { 4, 4, 3, 3 }, groups.Select(g => g.Length));
        Assert.All(groups.SelectMany(g => g), e => Assert.False(e.activeSelf));
        Assert.Equal(new Vector3(40, 4, -16), groups[0][0].transform.position);
        Assert.Equal(new Vector3(-12, 4, 40), groups[3][0].transform.position);
        Assert.Equal(new Vector3(8, 4, -40), groups[1][3].transform.position);
        Assert.Equal(new Vector3(-40, 4, 4), groups[2][2].transform.position);
        // For an enemy that faces the player, one step along its forward is exactly 1 unit closer.
        Assert.All(groups.SelectMany(g => g), e => Assert.Equal(Vector3.Distance(e.transform.position, a.player.transform.position) - 1, // facing the player
            Vector3.Distance(e.transform.position + e.transform.forward, a.player.transform.position), 0.01f));

        // The next frame starts a wave: extreme mode turns on, the rats wake, the goblins stay
        // hidden, and one powerup of type 0, 2 or 3 appears with x from -10 to 9.
        Host.Step();
        Assert.Contains(Host.logs, l => l.StartsWith("Wave starting at "));
        Assert.True(Player(a).extreme_mode_game);
        Assert.All(groups[0], e => Assert.True(e.activeSelf));
        Assert.All(groups[1], e => Assert.False(e.activeSelf));
        var first = Named("Powerup(Clone)").Single();
        Assert.InRange(first.transform.position.x, -10, 9);
        Assert.Contains(first.GetComponent<Powerup>().powerup_type, new[] { 0, 2, 3 });

        Host.Step(2);
        // Killing every rat wakes the goblins within 12 s and adds a powerup beside the player.
        foreach (var rat in groups[0]) rat.GetComponent<Behaviour_Enemy>().HitByPlayerAttack(At(0, 0), 3);
        Seconds(12);
        Assert.All(groups[1], e => Assert.True(e.activeSelf));
        var powerups = Named("Powerup(Clone)");
        Assert.Equal(3, powerups.Length); // a wave's own, and one beside the player for the rats all dead
        Assert.Single(powerups, p => Vector3.Distance(p.transform.position, a.player.transform.position) < 4.5f);
    }

    [Fact]
    public void J21_level_exit_shows_the_time_dims_the_light_and_loads_the_next_scene()
    {
        var a = NewArena();
        Host.Step();
        a.player.transform.position = At(0, 30);
        // Reaching z = 30 shows the exit message with the time. The light goes to 0.5, then 1
        // after 1.5 s, then 100.5 after 3 s, and the next scene loads only after 3.1 s.
        Host.Step(2);
        Assert.StartsWith("Screams in the distance - the village is under attack! Time: ", Host.labels[1]);
        Assert.Equal(0.5f, a.light.intensity);
        Seconds(1.5f);
        Assert.Equal(1, a.light.intensity);
        Seconds(1.5f);
        Assert.Equal(100.5f, a.light.intensity);
        Assert.Null(Host.scene);
        Seconds(0.1f);
        Assert.Equal("LevelVillageAttack", Host.scene);
    }

    [Fact]
    public void J22_return_trigger_turns_on_extreme_mode_and_the_dead_rise()
    {
        var a = NewArena();
        Host.Step();
        var smallRat = a.smallRat.GetComponent<Behaviour_Enemy_SmallRat>();
        // The small rat dies while extreme mode is off and stays dead.
        smallRat.HitByPlayerAttack(At(0, 0), 1);
        Seconds(1);
        Assert.False(Player(a).extreme_mode_game);
        Assert.False(smallRat.alive);
        // Entering the trigger at z = 20 turns extreme mode on and raises the dead at once.
        a.player.transform.position = At(0, 20);
        Host.Step(2);
        Assert.True(Player(a).extreme_mode_game);
        Assert.True(smallRat.alive);
        Seconds(19.5f); // the wait of its first death ends without a second rise
        Assert.Equal(15, smallRat.respawnTime);
    }

    [Fact]
    public void J23_scene_controller_logs_its_flag_every_frame()
    {
        var a = NewArena();
        Host.Step(3);
        // Debug.Log keeps repeated lines in Host.logs though it prints them only once, so three
        // frames give a count of three False lines.
        Assert.Equal(3, Host.logs.Count(l => l == "False"));
        a.sceneController.GetComponent<SceneController>().extreme_mode = true;
        Host.Step();
        Assert.Equal("True", Host.logs.Last());
    }

    [Fact]
    public void J24_blood_pool_lies_flat_and_red_under_a_creature()
    {
        var a = NewArena();
        Host.Step();
        foreach (var creature in new MonoBehaviour[] { a.smallRat.GetComponent<Behaviour_Enemy>(), a.villager.GetComponent<Behaviour_NPC>() })
        {
            // Both creature types build the pool the same way: 2 wide, 0.01 thick, 1 below the
            // creature, red, and with its collider off.
            var pool = creature is Behaviour_NPC npc ? npc.makeBloodPool(2) : ((Behaviour_Enemy)creature).makeBloodPool(2);
            Assert.Equal(new Vector3(2, 0.01f, 2), pool.transform.localScale);
            Assert.False(pool.GetComponent<Collider>().enabled);
            Assert.Equal(creature.transform.position.y - 1, pool.transform.position.y, 0.001f);
            Assert.Equal(Color.red, pool.GetComponent<Renderer>().material.color);
            Assert.Contains(pool, Host.objects);
        }
    }
}
