/*
 * Assembles the game's scene in code before play. Roots are created inactive, scripts are added to
 * them, and their public fields are filled with blank sprites, generated clips and template
 * objects kept under an inactive Prefabs root. Only after every field is set are the four roots
 * activated in a fixed order, so each script's Awake sees a complete scene; one engine step then
 * runs every Start. Helpers create children, which wait only because their root is inactive, and
 * attach standard pieces such as buttons with a click listener and text labels with an animation.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's one scene as the scene file would: every object inactive with its fields set, blank
/// placeholder art and silent placeholder clips, then activates them in order, so Awake runs in that order,
/// and runs the first frame.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// Parent of every template object; because it is inactive, its children are never awoken,
    /// started or updated themselves, only copies made from them.
    /// </summary>
    static Transform prefabs;
    /// <summary>Clips are assets: loaded once a run, the same objects in each load of the scene.</summary>
    static readonly System.Collections.Generic.Dictionary<string, AudioClip> clips = new System.Collections.Generic.Dictionary<string, AudioClip>();

    public static void Build()
    {
        Application.identifier = "com.example.smashfu";
        prefabs = new GameObject("Prefabs").transform;
        // Deactivated at once so that the blocks added below stay dormant templates.
        prefabs.gameObject.SetActive(false);

        var camera = Root("Main Camera");
        var cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        // Half the view height in world units: at Unity's default of 100 pixels per unit, 6.4
        // covers the 1280 pixel height of the backgrounds.
        cam.orthographicSize = 6.4f;
        // Pulled back along z so the camera sits in front of objects at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<GameCamera>();

        var manager = Root("Manager").AddComponent<Manager>();
        // Every public AudioClip field of Manager gets a clip named after the field, 44100 samples
        // on one channel at 44100 Hz, that is one second; the static dictionary makes a second
        // Build reuse the same clip objects.
        foreach (var field in typeof(Manager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(manager, clips.TryGetValue(field.Name, out var clip) ? clip : clips[field.Name] = AudioClip.Create(field.Name, 44100, 1, 44100, false));
        // Three normal skins, named skin0, skin1 and skin2.
        manager.NormalSprites = Enumerable.Range(0, 3).Select(i => (UnityEngine.Object)Block("skin" + i, true)).ToArray();
        manager.BoomSprite = Block("boom", true);
        manager.SpecialSprite = Block("special", true);
        manager.GlodSprite = Block("glod", true);
        // The error block and the two effects get no collider, unlike the four blocks above.
        manager.ErrorSprite = Block("error", false);
        manager._NormalEffect = Block("normaleffect", false);
        manager._BoomEffect = Block("boomeffect", false);
        manager._backgrounds = new[] { Blank("background0", 720, 1280), Blank("background1", 720, 1280) };
        manager._bonusbackground = Blank("bonusbackground", 720, 1280);

        var adInit = Root("AdInit").AddComponent<AdInit>();
        // The banner is built under Prefabs, so AdInit receives an inactive template rather than a
        // live object.
        adInit._Ad = Banner();
        adInit.AutoRef = true;
        adInit.AdRefTime = 10;
        adInit.GameKey = "SmashFu";

        var canvas = Root("Canvas").transform;
        var screens = canvas.gameObject.AddComponent<ScreenManager>();
        // The coin counter is a direct child of the canvas, outside every screen.
        screens._GlodTextUI = TextUI(canvas, "Coins");

        var menu = Child(canvas, "Menu").AddComponent<Menu2D>();
        screens._Menu2D = menu;
        menu._Menu3D = Child(menu.transform, "Menu3D").AddComponent<Menu3D>();
        // Button returns the object it creates, so the same call wires the listener and fills the
        // menu's field.
        menu._BtnPlay = Button(menu.transform, "Play", menu.OnPlay);
        menu._BtnBuy = Button(menu.transform, "Buy", menu.OnBuy);
        Button(menu.transform, "Left", menu.OnLeft);
        Button(menu.transform, "Right", menu.OnRight);
        Button(menu.transform, "Rate", menu.OnRate);
        // No listener is added here; only the sprites of the MusicBtn script on it are set.
        var music = Button(menu.transform, "Music", null).AddComponent<MusicBtn>();
        music._spriteOn = Blank("music_on", 100, 100);
        music._spriteOff = Blank("music_off", 100, 100);

        var play = Child(canvas, "Play").AddComponent<Play2D>();
        screens._Play2D = play;
        play._RoundUI = TextUI(play.transform, "Round");
        play._ScoreText = TextUI(play.transform, "Score");
        play._MessageUI = TextUI(play.transform, "Message");
        play._SaveTextUI = TextUI(play.transform, "Saves");
        play._LifeUI = Child(play.transform, "Lives").AddComponent<LifeUI>();
        // Three images, Life1 to Life3, under Lives and in that order; look prints their colours
        // in the same order.
        play._LifeUI.LifeImages = Enumerable.Range(1, 3).Select(i => Child(play._LifeUI.transform, "Life" + i).AddComponent<Image>()).ToArray();

        var save = Child(canvas, "Save").AddComponent<Save2D>();
        screens._Save2D = save;
        save.gameObject.AddComponent<SaveMeUI>();
        Button(save.transform, "Yes", save.OnBtnYes);
        Button(save.transform, "No", save.OnBtnNo);

        var over = Child(canvas, "Over").AddComponent<Over2D>();
        screens._Over2D = over;
        over._Animation = Child(over.transform, "Animation").AddComponent<Animation>();
        over.Panel = Child(over.transform, "Panel");
        // The score texts hang under Panel, so hiding the panel hides them too.
        over._ScoreText = Child(over.Panel.transform, "Score").AddComponent<Text>();
        over._BestScoreText = Child(over.Panel.transform, "Best").AddComponent<Text>();
        Button(over.Panel.transform, "Again", over.OnPlay);

        var freeCoin = Child(canvas, "FreeCoin").AddComponent<FreeCoinController>();
        freeCoin.Panel = Child(freeCoin.transform, "Panel");
        // The panel starts inactive, so its gift's scripts are not awoken when the canvas is
        // activated, only once the panel is shown.
        freeCoin.Panel.SetActive(false);
        var gift = Child(freeCoin.Panel.transform, "Gift");
        // Two units above the panel's centre.
        gift.transform.localPosition = new Vector3(0, 2, 0);
        gift.AddComponent<SpriteRenderer>().sprite = Blank("gift", 200, 200);
        gift.AddComponent<ShankeController>();

        var quit = Child(canvas, "Quit").AddComponent<QuitMessageController>();
        quit.Panel = Child(quit.transform, "Panel");
        quit.Panel.SetActive(false);
        Button(quit.Panel.transform, "Exit", quit.OnQuitApplication);

        var fps = Child(canvas, "FPS").AddComponent<FrameRateController>();
        // The Text sits on the FPS object itself, not on a child as TextUI builds it.
        fps._Text = fps.gameObject.AddComponent<Text>();

        // Camera, manager, ad, then canvas: SetActive awakens each tree as it turns on, so an
        // earlier root's Awake runs while later roots are still inactive.
        foreach (var root in new[] { camera, manager.gameObject, adInit.gameObject, canvas.gameObject }) root.SetActive(true);
        // Unity's first frame: every Start runs before any input.
        Engine.Step();
    }

    /// <summary>
    /// Starting inactive means that adding scripts below does not awaken them yet.
    /// </summary>
    static GameObject Root(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Children are left active; they only wait because their root is inactive.
    /// </summary>
    static GameObject Child(Transform parent, string name)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        return g;
    }

    static Sprite Blank(string name, int width, int height)
    {
        // The pivot is centred, and the rect covers the whole texture.
        var sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>A block prefab: a blank 150x223 sprite, with a 1.5x2.23 collider unless it is only an effect.</summary>
    static GameObject Block(string name, bool collider)
    {
        var g = Child(prefabs, name);
        g.AddComponent<SpriteRenderer>().sprite = Blank(name, 150, 223);
        // At 100 pixels per unit, the collider matches the 150x223 sprite: 1.5x2.23 units.
        if (collider) g.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 2.23f);
        return g;
    }

    static GameObject Banner()
    {
        var banner = Child(prefabs, "ObdaVioAd");
        var ad = banner.AddComponent<ObdaVioAd>();
        ad.VisableObject = Child(banner.transform, "VisableObject");
        var button = Button(ad.VisableObject.transform, "AdButton", null);
        // The ad button starts hidden inside VisableObject.
        button.SetActive(false);
        ad._img = button.GetComponent<Image>();
        ad._adButton = button.GetComponent<Button>();
        button.AddComponent<RectTransform>();
        return banner;
    }

    /// <summary>
    /// An object with an Animation plus a child of the same name holding the Text, which is why
    /// look prints it only as text.
    /// </summary>
    static TextUI TextUI(Transform parent, string name)
    {
        var g = Child(parent, name);
        g.AddComponent<Animation>();
        Child(g.transform, name).AddComponent<Text>();
        return g.AddComponent<TextUI>();
    }

    static GameObject Button(Transform parent, string name, Action onClick)
    {
        var g = Child(parent, name);
        g.AddComponent<Image>();
        var button = g.AddComponent<Button>();
        // A null action leaves the click list empty; BtnClick is added to every button either way.
        if (onClick != null) button.onClick.AddListener(onClick);
        g.AddComponent<BtnClick>();
        return g;
    }
}
