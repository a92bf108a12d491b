// Stand-in for the game's scenes: builds in code only the objects and components that src/ looks
// up, with placeholder sizes and lengths and no art. 0 title, 1 and 2 the ride, 3 game over.
using UnityEngine;

public static class Levels
{
    public static void Build(int level)
    {
        // Any number but 0 and 3, even one with no scene, builds the ride, where Unity would
        // report an unknown level instead of loading one.
        if (level == 0)
        {
            Title();
        }
        else if (level == 3)
        {
            new GameObject("GameOver").AddComponent<SkaterOver>();
        }
        else
        {
            Ride();
        }
    }

    private static void Title()
    {
        GameObject global = new GameObject("GlobalOb");
        Sound(global, "press", 0.3f);
        global.AddComponent<RidderGlobalVar>();
        new GameObject("Title").AddComponent<StartGame>();
        GameObject character = new GameObject("Character");
        exSprite sprite = character.AddComponent<exSprite>();
        sprite.spanim = character.AddComponent<exSpriteAnimation>();
        sprite.spanim.AddClip("Idle", 1, "PlaySpriteAnim", "Wave");
        sprite.spanim.AddClip("Wave", 1, "PlaySpriteAnim", "Idle");
        sprite.spanim.Play("Idle");
        character.AddComponent<Player>().character = sprite;
    }

    private static void Ride()
    {
        GameObject camera = Put("Main Camera", 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<SkaterCamera>();

        GameObject role = Put("Role", 100, 50);
        role.AddComponent<Rigidbody>();
        Box(role, 0, 0, 60, 100, false);
        exSpriteAnimation ride = role.AddComponent<exSpriteAnimation>();
        ride.AddClip("RideIdle", 1);
        ride.AddClip("RideForce", 0.5f, "ForceOver");
        SkaterControl control = role.AddComponent<SkaterControl>();
        control.mCurrenObj = Ground("Coder1", 0);
        control.SecondOjb = Ground("Coder2", 19500);

        Put("Dust", 0, 0).AddComponent<exSpriteAnimation>().AddClip("Dust", 0.5f);
        Sound(Put("bg", 0, 0), "bg", 60);
        foreach (string name in new string[] { "land", "press", "eat", "dead", "jump" })
        {
            Sound(Put(name, 0, 0), name, 0.3f);
        }
        for (int n = 1; n <= 3; n++)
        {
            GameObject coin = Put("GoldCoin" + n, 200 + 400 * n, 50);
            Box(coin, 0, 0, 40, 40, true);
            coin.AddComponent<exSpriteAnimation>().AddClip("EatCoin", 0.3f, "ShowEffect");
            coin.AddComponent<SpAnimEventHandle>().fx = coin.AddComponent<ParticleEmitter>();
        }
        Box(Put("Rock", 5000, 50), 0, 0, 100, 100, false);

        GameObject wheel = Put("Wheel", 0, 0);
        wheel.AddComponent<WheelCollider>();
        wheel.AddComponent<Wheel>();
    }

    private static GameObject Put(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    private static void Box(GameObject go, float x, float y, float width, float height, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(x, y, 0);
        box.size = new Vector3(width, height, 0);
        box.isTrigger = trigger;
    }

    // A ground segment on layer 9, its object at its left edge and its top at 0.
    private static GameObject Ground(string name, float x)
    {
        GameObject ground = Put(name, x, 0);
        ground.layer = 9;
        Box(ground, 9750, -50, 19500, 100, false);
        return ground;
    }

    private static void Sound(GameObject go, string clip, float length)
    {
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.clip = clip;
        audio.length = length;
    }
}
