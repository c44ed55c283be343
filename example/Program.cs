// The start: builds the scene, starts the Facebook layer as the menu would, starts play in the mode
// given (classic or arcade; then optionally NAME EMAIL for the Facebook stand-in's saved session),
// then plays the host input lines read from standard input (see README.md).
using System;
using System.Globalization;
using Facebook.Unity;
using FruitRanger;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// A saved session is built only from three or more arguments, taking args[1] and args[2], and
    /// it is set before InitFB reads it. isPlay is set last, once everything is built, and the
    /// timer counts down only from then on.
    /// </summary>
    public static void Main(string[] args)
    {
        bool arcade = args.Length > 0 && args[0] == "arcade";
        FB.SetSavedSession(args.Length > 2 ? args[1] : null, args.Length > 2 ? args[2] : null);
        // The sample input's throws come out the same at each run.
        UnityEngine.Random.InitState(7);
        FruitScene scene = new FruitScene(arcade);
        FacebookManager.Instance.InitFB();
        scene.gameManagerMaster.isPlay = true;

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without an echo or a status line. Every other line is
            // echoed, run and followed by a status line, and a thrown exception, such as one from
            // a missing argument or a bad number, is logged instead of ending the loop.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(scene, words);
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
            Console.WriteLine(Status(scene));
        }

        // These are the keys GameManager_Score saves under at game over, with the last score
        // stored under the key plus LS.
        string key = arcade ? "HSTimeChallenge" : "HSEndless";
        Console.WriteLine("saved: high score " + scene.dataManager.getHighScore(key) + ", last score " + scene.dataManager.getLastScore(key + "LS")
            + ", fruits sliced " + scene.dataManager.GetFruitSliced());
    }

    private static void Run(FruitScene scene, string[] words)
    {
        // Touch, lift and hit advance one frame so the scripts react at once; wait advances by the
        // given seconds. Click prints the shop after the button's handler has run, and a name that
        // is not found throws, which Main logs.
        switch (words[0])
        {
            case "touch":
                Host.Touch(Number(words[1]), Number(words[2]));
                Host.Step(Host.FrameTime);
                break;
            case "lift":
                Host.Lift();
                Host.Step(Host.FrameTime);
                break;
            case "wait":
                Host.Step(Number(words[1]));
                break;
            case "hit":
                Hit(words[1]);
                Host.Step(Host.FrameTime);
                break;
            case "click":
                GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke();
                Console.WriteLine(Shop());
                break;
            case "share":
                // The stored mode number prints as its GameMode name, Classic or Arcade.
                FacebookManager.Instance.ShareGameOver(((GameMode)scene.dataManager.getGameMode()).ToString(), scene.gameManagerMaster.CallGetGameScoreEvent());
                break;
            case "invite":
                FacebookManager.Instance.Invite();
                break;
            case "challenge":
                FacebookManager.Instance.ShareWithUsers();
                break;
            default:
                Console.WriteLine("unknown input: " + words[0]);
                break;
        }
    }

    private static float Number(string word)
    {
        // Invariant culture, so 0.5 parses the same way under any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // The arrow shot last meets the first object whose name begins with the given name.
    private static void Hit(string name)
    {
        Collider2D arrow = null, target = null;
        foreach (GameObject gameObject in Host.Objects)
        {
            // Because of the else, a shot arrow is never taken as the target, even when its name
            // matches.
            if (gameObject.tag == Tags.Arrow && !gameObject.GetComponent<Rigidbody2D>().isKinematic)
                arrow = gameObject.GetComponent<Collider2D>();
            else if (target == null && gameObject.name.StartsWith(name))
                target = gameObject.GetComponent<Collider2D>();
        }
        if (arrow == null || target == null)
            Console.WriteLine(arrow == null ? "no arrow has been shot" : "nothing named " + name);
        else
            Host.Contact(arrow, target);
    }

    private static string Status(FruitScene scene)
    {
        // Every object carrying Fruit is counted: isFruit false marks the bomb.
        int fruits = 0, bombs = 0;
        foreach (GameObject gameObject in Host.Objects)
        {
            Fruit fruit = gameObject.GetComponent<Fruit>();
            if (fruit != null && fruit.isFruit)
                fruits++;
            else if (fruit != null)
                bombs++;
        }
        GameObject gameManager = scene.gameManagerMaster.gameObject;
        // Arcade shows the timer's seconds left to one decimal; any other mode shows the lives
        // left.
        string rule = scene.dataManager.getGameMode() == (int)GameMode.Arcade
            ? "time " + gameManager.GetComponent<GameManager_Timer>().timeLeft.ToString("F1", CultureInfo.InvariantCulture)
            : "lives " + gameManager.GetComponent<GameManager_Lives>().lives;
        return "[" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s] score " + scene.gameManagerMaster.CallGetGameScoreEvent() + ", " + rule
            + ", fruits " + fruits + ", bombs " + bombs + (scene.gameManagerMaster.isPlay ? "" : ", game over");
    }

    private static string Shop()
    {
        string shop = "shop:";
        foreach (GameObject gameObject in Host.Objects)
        {
            Item item = gameObject.GetComponent<Item>();
            if (item != null)
                shop += " " + item.name + " " + (item.panel.activeSelf ? "[" + item.textPanel.text + "]" : "[equipped]");
        }
        return shop;
    }
}
