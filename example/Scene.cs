// The engine's part: the scene's objects joined as the editor would, Start once, then frames of
// Update, coroutines and the game clock, the player's events, and the teardown.
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each instance owns one scene. The constructor wires the objects, calls every script's Start by
/// reflection and runs the first Frame. A host then alternates Event and Frame and ends with
/// Teardown.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each frame adds this many seconds, times Time.timeScale, to the game clock and also sleeps
    /// it in real time, so "wait 1" is about fifty frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    public admob ads;
    public ColisionManager player;
    public BallsControll skins;
    public bestScore best;
    public Animator skinPanel, mainMenu, pauseMenu, messageBox;
    public GameObject greenBalls, redBalls;
    /// <summary>
    /// Holds the four scripts in the order their Start, Update and OnDestroy are called; the same
    /// order holds every frame.
    /// </summary>
    MonoBehaviour[] scripts;

    public Scene()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        Camera.main = cameraObject.AddComponent<Camera>();
        ads = cameraObject.AddComponent<admob>();

        GameObject playerObject = new GameObject("Player");
        playerObject.AddComponent<SpriteRenderer>();
        player = playerObject.AddComponent<ColisionManager>();
        mainMenu = Make<Animator>("MainMenu");
        pauseMenu = Make<Animator>("PauseMenu");
        messageBox = Make<Animator>("MessageBox");
        ads.Player = playerObject;
        ads.Animator1 = pauseMenu;
        ads.Animator2 = messageBox;

        skinPanel = Make<Animator>("SkinPanel");
        skins = skinPanel.gameObject.AddComponent<BallsControll>();
        skins.Player = playerObject.GetComponent<SpriteRenderer>();
        skins.MainMenu = mainMenu;
        skins.Sprites = new List<Sprite>();
        skins.Buttons = new List<Image>();
        // Makes seven sprites named "skin0" to "skin6" with one button each; "skin N" passes N to
        // SelectThisBall, and the tests check the player's sprite by these names.
        for (int i = 0; i < 7; i++)
        {
            skins.Sprites.Add(new Sprite { name = "skin" + i });
            skins.Buttons.Add(Make<Image>("SkinButton" + i));
        }

        best = Make<bestScore>("BestScore");
        best.Player = playerObject;
        best.txtScore = Make<Text>("txtScore");

        player.txtTime = Make<Text>("txtTime");
        player.txtCombo = Make<Text>("txtCombo");
        player.txtMultiplier = Make<Text>("txtMultiplier");
        player.scoreMB = Make<Text>("scoreMB");
        player.scorePM = Make<Text>("scorePM");
        player.txtDiamonds = Make<Text>("txtDiamonds");
        player.MultiplierMesh = Make<TextMesh>("plusPlus");
        // The TextMesh's object is named "plusPlus", so copies made by the stub's Instantiate are
        // named "plusPlus(Clone)", which PlusCopies counts.
        player.plusPlus = player.MultiplierMesh.gameObject;
        player.chargeParticle = Make<ParticleSystem>("chargeParticle").gameObject;
        player.GoodBall = Make<AudioSource>("GoodBall");
        player.BadBall = Make<AudioSource>("BadBall");
        player.pauseMenu = pauseMenu.gameObject;
        player.MessageBox = messageBox.gameObject;
        player.GreenBools = Make<ParticleSystem>("GreenBalls");
        player.RedBools = Make<ParticleSystem>("RedBalls");
        // Event passes these two objects as the collision's other object, which is all that tells
        // a green hit from a red one.
        greenBalls = player.GreenBools.gameObject;
        redBalls = player.RedBools.gameObject;

        scripts = new MonoBehaviour[] { ads, player, skins, best };
        foreach (MonoBehaviour script in scripts)
        {
            // Start runs on every script before the constructor's Frame, so that Frame holds the
            // first Update.
            Call(script, "Start");
        }
        Frame();
    }

    /// <summary>
    /// The new GameObject joins GameObject.live when it is constructed, so everything made here
    /// counts for Destroy, coroutines and PlusCopies.
    /// </summary>
    static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void Call(object target, string method, params object[] args)
    {
        // Finds public or private instance methods by name only. A script without the method is
        // skipped, and an exception thrown inside it arrives wrapped in TargetInvocationException.
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (info != null)
        {
            info.Invoke(target, args);
        }
    }

    /// <summary>One frame of about 20 ms of real time.</summary>
    public void Frame()
    {
        foreach (MonoBehaviour script in scripts)
        {
            // Every Update runs before coroutines resume, and both run before the clock moves, so
            // a WaitForSeconds started this frame sees the old time.
            Call(script, "Update");
        }
        MonoBehaviour.RunCoroutines();
        // With timeScale 0 the clock stands still, so game-time waits never end while paused. At
        // 1.05 the clock gains 0.021 per frame.
        Time.time += FrameTime * Time.timeScale;
        // Sleeps 20 ms so that WaitForSecondsRealtime ends after about the same number of frames
        // as its seconds suggest.
        Thread.Sleep((int)(FrameTime * 1000));
    }

    /// <summary>Takes one event of the player's; false when the word is unknown.</summary>
    public bool Event(string line)
    {
        // Splits on single spaces and ignores words after the second. An empty line gives words[0]
        // "", which matches no case and returns false.
        string[] words = line.Trim().Split(' ');
        // A missing argument gives "", so "skin" or "wait" alone throws FormatException from
        // Parse.
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "green":
                Call(player, "OnParticleCollision", greenBalls);
                return true;
            case "red":
                Call(player, "OnParticleCollision", redBalls);
                return true;
            case "skin":
                skins.SelectThisBall(int.Parse(argument));
                return true;
            case "unlock":
                // Reports 100 percent, which the Social stub counts as completed.
                Social.ReportProgress(argument, 100, success => { });
                return true;
            case "video":
                ads.LoadRewarded();
                return true;
            case "save":
                best.SaveScore();
                return true;
            case "wait":
                float seconds = float.Parse(argument);
                // Runs about seconds / 0.02 frames, so "wait 0" runs none. The float sum may add
                // one extra frame, and Program and the tests run one more Frame after each event.
                for (float waited = 0; waited < seconds; waited += FrameTime)
                {
                    Frame();
                }
                return true;
        }
        return false;
    }

    public int PlusCopies()
    {
        // Destroyed copies leave GameObject.live and stop counting.
        return GameObject.live.FindAll(item => item.name == "plusPlus(Clone)").Count;
    }

    public string Describe()
    {
        SpriteRenderer renderer = player.GetComponent<SpriteRenderer>();
        return string.Format("time {0} | hp {1} | score {2} | x{3} | combo \"{4}\" | diamonds {5} | best \"{6}\" | paused {7} | timeScale {8:F2} | play: skins {9} menu {10} pause {11} message {12} | sprite {13} {14} | camera {15} | +N copies {16} | banner {17} interstitials shown {18} video {19}",
            player.txtTime.text, player.hp, player.score, player.multipler, Escape(player.txtCombo.text), GameStatics.diamonds,
            Escape(best.txtScore.text), GameStatics.paused, Time.timeScale, skinPanel.GetBool("play"), mainMenu.GetBool("play"),
            pauseMenu.GetBool("play"), messageBox.GetBool("play"), renderer.sprite == null ? "none" : renderer.sprite.name, renderer.color,
            Camera.main.backgroundColor, PlusCopies(), ads.bannerView.shown, InterstitialAd.shown,
            ads.rewardBasedVideo.IsLoaded());
    }

    static string Escape(string text)
    {
        // Keeps multi-line texts such as "Good \n\r x1" on Describe's single output line by
        // printing the escapes literally.
        return text.Replace("\n", "\\n").Replace("\r", "\\r");
    }

    /// <summary>Calls each script's OnDestroy and destroys every object, as when the scene closes.</summary>
    public void Teardown()
    {
        foreach (MonoBehaviour script in scripts)
        {
            // Every OnDestroy runs while all objects are still live, before any of them is
            // destroyed.
            Call(script, "OnDestroy");
        }
        // Iterates over a snapshot because Destroy removes items from live during the loop.
        // Afterwards RunCoroutines drops the routines of these objects.
        foreach (GameObject item in GameObject.live.ToArray())
        {
            Object.Destroy(item);
        }
    }
}
