/*
 * Drives the menu screens: the title screen, the level list and card carousel, the credits, the
 * version check and the audio beat helpers. Input comes from Host.Mouse over frames, a level load
 * is seen as a change of the active scene, and Levels builds the level data every test reads back.
 * Title and level tests check spawning, layout and sounds before loading a scene; the credits test
 * checks content and scrolling; the rest check version comparison, level order and beat length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Each level gets the scene name plus "Scene", a red colour and a sprite named after it, so
    /// tests can trace each card back to its level.
    /// </summary>
    static LevelList Levels(params string[] names)
    {
        var list = ScriptableObject.CreateInstance<LevelList>();
        foreach (var name in names)
            list.AllLevel.Add(new LevelInfo { LevelName = name, LevelScene = name + "Scene", LevelColor = Color.red, LevelImage = new Sprite { name = name } });
        return list;
    }

    /// <summary>
    /// Press in one frame and release in the next, so the release falls in a later frame than the
    /// press.
    /// </summary>
    static void Click(float x, float y)
    {
        Host.Mouse(x, y, true);
        Host.Frame();
        Host.Mouse(x, y, false);
        Host.Frame();
    }

    [Fact]
    public void TitleScreenFitsTheScreenSpawnsFlyingMagnetBoysAndLoadsTheMenuOnATap()
    {
        Crate.All.Clear();
        // A 900 by 3200 screen ends up 450 by 3200, with sleep turned off.
        Host.ScreenSize(900, 3200);
        // Crate marks each MagnetBoy copy in the static list, the prefab being the first entry.
        var prefab = Prefab<MagnetBoy>(typeof(Animator), typeof(MagnetBoyAnimationNotifications), typeof(Crate));
        prefab.animator = prefab.GetComponent<Animator>();
        var zone = Make<SpawnZone>();
        zone.transform.position = new Vector3(2, 3, 0);
        var menu = Make<MainMenu>();
        menu.MagnetBoyPrefab = prefab.gameObject;
        // No boy appears in the first 150 frames; the next frame spawns one at the spawn zone,
        // flying, without the notifications component that the prefab keeps.
        Host.Frame(150);
        Assert.Equal((450, 3200, SleepTimeout.NeverSleep), (Screen.width, Screen.height, Screen.sleepTimeout));
        Assert.Single(Crate.All);

        Host.Frame();
        var boy = Crate.All[1].GetComponent<MagnetBoy>();
        Assert.Equal(zone.transform.position, boy.transform.position);
        Assert.True(boy.animator.GetBool("ForceFlying"));
        Assert.Null(boy.GetComponent<MagnetBoyAnimationNotifications>());
        Assert.NotNull(prefab.GetComponent<MagnetBoyAnimationNotifications>());
        Assert.False(prefab.animator.GetBool("ForceFlying"));

        // Ten more boys come in the next 600 frames; a reported death destroys that boy within 50
        // frames and another is spawned.
        Host.Frame(50 * 12);
        Assert.Equal(11, Crate.All.Count);
        menu.MagnetBoyDeath(boy);
        Host.Frame(50);
        Assert.True(boy == null);
        Assert.Equal(12, Crate.All.Count);

        // A tap anywhere loads the Menu scene, which destroys the title screen.
        Click(10, 10);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.True(menu == null);

        // Wider than 9:16: dif is 4/3, and the height is reduced by its reverse, 3/4.
        Host.ScreenSize(1536, 2048);
        // A new title screen, as the first went with the scene load.
        Make<MainMenu>();
        Host.Frame();
        Assert.Equal((1536, 1536), (Screen.width, Screen.height));
    }

    [Fact]
    public void LevelListMakesAButtonPerLevelThatLoadsIt()
    {
        // The element template has a label child whose text each button takes from its level.
        var select = Make<LevelSelect>();
        select.LevelListAsset = Levels("One", "Two", "Three");
        select.ListElementParent = new GameObject("List").transform;
        select.ListElement = new GameObject("Element", typeof(RectTransform), typeof(Button));
        new GameObject("Label", typeof(RectTransform), typeof(Text)).transform.SetParent(select.ListElement.transform);
        Host.Frame();

        var buttons = select.ListElementParent.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "One", "Two", "Three" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // Buttons are laid out 75 apart from y -35 down, and the template is hidden.
        Assert.Equal(new[] { -35f, -110f, -185f }, buttons.Select(b => b.transform.localPosition.y));
        Assert.False(select.ListElement.activeSelf);

        buttons[1].onClick.Invoke();
        Host.Frame();
        Assert.Equal("TwoScene", SceneManager.GetActiveScene().name);
        // On an inactive selector, ShowHiddenMenu still loads the Menu scene.
        var hidden = Make<LevelSelect>();
        hidden.gameObject.SetActive(false);
        hidden.ShowHiddenMenu();
        Host.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    static LevelSelectionController Carousel()
    {
        // The card prefab is marked again after its image, name and thumbnail become its children.
        var card = Prefab<PunchCard>();
        card.levelCard = new GameObject("Card", typeof(Image)).GetComponent<Image>();
        card.levelName = new GameObject("Name", typeof(Text)).GetComponent<Text>();
        card.levelThumbnail = new GameObject("Thumbnail", typeof(Image)).GetComponent<Image>();
        foreach (var part in new Component[] { card.levelCard, card.levelName, card.levelThumbnail })
            part.transform.SetParent(card.transform);
        Host.MarkAsPrefab(card.gameObject);

        var carousel = Make<LevelSelectionController>();
        carousel.levelList = Levels("One", "Two", "Three");
        carousel.punchCardPrefab = card.gameObject;
        carousel.cardContainer = new GameObject("Cards");
        carousel.buttonPanel = new GameObject("Buttons");
        carousel.swipe = Make<AudioSource>("Swipe");
        carousel.checkIn = Make<AudioSource>("CheckIn");
        carousel.checkOut = Make<AudioSource>("CheckOut");
        carousel.scrollSpeedHorizontal = 1;
        Host.Frame();
        return carousel;
    }

    [Fact]
    public void CarouselSwipesBetweenCardsAndPullsOneDownToLoadIt()
    {
        // Shown over a paused level: the carousel runs on unscaled time.
        Time.timeScale = 0;
        // Cards come in list order, each showing its level's name, colour and sprite.
        var carousel = Carousel();
        var cards = carousel.cardContainer.GetComponentsInChildren<PunchCard>();
        Assert.Equal(new[] { "One", "Two", "Three" }, cards.Select(c => c.levelName.text));
        Assert.Equal((Color.red, "Two"), (cards[1].levelCard.color, cards[1].levelThumbnail.sprite.name));

        // A drag from x 900 to 100 hides the buttons while moving; after release and 100 frames
        // the second card is centred, the swipe sound plays and the buttons show again.
        Host.Mouse(900, 960, true);
        Host.Frame();
        for (int x = 700; x >= 100; x -= 200)
        {
            Host.Mouse(x, 960, true);
            Host.Frame();
            Assert.False(carousel.buttonPanel.activeSelf);
        }
        Host.Mouse(100, 960, false);
        Host.Frame(100);
        Assert.Equal(1, carousel.slide, 2);
        Assert.True(carousel.swipe.isPlaying && carousel.buttonPanel.activeSelf);
        Assert.Equal(0, carousel.cards[1].localPosition.x, 1);

        // The next and previous calls move one card each way within 50 frames.
        Click(540, 100);
        carousel.FocusNextLevel();
        Host.Frame(50);
        Assert.Equal(2, carousel.slide, 2);
        Click(540, 100);
        carousel.FocusPrevLevel();
        Host.Frame(50);
        Assert.Equal(1, carousel.slide, 2);

        // Pulling the centre card from y 960 down to 160 lowers it to -520 and plays the check-in
        // sound; on release the check-out sound follows within 5 frames and its level loads 15
        // frames later.
        Host.Mouse(540, 960, true);
        Host.Frame();
        for (int y = 800; y >= 160; y -= 160)
        {
            Host.Mouse(540, y, true);
            Host.Frame();
        }
        Assert.True(carousel.checkIn.isPlaying);
        Assert.Equal(-520, carousel.cards[1].localPosition.y, 0);
        Host.Mouse(540, 160, false);
        Host.Frame(5);
        Assert.True(carousel.checkOut.isPlaying);
        Host.Frame(15);
        Assert.Equal("TwoScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CarouselLoadButtonLoadsTheCentreCard()
    {
        // The load button takes the centre card, the first level here: the check-out sound plays
        // by frame 30 and the scene loads by frame 50.
        var carousel = Carousel();
        carousel.LoadCurrentLevel();
        Host.Frame(30);
        Assert.True(carousel.checkOut.isPlaying);
        Host.Frame(20);
        Assert.Equal("OneScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelsSortByNameLengthThenAlphabeticallyWithCreditsLast()
    {
        // Shorter names come first, so Level2 (6 letters) precedes Level10 (7) and Tutorial (8);
        // Credits goes last despite being 7 letters long.
        var levels = Levels("Credits", "Level10", "Level2", "Tutorial", "Level1").AllLevel;
        levels.Sort();
        Assert.Equal(new[] { "Level1", "Level2", "Level10", "Tutorial", "Credits" }, levels.Select(l => l.LevelName));
    }

    static GameObject Template(string name, params Type[] components)
    {
        // Marked as a prefab, so it serves only as a template for copies.
        var template = new GameObject(name, components);
        Host.MarkAsPrefab(template);
        return template;
    }

    [Fact]
    public void CreditsListTheCreditsTextAndScrollWithWrapping()
    {
        // Collects logged messages to check that only the broken instance reports.
        var errors = new List<string>();
        Application.logMessageReceived += (message, stack, type) => errors.Add(message);
        var parent = new GameObject("Viewport", typeof(RectTransform));
        ((RectTransform)parent.transform).sizeDelta = new Vector2(500, 1000);
        var credits = new GameObject("Credits", typeof(RectTransform)).AddComponent<FillCredits>();
        credits.transform.SetParent(parent.transform);
        ((RectTransform)credits.transform).sizeDelta = new Vector2(500, 2000);
        var placeholder = new GameObject("Placeholder");
        placeholder.transform.SetParent(credits.transform);
        credits.head1 = Template("Head1", typeof(Text), typeof(CreditsElement));
        credits.head1.GetComponent<CreditsElement>().SpacingBottom = 5;
        credits.head2 = Template("Head2", typeof(Text));
        credits.head3 = Template("Head3", typeof(Text));
        credits.text1 = Template("Text1", typeof(Text));
        credits.spacer = Template("Spacer", typeof(LayoutElement));
        credits.spacer.GetComponent<LayoutElement>().preferredHeight = 20;
        credits.image = Template("Image", typeof(Image));
        // A second FillCredits with no templates set, which logs the one error checked below.
        var broken = new GameObject("Broken").AddComponent<FillCredits>();
        broken.transform.SetParent(parent.transform);
        // Filling the credits destroys the placeholder and leaves the filled object inactive.
        Host.Frame();

        Assert.Equal("FillCredits is missing a reference", Assert.Single(errors));
        Assert.True(placeholder == null);
        Assert.False(credits.gameObject.activeSelf);
        // Names each child by template and shows its text, sprite name or spacer height.
        var shown = credits.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.name.Replace("(Clone)", "") + ":" +
            (t.GetComponent<Text>()?.text ?? t.GetComponent<Image>()?.sprite.name ?? t.GetComponent<LayoutElement>().preferredHeight.ToString()));
        // Head1's SpacingBottom of 5 shows as a 5-high spacer after the heading; the 20-high
        // spacers come from the spacer template.
        Assert.Equal(new[] { "Spacer:10", "Head1:Credits", "Spacer:5", "Spacer:20", "Head2:Game Design", "Text1:The team",
            "Head2:Programming", "Head3:Gameplay", "Text1:The team", "Head3:Menus", "Text1:The team", "Head2:Art", "Text1:The team",
            "Spacer:20", "Image:Logo", "Spacer:20" }, shown);

        credits.gameObject.SetActive(true);
        Host.Frame();
        // The first active frame scrolls up by 2 × 1920 / 1000 units per second of frame time.
        Assert.Equal(2 * 1920 / 1000f * Time.deltaTime, credits.transform.position.y, 4);
        // Dragging down 100 from near the start wraps the credits to 3000, the 2000-high content
        // plus the 1000-high viewport, and dragging back up returns them to 0.
        Host.Mouse(0, 500, true);
        Host.Frame();
        Host.Mouse(0, 400, true);
        Host.Frame();
        Assert.Equal(3000, credits.transform.position.y);
        Host.Mouse(0, 500, true);
        Host.Frame();
        Assert.Equal(0, credits.transform.position.y);
        // A quick upward drag that ends in a release flings the credits over 100 units in 60
        // frames; they then hold still for 80 frames before scrolling again.
        Host.Mouse(0, 550, true);
        Host.Frame();
        Host.Mouse(0, 550, false);
        Host.Frame(60);
        float flung = credits.transform.position.y;
        Assert.True(flung > 100);
        Host.Frame(80);
        Assert.Equal(flung, credits.transform.position.y);
        Host.Frame(20);
        Assert.True(credits.transform.position.y > flung);
    }

    [Fact]
    public void VersionCheckReportsOnlyANewerOnlineVersion()
    {
        // The local version read by the check.
        Assert.Equal("1.0.0", VersionSystem.GetVersion());
        var folder = Directory.CreateTempSubdirectory().FullName;
        using var server = new VersionServer(folder);
        // Routes the check's HTTP requests through a local server that serves Version.txt from the
        // temporary folder; clearing no_proxy leaves no host exempt.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
        Environment.SetEnvironmentVariable("no_proxy", null);
        var menu = Make<MainMenu>();
        // Only a strictly newer online version reports true; an equal, older or empty one reports
        // false, and each result arrives within one frame.
        foreach (var (online, newer) in new[] { ("1.0.1", true), ("1.1.0", true), ("1.0.0", false), ("0.9.9", false), ("", false) })
        {
            File.WriteAllText(Path.Combine(folder, "Version.txt"), online);
            bool? result = null;
            menu.StartCoroutine(VersionSystem.CheckForNewVersion(r => result = r));
            Host.Frame();
            Assert.Equal(newer, result);
        }
    }

    [Fact]
    public void BeatLengthAndPolarity()
    {
        var audio = ScriptableObject.CreateInstance<AudioList>();
        audio.BPM = 120;
        // At 120 BPM a beat lasts 0.5 seconds; with Takt 3 it becomes two thirds of a second.
        Assert.Equal(0.5f, audio.CalculateBeatLength());
        audio.Takt = 3;
        Assert.Equal(0.667f, audio.CalculateBeatLength(), 3);
        // Positive maps to 1, Negative to -1 and any other value to 0.
        Assert.Equal(new[] { 1, -1, 0 }, new[] { Polarity.Positive, Polarity.Negative, (Polarity)2 }.Select(PolarityExt.PolarityToInt));
    }
}
