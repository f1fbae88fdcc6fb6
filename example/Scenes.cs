// The host's part of the start, shared with the tests: builds each scene in code, as Unity
// loads it from a scene file, out of blank placeholders with the real scripts of src/ attached
// and wired; plays typed commands into it; and tells what a player would see.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each registered scene out of plain objects, turns typed commands into host input and
/// frames, and renders the loaded scene as text. Command and View are called in turn, one pair per
/// typed line.
/// </summary>
public static class Scenes
{
    /// <summary>By build index: intro is what Unity starts first, ModeSelection is not in the code.</summary>
    static readonly string[] names = { "intro", "ModeSelection", "bot", "player", "online", "simple", "store", "test" };
    /// <summary>
    /// Builders line up with names by index, and Register pairs them that way, so both arrays must
    /// keep the same length and order. The empty builder means loading ModeSelection clears the
    /// scene and builds nothing.
    /// </summary>
    static readonly Action[] builders = { Intro, () => { }, Bot, Player, Online, Simple, Store, Test };
    /// <summary>
    /// Instance fields of any access, so Set and Get reach private serialized fields; static fields
    /// are not found.
    /// </summary>
    const BindingFlags anyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Host.Register appends, so registering twice would add each name again at a higher build
    /// index.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        // The !registered test makes a second call add nothing.
        for (int i = 0; i < names.Length && !registered; i++)
        {
            Host.Register(names[i], builders[i]);
        }
        registered = true;
    }

    static GameObject Make(string name, float x = 0, float y = 0, bool active = true)
    {
        // Constructing an object adds it to Host.objects, which is why Prefab has to remove it
        // again.
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        // Objects made inactive here are skipped by Wake and left out of View until a script
        // activates them.
        g.SetActive(active);
        return g;
    }

    static T Make<T>(string name, bool active = true) where T : Component, new()
    {
        return Make(name, 0, 0, active).AddComponent<T>();
    }

    static Text Label(string name, string text, bool active = true)
    {
        Text label = Make<Text>(name, active);
        label.text = text;
        return label;
    }

    static Image Picture(string name, float alpha, Sprite sprite = null, bool active = true)
    {
        Image image = Make<Image>(name, active);
        // An alpha below 1 is what Describe reports as "(dim)".
        image.color = new Color(1, 1, 1, alpha);
        image.sprite = sprite;
        return image;
    }

    /// <summary>A serialized field, set or read by name as Unity's scene file does, whatever its access.</summary>
    static void Set(object script, string field, object value)
    {
        // GetField returns null for an unknown name, so a misspelled field throws a
        // NullReferenceException while the scene is being built.
        script.GetType().GetField(field, anyField).SetValue(script, value);
    }

    static object Get(object script, string field)
    {
        return script.GetType().GetField(field, anyField).GetValue(script);
    }

    static GameObject MainCamera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>Dot X-Y sits at (X - 4, Y - 3), so the board is centred on the camera.</summary>
    static void Dots()
    {
        // Nine columns by seven rows: dot 0-0 sits at (-4,-3) and dot 8-6 at (4,3).
        for (int x = 0; x < 9; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                // Dots are one unit apart and the radius is 0.3, so a Physics2D.Raycast point test
                // finds at most one dot.
                Make("dot " + x + "-" + y, x - 4, y - 3).AddComponent<CircleCollider2D>().radius = 0.3f;
            }
        }
    }

    /// <summary>The fields that Board, PlayWithBot and MyTryAlwaysBoard share.</summary>
    static void Scoreboard(MonoBehaviour board)
    {
        Set(board, "blueText", Label("blue score", "0"));
        Set(board, "RedText", Label("red score", "0"));
        // Blue starts at half alpha and red at full, so the first View shows blue as dim.
        Set(board, "blueImage", Picture("blue image", 0.5f));
        Set(board, "RedImage", Picture("red image", 1));
        // Prefabs stay out of Host.objects, so they are never found, woken or updated.
        Set(board, "BoxBluePlayer", Host.Prefab("blue box"));
        Set(board, "BoxRedPlayer", Host.Prefab("red box"));
        Set(board, "boxExploiteBlue", Host.Prefab("blue explosion"));
        Set(board, "boxExploitRed", Host.Prefab("red explosion"));
    }

    /// <summary>Lines take the name of the side that draws them in that scene.</summary>
    static void Lines(object script, string plain, string redPrefixed)
    {
        // One prefab serves both directions for a side. Bot passes red as the plain colour; Player
        // passes blue.
        GameObject line = Host.Prefab(plain + " line");
        GameObject redLine = Host.Prefab(redPrefixed + " line");
        Set(script, "verticalLine", line);
        Set(script, "horizontalLine", line);
        Set(script, "RedverticalLine", redLine);
        Set(script, "RedhorizontalLine", redLine);
    }

    /// <summary>The names PlayWithBot and Board react to; the last is the cannon's shot.</summary>
    static void PowerUps()
    {
        PowerUpHandler handler = Make("power-ups").AddComponent<PowerUpHandler>();
        handler.powerName = new[] { "three", "dynamite", "dugout", "clock", "duo-skip", "dizzy" };
        // One prefab per name, named after it, in the same order, so powerSprits[i] belongs to
        // powerName[i].
        handler.powerSprits = handler.powerName.Select(Host.Prefab).ToArray();
    }

    static void Intro()
    {
        FirstScreenController intro = Make("intro").AddComponent<FirstScreenController>();
        // Pages 1 to 6, with only page 1 made active.
        RectTransform[] pages = Enumerable.Range(1, 6).Select(n => Make<RectTransform>("page " + n, n == 1)).ToArray();
        intro.first = pages[0];
        intro.second = pages[1];
        intro.third = pages[2];
        intro.fourth = pages[3];
        intro.fifth = pages[4];
        intro.sixth = pages[5];
    }

    /// <summary>Stands in for the ModeSelection button that picks the bot.</summary>
    static void Bot()
    {
        // This is set before any object is built. Awake runs only after building ends, so every
        // script in the scene sees it.
        settings.botOrPlayer = "bot";
        Dots();
        PlayWithBot bot = MainCamera().AddComponent<PlayWithBot>();
        Scoreboard(bot);
        Lines(bot, "red", "blue");
        // These sprites are bare names. Describe prints an Image's sprite name after the object's
        // own name.
        bot.botSimple = new Sprite("bot");
        bot.botCircle = new Sprite("dizzy bot");
        bot.playerSimple = new Sprite("player");
        bot.playerCircle = new Sprite("dizzy player");
        bot.blueImage.sprite = bot.botSimple;
        bot.RedImage.sprite = bot.playerSimple;
        bot.blueName = new Sprite("Blue");
        bot.blueOYeah = new Sprite("Blue: oh yeah");
        bot.redName = new Sprite("Red");
        bot.redHehe = new Sprite("Red: hehe");
        bot.bluePlayerName = Picture("blue name", 1, bot.blueName);
        bot.redPlayerName = Picture("red name", 1, bot.redName);
        // The panels and the level text start inactive and stay out of View until shown.
        bot.levelText = Label("level", "", false);
        bot.winningPanel = Make<RectTransform>("win panel", false);
        bot.drawPanel = Make<RectTransform>("draw panel", false);
        bot.badgesPanel = Make<RectTransform>("badges panel", false);
        bot.baj1 = Picture("badge 1", 0.3f);
        bot.baj2 = Picture("badge 2", 0.3f);
        bot.baj3 = Picture("badge 3", 0.3f);
        bot.baj4 = Picture("badge 4", 0.3f);
        bot.baj5 = Picture("badge 5", 0.3f);
        bot.winningPanelLevelText = Label("win level", "", false);
        bot.highScoreTet = Label("high score", "", false);
        bot.noMoreRetry = Make<RectTransform>("no more retries", false);
        bot.dizzyBall = Host.Prefab("dizzy ball");
        // The script goes on the prefab, which is outside Host.objects, so this copy's Update
        // never runs.
        bot.dizzyBall.AddComponent<DizzeyBallDetection>();
        // Both detection points lie off the board, which only spans -4..4 by -3..3.
        bot.redDizzyDetection = Make("red detection", -6, -4).transform;
        bot.blueDizzyDetection = Make("blue detection", 6, 4).transform;
        bot.dizzySoundeffect = Make("dizzy sound");
        Make("background").AddComponent<SpriteRenderer>();
        PowerUps();
        GameObject timerPanel = Make("timer");
        timerPanel.tag = "TimerPanel";
        TimerAndUnloading timer = timerPanel.AddComponent<TimerAndUnloading>();
        timer.mainColor = Picture("timer bar", 1);
        timer.DangerColor = Picture("danger bar", 1, null, false);
        // The guard sits at (0,8), above the board's top row.
        timer.endSecurityGuad = Make("guard", 0, 8);
    }

    /// <summary>Stands in for the ModeSelection button that picks two players.</summary>
    static void Player()
    {
        settings.botOrPlayer = "player";
        Dots();
        Board board = MainCamera().AddComponent<Board>();
        Scoreboard(board);
        Lines(board, "blue", "red");
        PowerUps();
    }

    /// <summary>Both players are local: this process is every client.</summary>
    static void Online()
    {
        Dots();
        Scoreboard(MainCamera().AddComponent<MyTryAlwaysBoard>());
        foreach (string side in new[] { "left", "right" })
        {
            // The two players sit at x -10 and 10, well clear of the dots.
            GameObject player = Make(side + " player", side == "left" ? -10 : 10);
            MyComplexTry play = player.AddComponent<MyComplexTry>();
            play.isLocalPlayer = true;
            Lines(play, "blue", "red");
            playerNetworkManager manager = player.AddComponent<playerNetworkManager>();
            manager.isLocalPlayer = true;
            foreach (string toggle in new[] { "Shared", "Local", "Remote" })
            {
                // Each part starts hidden. The listener below shows or hides it with whatever bool
                // the manager's on…Toggle event passes, and the cast expects that field to be a
                // UnityEvent<bool>.
                GameObject shown = Make(side + " " + toggle.ToLower() + " part", 0, 0, false);
                ((UnityEvent<bool>)Get(manager, "on" + toggle + "Toggle")).AddListener(shown.SetActive);
            }
        }
    }

    /// <summary>The black player is this client's; the white one is the other client's.</summary>
    static void Simple()
    {
        MainCamera().AddComponent<mySimpleTryStoreData>();
        foreach (bool white in new[] { true, false })
        {
            mySimpleTry player = Make(white ? "white player" : "black player").AddComponent<mySimpleTry>();
            player.isWhite = white;
            // Only the black player is local.
            player.isLocalPlayer = !white;
            player.WhiteBox = Host.Prefab("white box");
            player.BlackBox = Host.Prefab("black box");
        }
    }

    static void Store()
    {
        Make("store").AddComponent<Purchaser>().buyCannon = Make<Button>("buy cannon button");
    }

    static void Test()
    {
        Dots();
        MainCamera().AddComponent<test>();
    }

    public static readonly string usage = "commands: load SCENE | drag X-Y X-Y | touch X-Y X-Y | hover X-Y | click | press METHOD | wait SECONDS\n"
        + "scenes: " + string.Join(", ", names);

    /// <summary>Plays one typed command; false, with nothing changed, when it is malformed.</summary>
    public static bool Command(string line)
    {
        // Empty entries are dropped, so extra spaces are harmless. Each branch checks the word
        // count before it reads the words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        // Checking names first means an unknown scene returns false instead of Host logging an
        // error. Load runs Awake, then the Frame runs Start and one Update.
        if (words.Length == 2 && words[0] == "load" && names.Contains(words[1]))
        {
            Host.Load(words[1]);
            Host.Frame();
            return true;
        }
        // Two frames: a press at the first dot, then a move to the second. A mouse gets its
        // button-up on the second frame; a touch gets a Moved phase and no button-up.
        if (words.Length == 3 && (words[0] == "drag" || words[0] == "touch"))
        {
            Vector3? from = OnScreen(words[1]);
            Vector3? to = OnScreen(words[2]);
            // A missing dot or a scene without a main camera gives false before any input is sent.
            if (from == null || to == null)
            {
                return false;
            }
            Host.Pointer(from.Value, true, words[0] == "touch");
            Host.Pointer(to.Value, false, words[0] == "touch");
            return true;
        }
        // Moves the mouse for one frame with no button event.
        if (words.Length == 2 && words[0] == "hover" && OnScreen(words[1]) is Vector3 over)
        {
            Input.mousePosition = over;
            Host.Frame();
            return true;
        }
        if (words.Length == 1 && words[0] == "click")
        {
            // The button goes down at the current mouse position for one frame; no button-up frame
            // follows.
            Host.Pointer(Input.mousePosition, true, false);
            return true;
        }
        if (words.Length == 2 && words[0] == "press")
        {
            return Press(words[1]);
        }
        // Invariant culture makes "0.5" parse on any locale, and negative values are refused. Run
        // steps frames of frameLength: "wait 1" at 1/60 gives 60 frames, while "wait 0" runs none
        // but still counts as played.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
        {
            Host.Run(seconds);
            return true;
        }
        return false;
    }

    static Vector3? OnScreen(string dot)
    {
        GameObject g = GameObject.Find("dot " + dot);
        // Camera.main is null in scenes built without one (intro, store, simple has one). With the
        // camera at the origin, dot 4-3 at world (0,0) maps to screen (500,400), and dot 0-0 maps
        // to (100,100).
        return g == null || Camera.main == null ? (Vector3?)null : Camera.main.WorldToScreenPoint(g.transform.position);
    }

    /// <summary>A UI button: its public method runs on every script in the scene that has one, then a frame passes.</summary>
    static bool Press(string method)
    {
        // Receivers are active objects holding a script with a public, parameterless instance
        // method of that name, found by reflection.
        GameObject[] receivers = Host.objects.Where(g => g.activeSelf && g.GetComponents<MonoBehaviour>()
            .Any(s => s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null) != null)).ToArray();
        foreach (GameObject g in receivers)
        {
            g.SendMessage(method);
        }
        // With no receiver, no frame passes and Command reports false.
        if (receivers.Length > 0)
        {
            Host.Frame();
        }
        return receivers.Length > 0;
    }

    /// <summary>What sits on the board: lines b or r, boxes B or R, * where a box blew up, power-ups by their first letters.</summary>
    static string Glyph(GameObject g)
    {
        // The power-up lookup comes first, so a power-up shows the first three letters of its
        // name, e.g. "dynamite" gives "dyn". The static list may still be null.
        PowerUpsType powerUp = PowerUpHandler.powerUps == null ? null : PowerUpHandler.powerUps.Find(p => p.powerUpObject == g);
        // "(Clone)" is stripped, so "red box(Clone)" splits into "red" and "box".
        string[] words = g.name.Replace("(Clone)", "").Split(' ');
        if (powerUp != null)
        {
            return powerUp.powerUpName.Substring(0, 3);
        }
        if (words.Length != 2 || (words[0] != "blue" && words[0] != "red"))
        {
            return null;
        }
        // "blue line" gives "b", "red box" gives "R", either explosion gives "*", and any other
        // second word gives nothing.
        return words[1] == "line" ? words[0].Substring(0, 1) : words[1] == "box" ? words[0].Substring(0, 1).ToUpper() : words[1] == "explosion" ? "*" : null;
    }

    static string Describe(GameObject g)
    {
        string seen = g.name;
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        SpriteRenderer art = g.GetComponent<SpriteRenderer>();
        Vector3 at = g.transform.position;
        if (text != null)
        {
            // Text objects return at once with their quoted text, and their position is not shown.
            return seen + ": \"" + text.text + "\"";
        }
        if (image != null)
        {
            // A fill of 0.25 prints as " 25%". A full fill prints nothing.
            seen += (image.sprite == null ? "" : " " + image.sprite.name) + (image.color.a < 1 ? " (dim)" : "")
                + (image.fillAmount < 1 ? " " + Math.Round(image.fillAmount * 100) + "%" : "");
        }
        if (art != null)
        {
            // Channels are scaled to 0..255, so full red prints rgb(255,0,0).
            seen += " rgb(" + Math.Round(art.color.r * 255) + "," + Math.Round(art.color.g * 255) + "," + Math.Round(art.color.b * 255) + ")";
        }
        // The position is printed only off the origin, to at most two decimals, e.g. "at 0.5,-3".
        if (at.x != 0 || at.y != 0)
        {
            seen += " at " + at.x.ToString("0.##", CultureInfo.InvariantCulture) + "," + at.y.ToString("0.##", CultureInfo.InvariantCulture);
        }
        return seen;
    }

    /// <summary>The board as a grid, then every other thing in view, then whose turn it is.</summary>
    public static string View()
    {
        StringBuilder view = new StringBuilder("== " + Host.scene + " ==\n");
        // Scenes without dots get no grid, and all their objects go to the text list.
        bool board = GameObject.Find("dot 0-0") != null;
        // Cells are half units: gx = (x + 4) * 2. A line midway between dots 0-0 and 1-0, at
        // (-3.5,-3), lands in cell (1,0); a box centre at (-3.5,-2.5) lands in (1,1).
        string[,] cells = new string[17, 13];
        string seen = "";
        // The camera and the dots are left out, as are inactive objects.
        foreach (GameObject g in Host.objects.Where(g => g.activeSelf && g.tag != "MainCamera" && !g.name.StartsWith("dot ")))
        {
            string glyph = board ? Glyph(g) : null;
            int gx = (int)Math.Round((g.transform.position.x + 4) * 2);
            int gy = (int)Math.Round((g.transform.position.y + 3) * 2);
            if (glyph != null && gx >= 0 && gx <= 16 && gy >= 0 && gy <= 12)
            {
                cells[gx, gy] = glyph;
            }
            else if (g.GetComponents<MonoBehaviour>().Length == 0 || g.name.EndsWith("(Clone)"))
            {
                string thing = Describe(g);
                // A new output line starts with ";\n" once the current one would pass 100
                // characters.
                seen += seen.Length == 0 ? thing : (seen.Length - seen.LastIndexOf('\n') + thing.Length > 100 ? ";\n" : "; ") + thing;
            }
        }
        view.Append(board ? Grid(cells) + "\n" : "").Append(seen);
        switch (Host.scene)
        {
            // The turn line reads the scene's main script. Scenes not listed here end with no turn
            // line.
            case "bot": view.Append("\nturn: " + Camera.main.GetComponent<PlayWithBot>().player); break;
            case "player": view.Append("\nturn: " + Camera.main.GetComponent<Board>().player); break;
            case "online": view.Append("\nturn: " + (MyComplexTry.isWhiteTurn ? "white (left)" : "right")); break;
            case "simple": view.Append("\nturn: " + (mySimpleTry.isWhiteTurn ? "white" : "black") + "; stored: " + Camera.main.GetComponent<mySimpleTryStoreData>().listOfObject.Count); break;
        }
        return view.ToString();
    }

    static string Grid(string[,] cells)
    {
        // Dot columns fall every four characters, because even cells print one character and odd
        // cells print three.
        StringBuilder grid = new StringBuilder("  0   1   2   3   4   5   6   7   8\n");
        // The top row prints first, so world y grows upward on screen.
        for (int gy = 12; gy >= 0; gy--)
        {
            // Dot rows are labelled with the dot's y; rows between them are indented two spaces.
            grid.Append(gy % 2 == 0 ? gy / 2 + " " : "  ");
            for (int gx = 0; gx <= 16; gx++)
            {
                string cell = cells[gx, gy];
                if (gx % 2 == 0)
                {
                    // Even column and even row is a dot, "o". Even column and odd row holds a
                    // vertical line's glyph, or a space.
                    grid.Append(gy % 2 == 0 ? "o" : cell ?? " ");
                }
                else
                {
                    // Between dots a horizontal line prints as "-b-". In box rows a one-letter
                    // glyph is padded to " B ", and a three-letter power-up fills the cell.
                    grid.Append(cell == null ? "   " : gy % 2 == 0 ? "-" + cell + "-" : cell.Length == 1 ? " " + cell + " " : cell);
                }
            }
            grid.Append('\n');
        }
        // The trailing newline is trimmed because View adds its own after the grid.
        return grid.ToString().TrimEnd('\n');
    }
}
