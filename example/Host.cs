// The engine host's part, not a rebuilt engine: builds a level's objects on every scene load, runs frames,
// presses controls and sends trigger and collision messages, from commands read on standard input.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Load("Menu");
        Console.WriteLine(Status());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Run(line) ?? Status());
            }
            catch (FormatException)
            {
                Console.WriteLine("not a number: " + line);
            }
        }
        if (quit)
        {
            Console.WriteLine("the game quit");
        }
    }

    /// <summary>Loads a scene; the host builds its layout, as on every load, and runs one frame.</summary>
    public static void Load(string scene)
    {
        // Taking the handler off before adding it again keeps it subscribed once, however many
        // times Load is called; two subscriptions would build every object twice on each load.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Every load rebuilds the layout, then runs one frame so that each new script's Start runs
    /// before the next command.
    /// </summary>
    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Build();
        Engine.Frame();
    }

    /// <summary>Runs frames of 1/60 s for that many seconds.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is rounded from seconds times 60 and checked again on each pass:
        // Wait(0.5) runs 30 frames, Wait(1.1) 66, and Wait(0.01) rounds 0.6 up to 1 frame.
        for (int frame = 0; frame < Math.Round(seconds * 60f); frame++)
        {
            Engine.Frame();
        }
    }

    /// <summary>Sends OnTriggerEnter, OnTriggerExit or OnControllerColliderHit with the object to character A or B.</summary>
    public static string Send(string message, string objectName, string perso)
    {
        // Characters are named "Personnage " plus a letter, so perso is "A" or "B".
        GameObject other = GameObject.Find(objectName), character = GameObject.Find("Personnage " + perso);
        if (other == null || character == null)
        {
            return "unknown object: " + objectName + " " + perso;
        }
        // OnControllerColliderHit gets a ControllerColliderHit that holds the other object, while
        // the two trigger messages get that object's Collider component, as Unity passes them.
        character.SendMessage(message, message == "OnControllerColliderHit" ? new ControllerColliderHit { gameObject = other } : other.GetComponent<Collider>());
        return null;
    }

    /// <summary>Runs one command: null when done, else the line that reports it.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so runs of spaces split like one: "wait  1" gives two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // Only enter, exit and hit map to a message; any other command leaves message null, so it
        // can reach the Send branch only through these three words.
        string message = command switch { "enter" => "OnTriggerEnter", "exit" => "OnTriggerExit", "hit" => "OnControllerColliderHit", _ => null };
        if (command == "load" && words.Length > 1)
        {
            // A scene name may contain spaces, so every word after the command is joined: "load
            // Level 2" loads "Level 2".
            Load(string.Join(" ", words[1..]));
        }
        else if (command == "press" && (words.Length == 2 || words.Length == 4))
        {
            // Two words press the control with a default Vector2; four words add x and y, as in
            // "press <Gamepad>/leftStick 1 0". A number that fails to parse throws the
            // FormatException that Main catches.
            InputAction.Press(words[1], words.Length == 4 ? new Vector2(float.Parse(words[2]), float.Parse(words[3])) : default);
        }
        else if (command == "wait" && words.Length == 2)
        {
            Wait(float.Parse(words[1]));
        }
        else if (message != null && words.Length > 2)
        {
            // The last word names the character and the words between it and the command name the
            // object: "enter END A A" sends OnTriggerEnter with "END A" to character A.
            return Send(message, string.Join(" ", words[1..^1]), words[^1]);
        }
        else
        {
            // This also catches a known command with the wrong word count, such as "wait" on its
            // own or an empty line.
            return "unknown command: " + line;
        }
        return null;
    }

    /// <summary>
    /// Builds the one-line report from objects that Build creates on every load, so it depends on
    /// Carre Noir, Lava and both characters being present and active.
    /// </summary>
    public static string Status()
    {
        AudioSource music = SoundManager.Instance.sourceMusique;
        // Find skips inactive objects, so pause reads "off" while the pause camera is inactive;
        // otherwise it names whichever of the Continue and Exit buttons wears the "choose"
        // material.
        string pause = GameObject.Find("Pause Camera") == null ? "off"
            : GameObject.Find("Continue").GetComponent<MeshRenderer>().material.name == "choose" ? "Continue" : "Exit";
        return $"scene={SceneManager.GetActiveScene().name}; A={Perso("A")}; B={Perso("B")}; dead={playerController.isDie}; "
            + $"deaths={GameManager.deathsCount}; hard={GameManager.isHard}; timeScale={Time.timeScale}; pause={pause}; "
            + $"music={music.clip?.name} {music.volume:0.00}; fade={GameObject.Find("Carre Noir").GetComponent<Animator>().state}; "
            + $"lava={GameObject.Find("Lava").GetComponent<BoxCollider>().size.x}; cursor={(Cursor.visible ? "visible" : "hidden")}";
    }

    /// <summary>
    /// Formats position with at most two decimals, then the animator state and " walking" when
    /// isWalking is set: a character at its spawn with no state gives "-2,0,0 ".
    /// </summary>
    private static string Perso(string perso)
    {
        GameObject character = GameObject.Find("Personnage " + perso);
        Vector3 p = character.transform.position;
        Animator animator = character.GetComponent<Animator>();
        return $"{p.x:0.##},{p.y:0.##},{p.z:0.##} {animator.state}{(animator.GetBool("isWalking") ? " walking" : "")}";
    }

    /// <summary>The objects of a level, with the values its scene gives them. Characters come first: GameManager finds them.</summary>
    public static void Build()
    {
        // A's spawn point sits at x = -2 and B's at x = 2.
        Character("Personnage A", true, -2f);
        Character("Personnage B", false, 2f);

        GameObject sound = new GameObject("SoundManager");
        AudioSource music = sound.AddComponent<AudioSource>();
        // Three AudioSources share one object; the first is passed as the music source and is
        // given its clip and started just below.
        Add<SoundManager>(sound, ("sourceMusique", music), ("sourceEffect", sound.AddComponent<AudioSource>()), ("sourceDecors", sound.AddComponent<AudioSource>()));
        music.clip = new AudioClip { name = "music 1" };
        music.Play();

        // Every scene is given "Level 2" as its next level. The fade object carries an Animator,
        // whose state Status prints, and an Image, which is the value passed to carreNoir.
        Add<GameManager>(new GameObject("GameManager"), ("nextLevel", "Level 2"), ("carreNoir", With<Animator>("Carre Noir").AddComponent<Image>()));

        GameObject cameraPause = new GameObject("Pause Camera");
        // Built inactive, so Find misses it and Status reports pause as off.
        cameraPause.SetActive(false);
        Add<pauseManager>(new GameObject("Pause Menu"), ("choose", new Material { name = "choose" }), ("notChoose", new Material { name = "notChoose" }),
            ("continueGO", With<MeshRenderer>("Continue")), ("exitGO", With<MeshRenderer>("Exit")), ("cameraPause", cameraPause));

        // These triggers are untagged and carry only a BoxCollider; the scripts tell them apart by
        // name.
        foreach (string name in new[] { "END A", "END B", "DifficultyTrigger", "StartHardTrigger", "StartBeginnerTrigger", "ExitTrigger" })
        {
            With<BoxCollider>(name);
        }
        // The second argument is the tag, so Lava is tagged "BadPlatform", the tag that the tests
        // show kills on a hit.
        Add<Elevator>(With<BoxCollider>("Elevator", "Elevator"), ("elevatorHeight", 2f));
        Add<CheckPoint>(With<BoxCollider>("CheckPoint", "CheckPoint"), ("pointA", Point("CP A", 10f)), ("pointB", Point("CP B", 14f)));
        GameObject lava = With<BoxCollider>("Lava", "BadPlatform");
        // The lava's collider is 3 wide in hard mode and 6 in beginner mode.
        Add<setLavaCollider>(lava, ("collider", lava.GetComponent<BoxCollider>()), ("collider_size_HARD", 3f), ("collider_size_BEGINNER", 6f));
        Add<stopAndPlayMusique>(new GameObject("Music Change"), ("newMusicToPlay", new AudioClip { name = "music 2" }));
        new GameObject("Empty").AddComponent<EmptyBehaviour>();
    }

    /// <summary>
    /// CharacterController and Animator are added before the scripts because AddComponent runs
    /// Awake at once, and AnimAndMovementController's Awake caches both of them.
    /// </summary>
    private static void Character(string name, bool isPersoA, float spawnX)
    {
        GameObject character = With<CharacterController>(name);
        character.AddComponent<Animator>();
        Add<AnimAndMovementController>(character, ("isPersoA", isPersoA));
        // name[^1] is the last letter, so "Personnage A" gets the point "Spawn A".
        Add<playerController>(character, ("spawn", Point("Spawn " + name[^1], spawnX)), ("dyingSound", new AudioClip { name = "dying" }));
    }

    private static GameObject With<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.AddComponent<T>();
        return gameObject;
    }

    /// <summary>
    /// A bare marker object placed at (x, 0, 0); only its Transform is returned.
    /// </summary>
    private static Transform Point(string name, float x)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, 0f, 0f);
        return gameObject.transform;
    }

    /// <summary>Adds a component and sets its fields, private [SerializeField] ones too, as scene loading does.</summary>
    private static void Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
    {
        // AddComponent has already run Awake and OnEnable before the loop below sets the fields,
        // so those two methods see the defaults; Start, which runs on the next frame, sees the
        // values set here.
        T component = gameObject.AddComponent<T>();
        foreach ((string field, object value) in fields)
        {
            // A field name that does not exist on T makes GetField return null, and SetValue on
            // that null throws a NullReferenceException.
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
    }
}
