// The example plays the Unity editor's part: it builds each scene's objects with the game's scripts, wires their
// fields as the scene would, runs the frames, and turns typed lines into clicks and button presses.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Editor
{
    static readonly string[] rings = { "Smaller", "Middle", "Bigger" };

    /// <summary>
    /// Prints the title screen, then answers each line until input ends or Frames.Quit is set,
    /// which is checked before every read.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Start());
        for (string line; !Frames.Quit && (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    public static string Start()
    {
        // Must precede LoadScene, which builds scenes through this hook; the one frame of "wait 0"
        // then returns just "scene Title".
        Frames.BuildScene = Build;
        SceneManager.LoadScene("Title");
        return Run("wait 0");
    }

    // One typed line, then one frame, then the screen.
    public static string Run(string line)
    {
        // An empty line leaves no words, so words[0] throws and the catch answers "can't read".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A click reaches only an active object and calls OnMouseDown on each of its components
        // that has one; press calls a public GameManager method by name, with the remaining words
        // as string arguments.
        try
        {
            // S seconds become round(S / 0.02) frames; the loop runs all but one of them and the
            // step after the command runs the last. So "wait 1" gives 49 here plus 1, 50 frames,
            // and "wait 0" gives just that one.
            if (words[0] == "wait")
                for (var frames = Math.Round(float.Parse(words[1]) / 0.02f); frames > 1; frames--)
                    Frames.Step(0.02f);
            else if (words[0] == "click")
                (GameObject.Find(words[1]) ?? throw new ArgumentException("no active object " + words[1])).SendMessage("OnMouseDown");
            else if (words[0] == "press")
                (typeof(GameManager).GetMethod(words[1]) ?? throw new ArgumentException("no button " + words[1]))
                    .Invoke(GameObject.Find("GameManager").GetComponent<GameManager>(), words[2..]);
            else
                throw new ArgumentException("commands: wait SECONDS, click NAME, press METHOD [ARGUMENT]");
        }
        catch (Exception e)
        {
            // Reflection wraps what a pressed method throws, so the inner message is shown; a
            // failed line steps no frame.
            return $"can't read '{line}': {(e.InnerException ?? e).Message}";
        }
        if (Frames.Quit)
            return "game ended";
        // Every command ends with a frame, so what a click or press set in motion is on the
        // screen.
        Frames.Step(0.02f);
        return Screen();
    }

    static string Screen()
    {
        var scene = "scene " + SceneManager.GetActiveScene().name;
        var show = GameObject.Find("GameManager").GetComponent<MessageShow>();
        // Only gameplay gives the GameManager a MessageShow, so other scenes show just their name.
        if (!show)
            return scene;
        string Fighter(string name) => GameObject.Find(name).GetComponent<Animator>().GetBool("isAttacking") ? "attacks" : "waits";
        // Rings whose circle is inactive are skipped, as Find sees only active objects. A turn of
        // θ about z stores z = sin(θ/2) and w = cos(θ/2), so twice atan2 gives θ, moved into
        // 0..360: −90° reads 270.
        var turning = rings.Select(r => GameObject.Find("Circle" + r)).Where(r => r != null).Select(r =>
            $"{r.name[6..]} {(360 + 2 * Math.Atan2(r.transform.rotation.z, r.transform.rotation.w) * 180 / Math.PI) % 360:F0}");
        var active = Frames.Objects.Select(o => o.GetComponent<Symbol>()).Where(s => s && s.gameObject.activeInHierarchy && s.isActiveSymbol).Select(s =>
        {
            var color = s.GetComponent<SpriteRenderer>().color;
            // The symbol's most recently created child; its x scale is printed.
            var circle = Frames.Objects.Last(o => o.transform.parent == s.transform);
            return $"{s.name} {circle.transform.localScale.x:F2} {(color == Color.white ? "white" : color == Color.gray ? "gray" : "dim")}";
        });
        return $"{scene} | status {show.status.text} | life {show.life.value}/{show.life.maxValue} | perfect {show.perfSeq.text}"
            + $" | clock {show.matchClock.text} | panel {(GameObject.Find("EndGamePanel") ? "shown" : "hidden")}\n"
            + $"rings {string.Join(", ", turning)} | player {Fighter("Player")} | monster {Fighter("Monster")}\n"
            + $"active {string.Join(", ", active)}";
    }

    // The scenes, as their files would hold them: "Title", "Credits" and "End" hold only the GameManager that their buttons call.
    static void Build(string scene)
    {
        if (scene is not ("Title" or "Credits" or "End" or "gameplay"))
            throw new ArgumentException("no scene " + scene);
        // Screen and press look this object up by the name GameManager.
        var manager = Add<GameManager>("GameManager");
        if (scene != "gameplay")
            return;
        manager.endGamePanel = new GameObject("EndGamePanel");
        var sort = manager.gameObject.AddComponent<SortSymbols>();
        var show = manager.gameObject.AddComponent<MessageShow>();
        show.status = Add<Text>("Status");
        show.perfSeq = Add<Text>("PerfectSequence");
        show.matchClock = Add<Text>("MatchClock");
        show.life = Add<Slider>("Life");
        show.life.maxValue = 200f;
        var model = Add<CircleTimer>("Circle");
        // Inactive, so the frame loop never runs its scripts.
        model.gameObject.SetActive(false);
        var miss = Add<AudioSource>("Miss");
        var spawn = Add<AudioSource>("Spawn");
        var circles = rings.Select(ring =>
        {
            var circle = Add<CircleMoviment>("Circle" + ring).gameObject;
            for (int i = 1; i <= 6; i++)
            {
                // Named like Smaller1 and parented to its ring's circle, so a symbol is active
                // only while its circle is.
                var symbol = Add<Symbol>(ring + i);
                symbol.gameObject.tag = "Symbols" + ring;
                symbol.gameObject.AddComponent<SpriteRenderer>();
                symbol.transform.SetParent(circle.transform);
                symbol.cTModel = model;
                symbol.miss = miss;
                symbol.spawn = spawn;
            }
            return circle;
        }).ToArray();
        (sort.circleSmaller, sort.circleMiddle, sort.circleBigger) = (circles[0], circles[1], circles[2]);
        var battle = Add<BattleManager>("BattleManager");
        battle.player = Add<Animator>("Player").gameObject;
        battle.monster = Add<Animator>("Monster").gameObject;
        battle.playerAttack = Add<Animator>("PlayerAttack").gameObject;
        battle.monsterAttack = Add<Animator>("MonsterAttack").gameObject;
    }

    /// <summary>
    /// The new GameObject adds itself to Frames.Objects, where Find and the frame loop see it.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
}
