/*
 * Drives the game from standard input. Once the scene is built, each line becomes a command: a
 * tap, a button click, the back key or a wait is fed to the engine, and then one or more frames
 * are stepped. The look command walks every root object depth first and prints a line for each
 * active page, panel, text, button, life row, playing animation, banner and sprite. Commands share
 * only the engine's state, so their order matters: a tap is queued and only takes effect in the
 * step that follows it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then runs frames on typed commands, one a line, until quit or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneBuilder.Build();
        string line;
        // Stops at the end of input, or as soon as Run returns false after a quit command or a
        // quit requested by a script.
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Runs one typed command; false when the game has ended.</summary>
    public static bool Run(string line)
    {
        // Repeated spaces give no empty words, so a blank line has no first word and falls into
        // the null case.
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "tap":
                // Coordinates are screen pixels, the same space look prints sprites in; scripts
                // see the tap only during the Step right after.
                Engine.Tap(Number(words[1]), Number(words[2]));
                Engine.Step();
                break;
            case "click":
                // Matches on the object name and takes the first match; buttons under inactive
                // objects are never found, because hidden subtrees yield no components.
                var button = Shown<Button>().FirstOrDefault(b => b.name == words[1]);
                if (button == null) Console.WriteLine("no button " + words[1]);
                else
                {
                    button.onClick.Invoke();
                    Engine.Step();
                }
                break;
            case "back":
                Engine.Back();
                Engine.Step();
                break;
            case "wait":
                // Seconds become frames at 60 a second, rounded, so wait 0.5 steps 30 frames; the
                // loop stops early once a script asks to quit.
                for (int i = (int)Math.Round(Number(words[1]) * 60); i > 0 && !Engine.QuitRequested; i--) Engine.Step();
                break;
            case "look": Look(); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        // Any command, even look or an unknown one, ends the run once a quit has been requested.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Invariant culture keeps the decimal point working on every locale; a word that is not a
    /// number throws.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Components of type T on every active root and its active descendants, depth first.
    /// </summary>
    static System.Collections.Generic.IEnumerable<T> Shown<T>() { return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>()); }

    /// <summary>Prints what is on the screen, in scene order.</summary>
    public static void Look()
    {
        foreach (var root in Engine.Roots) Look(root);
    }

    static void Look(GameObject g)
    {
        // Returning here also skips every child, so nothing under an inactive object prints.
        if (!g.activeInHierarchy) return;
        {
            if (g.GetComponent<Page2D>()) Console.WriteLine("page " + g.name);
            // A Panel is named after its parent, so the panel under Over prints as "panel Over".
            if (g.name == "Panel") Console.WriteLine("panel " + g.transform.parent.name);
            var text = g.GetComponent<Text>();
            if (text) Console.WriteLine("text " + g.name + ": " + text.text);
            var image = g.GetComponent<Image>();
            if (g.GetComponent<Button>()) Console.WriteLine("button " + g.name + (image.sprite && image.sprite.name != "" ? " " + image.sprite.name : ""));
            var lives = g.GetComponent<LifeUI>();
            // One colour word per life image, in array order.
            if (lives) Console.WriteLine("lives " + string.Join(" ", lives.LifeImages.Select(i => Colour(i.color))));
            var animation = g.GetComponent<Animation>();
            // Objects whose own tree holds a Text are left out, so an animating label prints only
            // as text.
            if (animation && animation.isPlaying && !g.GetComponentInChildren<Text>()) Console.WriteLine("animation " + g.name);
            var rect = g.GetComponent<RectTransform>();
            // Only objects given a RectTransform print as a banner, with the sprite's texture name
            // and the rect's size.
            if (rect && image.sprite) Console.WriteLine("banner " + image.sprite.texture.name + " " + rect.sizeDelta.x + "x" + rect.sizeDelta.y);
            var sprite = g.GetComponent<SpriteRenderer>();
            if (sprite && sprite.sprite)
            {
                // Lists the type name of each script on the sprite's object, or a dash when it has
                // none.
                var scripts = string.Join(",", g.GetComponents<MonoBehaviour>().Select(b => b.GetType().Name));
                // The main camera's screen point, in the same pixel space that tap takes.
                var at = Camera.main.WorldToScreenPoint(g.transform.position);
                // Scale prints with at most two decimals and is left out at 1: 0.5 prints as scale
                // 0.5, while 1.004 rounds to 1 and is hidden.
                var scale = g.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1}{2} at {3:0},{4:0}{5}{6}", scripts == "" ? "-" : scripts,
                    sprite.sprite.name, Colour(sprite.color) == "white" ? "" : " " + Colour(sprite.color), at.x, at.y,
                    scale == "1" ? "" : " scale " + scale, sprite.isVisible ? "" : " off screen"));
            }
        }
        for (int i = 0; i < g.transform.childCount; i++) Look(g.transform.GetChild(i).gameObject);
    }

    static string Colour(Color c)
    {
        // Exact comparisons: only exact channel values are named white or black, and anything else
        // prints as rgba, for example rgba(1,0,0,0.5).
        if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "white";
        if (c.r == 0 && c.g == 0 && c.b == 0 && c.a == 1) return "black";
        return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", c.r, c.g, c.b, c.a);
    }
}
