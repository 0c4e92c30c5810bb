// The host's part of the engine: builds the game's three scenes as the editor saved them (names,
// components, field values and button wiring). Art and sounds are blank placeholders with names.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code through Engine.build. Every index gets the camera, sound, music,
/// reporter and canvas objects, then the menu for index 0 or a round for any other index, with
/// index 2 as the tutorial round.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each shop colour is an (id, colour, price) entry. Menu turns each one into a shop item, and
    /// Round turns each id into a disabled trail under the ball, so a colour's shop id and its
    /// trail's name are the same string.
    /// </summary>
    static readonly (string id, Color color, int price)[] colors = { ("white", Color.white, 0), ("red", new Color(1, 0, 0), 20), ("black", Color.black, 40) };

    public static void Build(int level)
    {
        // The camera sits at z -10. Round parents the walls to it at local z 10, which puts them
        // at world z 0 with the ball and platforms.
        var camera = Go("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var sound = Go("SoundHandler");
        sound.tag = "sound";
        sound.AddComponent<AudioSource>();
        var handler = sound.AddComponent<SoundHandler>();
        (handler.gem, handler.wall, handler.plat, handler.end, handler.bonus, handler.shop) = (Clip("gem"), Clip("wall"), Clip("plat"), Clip("end"), Clip("bonus"), Clip("shop"));
        var music = Go("Music");
        music.tag = "music";
        music.AddComponent<AudioSource>();
        var reporter = Go("Reporter");
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();
        var canvas = Ui("Canvas", null);
        if (level == 0) Menu(canvas);
        else Round(level, camera, canvas);
    }

    static void Menu(GameObject canvas)
    {
        var menu = Go("MenuHandle").AddComponent<MenuHandle>();
        Go("ShopHandler").AddComponent<ShopHandler>();
        (menu.soundOn, menu.soundOff, menu.musicOn, menu.musicOff) = (Art("soundOn"), Art("soundOff"), Art("musicOn"), Art("musicOff"));
        var main = Ui("mainMenuPanel", canvas);
        // The main panel gets a PopUpEffect but stays at full scale, while the settings and shop
        // panels start at scale 0. Engine hides anything of near-zero world scale, so their
        // buttons can't be tapped or listed until something grows them.
        Pop(main, false);
        menu.playButton = AddButton("playButton", main, menu.Play).transform;
        Pop(menu.playButton.gameObject, false);
        AddButton("tutorialButton", main, menu.ShowTut);
        menu.settingsButton = AddButton("settingsButton", main, menu.SwipeSettings).transform;
        AddButton("shopButton", main, menu.ShowShopPanel);
        AddButton("rateButton", main, menu.Rate);
        AddButton("adTestButton", main, menu.ShowTest);
        AddButton("moreAppsButton", main, menu.ShowMoreApps);
        AddButton("noAdsButton", main, menu.BuyNoAds);
        AddText("trianglesViewText", Ui("trianglesView", main), "");
        var logo = Ui("logo", main);
        logo.AddComponent<Image>().sprite = Art("logo");
        logo.AddComponent<Rotate>();
        // The settings panel is a child of the main panel, so it is shown only when both its own
        // scale and the main panel's are above zero.
        var settings = Ui("settingsPanel", main);
        Pop(settings, true);
        menu.settingsPanel = settings.transform;
        menu.soundBut = AddButton("soundBut", settings, menu.ChangeSoundStatus).transform;
        menu.soundBut.gameObject.AddComponent<Image>();
        menu.musicBut = AddButton("musicBut", settings, menu.ChangeMusicStatus).transform;
        Ui("musicIcon", menu.musicBut.gameObject).AddComponent<Image>().sprite = menu.musicOn;
        TimeBonus(canvas, menu.CollectTimeBonus);
        var shop = Ui("shopPanel", canvas);
        Pop(shop, true);
        AddText("trianglesViewShopText", Ui("trianglesViewShop", shop), "");
        AddButton("backButton", shop, menu.backOfShop);
        // The three colour items come from the table. The two shapes and the golden item are added
        // by hand, with "ball" free and the golden one under id "5".
        foreach (var (id, color, price) in colors) ShopItem(shop, id, "color", price, color, null);
        ShopItem(shop, "ball", "shape", 0, Color.white, Art("ball"));
        ShopItem(shop, "star", "shape", 30, Color.white, Art("star"));
        ShopItem(shop, "5", "golden", 50, Color.white, Art("goldenTriangle"));
    }

    static void ShopItem(GameObject shop, string id, string type, int price, Color color, Sprite sprite)
    {
        // Colour items pass a null sprite, so the screen shows only their tint, as a hex code
        // unless it is white: red gives #FF0000, black #000000 and white nothing.
        var item = Ui(id, shop);
        var image = item.AddComponent<Image>();
        (image.color, image.sprite) = (color, sprite);
        item.AddComponent<Button>();
        var element = item.AddComponent<ShopElement>();
        (element.ID, element.type, element.price) = (id, type, price);
        AddText("price", item, price + "");
        var highlight = Ui("highlight", item);
        highlight.AddComponent<Image>().sprite = Art("highlight");
        // The highlight child starts inactive, so neither it nor anything under it is part of the
        // shown scene until something activates it.
        highlight.SetActive(false);
    }

    /// <summary>
    /// Builds the time bonus group and returns its timer text. The bonus button starts
    /// non-interactable, so Tap does nothing on it and Show does not list it, and the value text
    /// starts hidden at scale 0.
    /// </summary>
    static Text TimeBonus(GameObject parent, UnityAction collect)
    {
        var bonus = Ui("TimeBonus", parent);
        bonus.AddComponent<Animator>().enabled = false;
        bonus.AddComponent<ParticleSystem>();
        AddButton("bonusButton", bonus, collect).interactable = false;
        Pop(AddText("bonusValText", bonus, "").gameObject, true);
        return AddText("timeBonusText", bonus, "");
    }

    static void Round(int level, GameObject camera, GameObject canvas)
    {
        foreach (var x in new[] { -4.5f, 4.5f })
        {
            var wall = Go(x < 0 ? "wallL" : "wallR", camera, x, 0, 10);
            wall.tag = "wall";
            wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 40);
        }
        // The ball starts exactly on the first pad. At scale 0.5 its collider's radius of 0.5
        // becomes 0.25, so its bottom is at -2.55 - 0.25 = -2.8, the top of the pad built at y -3
        // (half height 0.25 times pad scale 0.8).
        var ball = Go("kulka", null, -1.45f, -2.55f);
        ball.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        ball.AddComponent<SpriteRenderer>().sprite = Art("ball");
        var kulka = ball.AddComponent<KulkaHandle>();
        // The burst is built, then pulled out of the scene by Engine.Prefab, so it only appears
        // when instantiated.
        kulka.wallHit_prefab = Engine.Prefab(Burst("wallHit"));
        (kulka.smokeMaterial, kulka.bubbleHitMaterial) = (new Material { name = "smoke" }, new Material { name = "bubble" });
        var trails = Go("trails", ball);
        foreach (var c in colors) Go(c.id, trails).AddComponent<TrailRenderer>().enabled = false;
        var platDestroy = Engine.Prefab(Burst("platDestroy"));
        // This first platform stays in the scene. The same builder then makes the templates:
        // platform_PF with mode 1, and platform2_PF holding two mode 2 platforms at x -1.5 and
        // 1.5, which is pulled out only after both are added.
        Platform(null, -1, -3, 1, platDestroy);
        var game = Go("GameHandler").AddComponent<GameHandler>();
        game.plats = new List<GameObject>();
        game.platform_PF = Engine.Prefab(Platform(null, 0, 0, 1, platDestroy));
        game.platform2_PF = Go("platform2");
        Platform(game.platform2_PF, -1.5f, 0, 2, platDestroy);
        Platform(game.platform2_PF, 1.5f, 0, 2, platDestroy);
        Engine.Prefab(game.platform2_PF);
        game.icon = new Texture2D { name = "icon" };
        if (level == 2)
        {
            // The tutorial round ends here, after its start text and a hidden, inactive start
            // button. It builds no score views, end panel or share panel, so those GameHandler
            // fields are never set in this scene.
            var tutorial = Go("TutorialHandler").AddComponent<TutorialHandler>();
            tutorial.tutText = AddText("tutText", canvas, "Touch and hold to start");
            tutorial.startBut = AddButton("startBut", canvas, tutorial.StartGame).gameObject;
            Pop(tutorial.startBut, true);
            tutorial.startBut.SetActive(false);
            return;
        }
        AddText("triangleViewText", Ui("triangleView", canvas), "");
        AddText("platViewText", Ui("platView", canvas), "");
        // The end panel starts at scale 0. Its watch-video button and earned-video group are also
        // made inactive, so they stay out of the shown scene even after the panel grows.
        var end = Ui("EndGamePanel", canvas);
        Pop(end, true);
        AddText("bestScore", Ui("best", end), "");
        AddText("platEndViewText", Ui("platEndView", end), "");
        game.watchVid = AddButton("watchVid", end, game.WatchRewVid).gameObject;
        game.watchVid.SetActive(false);
        game.earnedVid = Ui("earnedVid", end);
        AddText("earnedVidText", game.earnedVid, "");
        game.earnedVid.SetActive(false);
        AddButton("playAgain", end, game.Restart);
        AddButton("menuButton", end, game.GoToMenu);
        AddButton("shareButton", end, game.ShowShare);
        AddButton("rateButton", end, game.Rate);
        AddButton("leaderboardButton", end, game.ShowLeaderboards);
        game.timeBonusText = TimeBonus(end, game.CollectTimeBonus);
        game.sharePanel = Ui("sharePanel", canvas);
        Pop(game.sharePanel, true);
        // UnityAction takes no arguments, so each share button wraps Share with its own flag.
        AddButton("facebookButton", game.sharePanel, () => game.Share(true));
        AddButton("otherShareButton", game.sharePanel, () => game.Share(false));
        game.sharePanel.SetActive(false);
    }

    /// <summary>A platform group: the pad sits at the group's origin; its catching trigger and its gem just above it.</summary>
    static GameObject Platform(GameObject parent, float x, float y, int mode, GameObject platDestroy)
    {
        // The root's kinematic body keeps Engine's physics from moving the group. Only the pad and
        // the gem beneath it carry colliders.
        var root = Go("platform", parent, x, y);
        root.AddComponent<Rigidbody2D>().isKinematic = true;
        var rings = Go("rings", root);
        Go("ringL", rings, -1);
        Go("ringR", rings, 1);
        var pad = Go("pad", root);
        pad.transform.localScale = new Vector3(1, 0.8f, 1);
        pad.AddComponent<SpriteRenderer>().sprite = Art("pad");
        var solid = pad.AddComponent<PolygonCollider2D>();
        // The two corner points span x -1 to 1 and y -0.25 to 0.25, which the pad's 0.8 scale
        // flattens to a top 0.2 above the group's origin. usedByEffector makes this box one-way.
        solid.points = new[] { new Vector2(-1, -0.25f), new Vector2(1, 0.25f) };
        solid.usedByEffector = true;
        var trigger = pad.AddComponent<CircleCollider2D>();
        (trigger.isTrigger, trigger.radius, trigger.offset) = (true, 0.6f, new Vector2(0, 1.4f));
        var handle = pad.AddComponent<PlatformHandle>();
        (handle.platMode, handle.ballSize, handle.platDestroyParticle_PF) = (mode, 1.25f, platDestroy);
        var pop = pad.AddComponent<PopUpEffect>();
        (pop.framesNumber, pop.scaleToX, pop.scaleToY) = (8, 1, 0.8f);
        Go("ringLAnchor", pad, -1);
        Go("ringRAnchor", pad, 1);
        var arrow = Go("arrow", pad, 0, -1.5f);
        arrow.AddComponent<SpriteRenderer>().sprite = Art("arrow");
        arrow.SetActive(false);
        Go("slower", pad).SetActive(false);
        var gem = Go("triangle", pad, 0, 1.4f);
        gem.AddComponent<SpriteRenderer>().sprite = Art("triangle");
        var gemTrigger = gem.AddComponent<CircleCollider2D>();
        (gemTrigger.isTrigger, gemTrigger.radius) = (true, 0.3f);
        gem.AddComponent<TriangleCollect>().goldenTriangle = Art("goldenTriangle");
        return root;
    }

    static GameObject Burst(string name)
    {
        var burst = Go(name);
        burst.AddComponent<ParticleSystem>();
        burst.AddComponent<ParticleSystemRenderer>();
        return burst;
    }

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) => Place(new GameObject(name), parent, x, y, z);

    static GameObject Ui(string name, GameObject parent) => Place(new GameObject(name, typeof(RectTransform)), parent, 0, 0, 0);

    /// <summary>
    /// The parent is set before the local position, so the given x, y and z end up relative to the
    /// new parent. A null parent makes them world coordinates.
    /// </summary>
    static GameObject Place(GameObject go, GameObject parent, float x, float y, float z)
    {
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Text AddText(string name, GameObject parent, string text)
    {
        var label = Ui(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button AddButton(string name, GameObject parent, UnityAction click)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>A panel shown by PopUpEffect; a hidden one starts at scale 0.</summary>
    static void Pop(GameObject go, bool hidden)
    {
        var pop = go.AddComponent<PopUpEffect>();
        (pop.framesNumber, pop.scaleToX, pop.scaleToY) = (8, 1, 1);
        if (hidden) go.transform.localScale = new Vector3(0, 0, 1);
    }

    /// <summary>
    /// Sprites and clips carry only a name, which is what Engine.Show and PlayOneShot print.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static AudioClip Clip(string name) => new AudioClip { name = name };
}
