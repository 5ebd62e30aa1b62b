using UnityEngine;

/// <summary>
/// One arena with every script of src/, set up the way the scripts expect, as a scene would in Unity.
/// Plain boxes stand in for art and blank clips for sounds. The player starts at the centre facing +z.
/// </summary>
public class Arena
{
    public GameObject floor, player, camera, gui, master, powerup;
    public GameObject fireball, rock, poison, missile, rat, goblin, snake, knight;
    public GameObject wizard, cultist, smallRat, villager, door, plate, lava, stream, zone, tower, exit, startReturn, sceneController;
    public Light light;

    public Arena(int seed = 0)
    {
        Host.Reset(seed);
        floor = Box("Floor", 0, -10, 0, 200, 20, 200);
        light = new GameObject("Light").AddComponent<Light>();
        gui = new GameObject("GUI");

        player = new GameObject("Player");
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<Behaviour_Player>().lighting0 = light;
        player.AddComponent<MessageTrigger>().myGUI = gui;
        player.AddComponent<AudioSource>();
        Child(player, new GameObject("Model")).AddComponent<Animator>();
        camera = Child(player, new GameObject("Camera"));
        camera.AddComponent<BoxCollider>().isTrigger = true;
        camera.AddComponent<Rotate>().player0 = player;
        var connection = camera.AddComponent<CameraConnection>();
        connection.player0 = player;
        connection.camera0 = camera.AddComponent<Camera>();
        gui.AddComponent<myGUI>().player0 = player;

        // Prefabs: kept out of the scene, copied by the scripts.
        fireball = Prefab(Ball("Fireball", true));
        var shot = fireball.AddComponent<Fireball2>();
        shot.light0 = Child(fireball, new GameObject("Glow")).AddComponent<Light>();
        shot.snd_clip_shoot = Clip("fireball shoot");
        shot.snd_clip_explode = Clip("fireball explode");
        player.AddComponent<Attack>().prefab_Fireball = fireball;
        rock = Projectile<Rock>("Rock");
        poison = Projectile<Poison>("Poison");
        missile = Projectile<MagicMissile>("MagicMissile");
        rat = Prefab(Enemy<Behaviour_Enemy_Rat>("Rat", 0, 0, 0, "rat squeak").gameObject);
        goblin = Enemy<Behaviour_Enemy_Goblin>("Goblin", 0, 0, 0, "goblin cackle").gameObject;
        goblin.GetComponent<Behaviour_Enemy_Goblin>().prefab_Rock = rock;
        Prefab(goblin);
        snake = Enemy<Behaviour_Enemy_SnakeCultist>("SnakeCultist", 0, 0, 0, "snake hiss").gameObject;
        snake.GetComponent<Behaviour_Enemy_SnakeCultist>().prefab_Poison = poison;
        Prefab(snake);
        knight = Prefab(Enemy<Behaviour_Enemy_Knight>("Knight", 0, 0, 0, "knight shout").gameObject);
        powerup = Prefab(Box("Powerup", 0, 1, 0, 1, 1, 1, true));
        powerup.tag = "Powerup";
        powerup.AddComponent<Powerup>().snd_clip = Clip("powerup");
        powerup.AddComponent<AudioSource>();
        Child(powerup, new GameObject("Sparkle"));

        var waves = (master = new GameObject("DungeonMaster")).AddComponent<DungeonMaster>();
        waves.player = player;
        waves.powerup = powerup;
        waves.Enemy_Rat = rat;
        waves.Enemy_Goblin = goblin;
        waves.Enemy_SnakeCultist = snake;
        waves.Enemy_Knight = knight;

        // Placed in the arena; the two casters face away until they are hit.
        var w = Enemy<Behaviour_Enemy_Wizard>("Wizard", 30, 60, 90, "wizard chant");
        w.prefab_MagicMissile = missile;
        wizard = w.gameObject;
        var c = Enemy<Behaviour_Enemy_Cultist>("Cultist", -30, 60, -90, "cultist chant");
        c.prefab_MagicMissile = missile;
        cultist = c.gameObject;
        smallRat = Enemy<Behaviour_Enemy_SmallRat>("SmallRat", 12, 20, 90, "small rat squeak").gameObject;
        villager = Body("Villager", -12, 20, 0);
        var npc = villager.AddComponent<Behaviour_NPC>();
        npc.player = player;
        npc.snd_clip = Clip("villager gasp");

        door = Box("Door", 0, 3, -16, 4, 6, 0.5f);
        door.AddComponent<Behaviour_Door>().snd_clip = Clip("door creak");
        door.AddComponent<AudioSource>();
        plate = Box("Plate", 0, 0.1f, -10, 2, 0.2f, 2, true);
        var press = plate.AddComponent<Trigger_Door_1>();
        press.door1 = door;
        press.snd_clip_trigger = Clip("plate click");
        plate.AddComponent<AudioSource>();
        lava = Box("Lava", 8, 0.1f, 0, 3, 0.2f, 3, true);
        lava.AddComponent<Trigger_Lava>();
        stream = Box("PoisonStream", -8, 0.1f, 0, 3, 0.2f, 3, true);
        stream.AddComponent<Trigger_PoisonStream>();
        zone = Box("MessageZone", 0, 1, 8, 4, 2, 2, true);
        zone.tag = "MessageTrigger";
        var message = zone.AddComponent<MessageTrigger>();
        message.myGUI = gui;
        message.text0 = "Beware: the dead do not rest here.";
        tower = Box("Tower", -20, 10, -10, 2, 20, 2);
        startReturn = Box("StartReturn", 0, 1, 20, 4, 2, 2, true);
        startReturn.AddComponent<Trigger_StartReturn>().player = player;
        exit = Box("Exit", 0, 1, 30, 4, 2, 2, true);
        var end = exit.AddComponent<EndLevel>();
        end.lighting0 = light;
        end.player0 = player;
        end.myGUI = gui;
        end.toLevel = 1;
        sceneController = new GameObject("SceneController");
        sceneController.AddComponent<SceneController>();
    }

    public static GameObject Box(string name, float x, float y, float z, float sx, float sy, float sz, bool trigger = false)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        Place(go, name, x, y, z, sx, sy, sz);
        go.GetComponent<Collider>().isTrigger = trigger;
        return go;
    }

    static GameObject Ball(string name, bool trigger)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        Place(go, name, 0, 0, 0, 1, 1, 1);
        go.GetComponent<Collider>().isTrigger = trigger;
        go.AddComponent<AudioSource>();
        return go;
    }

    static void Place(GameObject go, string name, float x, float y, float z, float sx, float sy, float sz)
    {
        go.name = name;
        go.transform.position = new Vector3(x, y, z);
        go.transform.localScale = new Vector3(sx, sy, sz);
    }

    static GameObject Child(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent.transform);
        child.transform.position = parent.transform.position;
        return child;
    }

    static GameObject Prefab(GameObject go)
    {
        Host.Prefab(go);
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    GameObject Projectile<T>(string name) where T : EnemyProjectile
    {
        var go = Prefab(Ball(name, true));
        go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        go.tag = "Projectile";
        go.AddComponent<T>();
        return go;
    }

    // A creature standing on the floor, turned by facing degrees: child 0 a model with an Animator, child 1 its weapon.
    GameObject Body(string name, float x, float z, float facing)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 1, z);
        go.transform.Rotate(0, facing, 0);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<CharacterController>();
        go.AddComponent<AudioSource>();
        Child(go, new GameObject("Model")).AddComponent<Animator>();
        var weapon = Child(go, Box("Weapon", 0, 0, 0, 0.4f, 0.4f, 0.4f, true));
        weapon.tag = "Ignore";
        return go;
    }

    T Enemy<T>(string name, float x, float z, float facing, string sound) where T : Behaviour_Enemy
    {
        var go = Body(name, x, z, facing);
        go.tag = "Enemy";
        var enemy = go.AddComponent<T>();
        enemy.player = player;
        enemy.snd_clip = Clip(sound);
        return enemy;
    }
}
