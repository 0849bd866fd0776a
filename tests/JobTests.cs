/*
 * Drives the game through Host and checks what players see: each test's constructor clears the
 * quit flag, presses Move with no vector and loads Level 1, so every test starts from a freshly
 * built layout. Tests then press controls, send trigger and collision messages and run frames, and
 * assert on positions, animator states, scene names and the static values of GameManager,
 * playerController, Time and SoundManager. Parallel runs are turned off because the engine's
 * object list, input and game state are static and shared by every test.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the game does, and the rules it rests on, through the host; each test starts from a scene load.</summary>
public class JobTests
{
    /// <summary>
    /// The same control paths PlayerInputs binds, so pressing them drives the game's own actions.
    /// </summary>
    private const string Move = "<Gamepad>/leftStick", Pause = "<Keyboard>/escape", Restart = "<Keyboard>/r";
    private static readonly Vector2 Right = new Vector2(1f, 0f);
    private static Transform A => GameManager.PersoA.transform;
    private static Transform B => GameManager.PersoB.transform;
    private static string Scene => SceneManager.GetActiveScene().name;
    private static bool quit;

    /// <summary>
    /// The static constructor subscribes once for the whole class; each instance constructor only
    /// resets the flag.
    /// </summary>
    static JobTests() => Application.quitting += () => quit = true;

    public JobTests()
    {
        quit = false;
        InputAction.Press(Move);
        Host.Load("Level 1");
    }

    private static void Die()
    {
        // A hit with Lava, the object tagged BadPlatform; 0.1 s is 6 frames, enough for the death
        // to take effect.
        Host.Send("OnControllerColliderHit", "Lava", "A");
        Host.Wait(0.1f);
    }

    [Fact]
    public void Start_BuildsTheLayoutAndHidesTheCursor()
    {
        // The cursor is made visible first, so the assertion shows that loading hides it.
        Cursor.visible = true;
        Host.Load("Menu");
        Assert.False(Cursor.visible);
        Assert.Equal(new Vector3(-2f, 0f, 0f), A.position);
    }

    [Fact]
    public void Walk_MovesBothCharactersAndAnimatesThem()
    {
        InputAction.Press(Move, Right);
        Host.Wait(1f);
        // At speed 2 for 60 frames of 1/60 s, each character moves 2 units: A from -2 to 0 and B
        // from 2 to 4, both driven by one stick.
        Assert.Equal(0f, A.position.x, 3);
        Assert.Equal(4f, B.position.x, 3);
        Assert.True(GameManager.PersoB.anim.GetBool("isWalking"));
    }

    [Fact]
    public void Fall_OnlyABadPlatformKillsBothAndStopsMovement()
    {
        int deaths = GameManager.deathsCount;
        // END A is untagged, so hitting it must not kill.
        Host.Send("OnControllerColliderHit", "END A", "A");
        Host.Wait(0.1f);
        Assert.False(playerController.isDie);
        Die();
        // One lava hit counts two deaths, one per character.
        Assert.Equal(deaths + 2, GameManager.deathsCount);
        Assert.Equal("Dying", GameManager.PersoB.anim.state);
        Assert.Equal("dying", SoundManager.Instance.sourceEffect.clip.name);
        InputAction.Press(Move, Right);
        Host.Wait(0.5f);
        // With movement input cut, A stays exactly on its spawn despite the stick.
        Assert.Equal(-2f, A.position.x);
        Assert.False(GameManager.PersoB.anim.GetBool("isWalking"));
    }

    [Fact]
    public void Restart_OnlyAfterADeathPutsBothBackOnTheirSpawns()
    {
        InputAction.Press(Restart);
        // Restart before any death leaves the animator state null, meaning nothing was played.
        Assert.Null(GameManager.PersoA.anim.state);
        Die();
        // A is moved off its spawn so that the restart visibly puts it back.
        A.position = new Vector3(0f, -5f, 0f);
        InputAction.Press(Restart);
        Assert.Equal(new Vector3(-2f, 0f, 0f), A.position);
        Assert.Equal("Neutral Idle", GameManager.PersoB.anim.state);
        Assert.False(playerController.isDie);
        InputAction.Press(Move, Right);
        Host.Wait(0.5f);
        // B walks 0.5 s at speed 2 from its spawn at 2, ending at 3.
        Assert.Equal(3f, B.position.x, 3);
    }

    [Fact]
    public void Checkpoint_MakesItsPointsTheSpawns()
    {
        // Only B enters, yet both spawns move, to the 10 and 14 that Host gives CP A and CP B.
        Host.Send("OnTriggerEnter", "CheckPoint", "B");
        Die();
        InputAction.Press(Restart);
        Assert.Equal(10f, A.position.x);
        Assert.Equal(14f, B.position.x);
    }

    [Fact]
    public void Elevator_LaunchesUpThenGravityBringsItDown()
    {
        Host.Send("OnTriggerEnter", "Elevator", "A");
        // The launch is set on the vertical velocity at once, before any frame runs.
        Assert.Equal(7.67f, GameManager.PersoA.AnimMovementcontrollerRef.playerVelocity.y, 2);
        Host.Wait(0.5f);
        Assert.True(A.position.y > 2f);
        // B, which entered nothing, stays on the ground.
        Assert.Equal(0f, B.position.y);
        Host.Wait(1.5f);
        Assert.Equal(0f, A.position.y);
    }

    [Fact]
    public void LevelEnd_BothInTheirExitsLoadsTheNextLevel()
    {
        Host.Send("OnTriggerEnter", "END A", "A");
        Host.Send("OnTriggerEnter", "END B", "B");
        Host.Wait(0.5f);
        // After 0.5 s the fade has opened but the scene has not changed; by 1.1 s it is the Level
        // 2 that Host sets as every level's next.
        Assert.Equal("open", GameObject.Find("Carre Noir").GetComponent<Animator>().state);
        Assert.Equal("Level 1", Scene);
        Host.Wait(0.6f);
        Assert.Equal("Level 2", Scene);
    }

    [Fact]
    public void LevelEnd_NeedsEachInItsOwnExitAtOnce()
    {
        Host.Send("OnTriggerEnter", "END A", "A");
        // A stands in both exits, then leaves END A before B enters both, so the two are never
        // each in their own exit together.
        Host.Send("OnTriggerEnter", "END B", "A");
        Host.Wait(0.1f);
        Host.Send("OnTriggerExit", "END A", "A");
        Host.Send("OnTriggerEnter", "END B", "B");
        Host.Send("OnTriggerEnter", "END A", "B");
        Host.Wait(1.5f);
        Assert.Equal("Level 1", Scene);
    }

    [Fact]
    public void MenuTriggers_DifficultyResetsDeathsAndExitQuits()
    {
        // Deaths are preset to 3 so the reset to 0 shows; 1.1 s covers the delayed load.
        GameManager.deathsCount = 3;
        Host.Send("OnTriggerEnter", "DifficultyTrigger", "A");
        Host.Wait(1.1f);
        Assert.Equal("Difficulty", Scene);
        Assert.Equal(0, GameManager.deathsCount);
        Host.Send("OnTriggerEnter", "ExitTrigger", "B");
        // Quitting happens on the message itself, with no frame run.
        Assert.True(quit);
    }

    [Fact]
    public void MenuTriggers_HardAndBeginnerStartLevel1WithTheirLava()
    {
        Host.Send("OnTriggerEnter", "StartHardTrigger", "A");
        Host.Wait(1.1f);
        Assert.True(GameManager.isHard);
        // 3 and 6 are the hard and beginner sizes Host gives the lava.
        Assert.Equal(3f, GameObject.Find("Lava").GetComponent<BoxCollider>().size.x);
        Host.Send("OnTriggerEnter", "StartBeginnerTrigger", "B");
        Host.Wait(1.1f);
        Assert.Equal("Level 1", Scene);
        Assert.False(GameManager.isHard);
        Assert.Equal(6f, GameObject.Find("Lava").GetComponent<BoxCollider>().size.x);
    }

    [Fact]
    public void Pause_StopsEverythingAndContinueResumes()
    {
        InputAction.Press(Pause);
        InputAction.Press(Move, Right);
        // Frames still run while paused, but with a time scale of 0 each deltaTime is 0, so
        // nothing moves.
        Host.Wait(0.1f);
        Assert.NotNull(GameObject.Find("Pause Camera"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(GameManager.PersoA.anim.GetBool("isWalking"));
        // Exit is the choice shown when the menu opens; the down arrow switches it to Continue,
        // and the Restart key then confirms it.
        Assert.Equal("choose", GameObject.Find("Exit").GetComponent<MeshRenderer>().material.name);
        InputAction.Press("<Keyboard>/downArrow");
        Host.Wait(0.1f);
        Assert.Equal("choose", GameObject.Find("Continue").GetComponent<MeshRenderer>().material.name);
        InputAction.Press(Restart);
        Host.Wait(0.1f);
        Assert.Null(GameObject.Find("Pause Camera"));
        // The stick stayed pressed, so once play resumes A moves right.
        Assert.True(A.position.x > -2f);
    }

    [Fact]
    public void Pause_AgainContinuesButADeathKeepsMovementOff()
    {
        Die();
        InputAction.Press(Pause);
        // A second Pause resumes without going through the menu.
        InputAction.Press(Pause);
        Assert.Equal(1f, Time.timeScale);
        InputAction.Press(Move, Right);
        Host.Wait(0.2f);
        // Resuming does not give movement back after a death; A stays on its spawn.
        Assert.Equal(-2f, A.position.x);
        InputAction.Press(Restart);
        Assert.False(playerController.isDie);
    }

    [Fact]
    public void Pause_ExitQuits()
    {
        InputAction.Press(Pause);
        InputAction.Press(Restart);
        InputAction.Press(Pause);
        Assert.True(quit);
    }

    [Fact]
    public void Sound_OneInstanceKeptAcrossLoadsPlaysAndStops()
    {
        SoundManager first = SoundManager.Instance;
        new GameObject("SoundManager 2").AddComponent<SoundManager>();
        // The extra SoundManager removed its own object, so Find no longer sees it.
        Assert.Null(GameObject.Find("SoundManager 2"));
        Host.Load("Level 2");
        Assert.Same(first, SoundManager.Instance);
        Assert.True(first.sourceMusique.isPlaying);
        first.Play(first.sourceDecors, new AudioClip { name = "door" });
        Assert.Equal("door", first.sourceDecors.clip.name);
        Assert.True(first.sourceDecors.isPlaying);
        first.StopPlaying(first.sourceDecors);
        Assert.False(first.sourceDecors.isPlaying);
    }

    [Fact]
    public void MusicChange_FadesOutSwapsAndFadesBackIn()
    {
        AudioSource music = SoundManager.Instance.sourceMusique;
        // Full volume and a known clip make the fade and the swap measurable.
        music.volume = 1f;
        music.clip = new AudioClip { name = "old" };
        Host.Load("Level 1");
        Host.Wait(0.5f);
        // Halfway through the fade out, volume is between 0.3 and 0.7 and the old clip still
        // plays.
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Assert.Equal("old", music.clip.name);
        Host.Wait(1.6f);
        // After 2.1 s in all, the clip is the "music 2" Host gives Music Change, and the volume is
        // back to 1.
        Assert.Equal("music 2", music.clip.name);
        Assert.Equal(1f, music.volume);
    }
}
