// The game's three scenes in build order, laid out in code as the engine's scene files would hold
// them: every inspector field that the scripts read is set here.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene is given by name with the method that builds its objects, in this order.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Frontend", Frontend);
        Engine.RegisterScene("FNgame", Fight);
    }

    /// <summary>
    /// The object is parented and its active state set before it is returned, so objects made with
    /// active false stay hidden until a script shows them.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();
    /// <summary>
    /// Tex and Label each make a new child object holding one widget, named as given.
    /// </summary>
    static UITexture Tex(string name, GameObject parent) => Add<UITexture>(Obj(name, parent));
    static UILabel Label(string name, GameObject parent) => Add<UILabel>(Obj(name, parent));
    /// <summary>
    /// A blank, named 64 by 64 texture where a real picture would stand.
    /// </summary>
    static Texture2D Blank(string name) => new Texture2D(64, 64) { name = name };
    /// <summary>
    /// Only name and length are set; the clip holds no sound data.
    /// </summary>
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    /// <summary>A tween that waits to be played, as tweens are set up in the inspector.</summary>
    static T Tween<T>(Component widget, float duration) where T : UITweener
    {
        // The tween is added to the widget's own object, so several tweens on one widget share
        // that object.
        var tween = widget.gameObject.AddComponent<T>();
        tween.duration = duration;
        // Disabled, so the tween doesn't run when the scene starts; the game's scripts play it
        // when they need it.
        tween.enabled = false;
        return tween;
    }

    static TweenScale Scale(Component widget, float duration, float to)
    {
        var tween = Tween<TweenScale>(widget, duration);
        // z stays 1, so the widget scales only in x and y: to 1.2 makes it 20 percent larger.
        tween.to = new Vector3(to, to, 1f);
        return tween;
    }

    static TweenAlpha Fade(Component widget, float duration, float from, float to)
    {
        var tween = Tween<TweenAlpha>(widget, duration);
        tween.from = from;
        tween.to = to;
        return tween;
    }

    static TweenColor Flash(Component widget, float duration)
    {
        var tween = Tween<TweenColor>(widget, duration);
        // Only the end colour is set; the start colour keeps the tween's default.
        tween.to = Color.red;
        return tween;
    }

    /// <summary>A flash that goes to red and back until it is switched off.</summary>
    static TweenColor Blink(Component widget, float duration)
    {
        var tween = Flash(widget, duration);
        // PingPong makes the tween go to red and back again instead of stopping once at red.
        tween.style = UITweener.Style.PingPong;
        return tween;
    }

    static void Loading()
    {
        // The loading scene holds nothing but the banner.
        Add<FrontBanner>(Obj("FrontBanner"));
    }

    static ElementsProgress Progress(GameObject parent, UITexture level)
    {
        // Two bonus icons, index 0 for the special attack and 1 for the combo, each with a 0.2 s
        // scale tween to 1.2; the level bar is the one passed in or, when null, a new Level
        // texture.
        var spec = Tex("BonusSpec", parent);
        var combo = Tex("BonusCombo", parent);
        return new ElementsProgress
        {
            ProgressLevel = level ?? Tex("Level", parent),
            Bonus_scale = new[] { Scale(spec, 0.2f, 1.2f), Scale(combo, 0.2f, 1.2f) },
            Bonus_color = new[] { spec, combo },
        };
    }

    /// <summary>The tournament tower: five locations named after five stages, two enemies each, moved down past the player's icon.</summary>
    static TowerFightControl Tower(GameObject controlHost, GameObject widget, GlobalInfo config)
    {
        // The tower control can live on another object than its widget; all its icons are children
        // of the widget.
        var tower = Add<TowerFightControl>(controlHost);
        tower._SelfWidgetTournament = widget;
        tower._MyIconPers = Tex("PlayerIcon", widget);
        tower._LevelProgress = Tex("PlayerLevel", widget);
        var column = Obj("Tower", widget);
        // The column moves to y -1100 over 3 s, down past the player's icon.
        tower._Tower = Tween<TweenPosition>(column.transform, 3f);
        tower._Tower.to = new Vector3(0, -1100, 0);
        // config.stages needs at least five entries, or stages[i] throws.
        tower._ListEnemies = new ListEnemies[5];
        for (int i = 0; i < 5; i++)
        {
            var location = Obj(config.stages[i].stageName, column);
            // Locations stand 200 apart going up: y 100, 300, 500, 700 and 900.
            location.transform.localPosition = new Vector3(0, 100 + 200 * i, 0);
            var enemies = new ListEnemies
            {
                NameLocation = config.stages[i].stageName,
                IconLocation = Add<UITexture>(location),
                IconEnemy = new UITexture[2],
                CharEnemy = new CharacterInfo_UFE[2],
            };
            for (int j = 0; j < 2; j++)
            {
                enemies.IconEnemy[j] = Tex("Enemy " + (j + 1), location);
                // Each enemy icon fades in from 0 to 1 over 0.5 s.
                Fade(enemies.IconEnemy[j], 0.5f, 0f, 1f);
                // Enemies go round the character list: with four characters, location 0 gets
                // characters 1 and 2 and location 3 gets characters 0 and 1.
                enemies.CharEnemy[j] = config.characters[(i + j + 1) % config.characters.Length];
            }
            tower._ListEnemies[i] = enemies;
        }
        return tower;
    }

    static void Frontend()
    {
        // The configuration comes from the resource UFE_Config_; its character count sizes every
        // per-character array below.
        var config = (GlobalInfo)Resources.Load("UFE_Config_");
        int count = config.characters.Length;
        var root = Obj("UI Root");
        Add<GUIMenuControl>(root);
        Add<NMenu>(root);

        var modes = Obj("SelectModeGame", root);
        var select = Add<SelectModeGame>(modes);
        select.WidgetSelectModeGame = Obj("WidgetSelectModeGame", modes);
        // The company, tournament and upgrade widgets start hidden; the mode selection and stats
        // widgets start shown.
        select.WidgetCompany = Obj("WidgetCompany", modes, false);
        select.WidgetTournament = Obj("WidgetTournament", modes, false);
        select.WidgetUpgradeChar = Obj("WidgetUpgradeChar", modes, false);
        select.WidgetStats = Obj("WidgetStats", modes);
        select.TemplateButtonBack = Obj("ButtonBack", root);

        var characters = Add<ApplySelectCharacter>(Obj("Characters", root));
        var progress = Add<ShowLevelProgress>(Obj("LevelProgress", root));
        characters._CharList = new CharactersList[count];
        characters._LockStatChars = new LockStatChars[count];
        progress.ScreenSelectChar = new ElementsProgress[count];
        // For each character index, the button Char (i+1) under the company widget gets its icon,
        // lock and progress, so _CharList, _LockStatChars and ScreenSelectChar line up by index.
        for (int i = 0; i < count; i++)
        {
            var button = Obj("Char (" + (i + 1) + ")", select.WidgetCompany);
            characters._CharList[i] = new CharactersList { IconChar = Add<UITexture>(button), CharUFE = config.characters[i] };
            var lockIcon = Obj("Lock", button);
            characters._LockStatChars[i] = new LockStatChars { ObjLock = lockIcon, LblNeedCountUnlock = Label("LockCount", lockIcon) };
            progress.ScreenSelectChar[i] = Progress(button, null);
        }

        var upgrade = Add<UpgradeCharacter>(Obj("Upgrade", root));
        // The reset script shares the upgrade object.
        Add<ResetToDeffValueCharacters>(upgrade.gameObject);
        var upgradeWidget = select.WidgetUpgradeChar;
        upgrade.IconSelectChar = Tex("Portrait", upgradeWidget);
        upgrade.LevelProgress = Tex("LevelBar", upgradeWidget);
        // The three stats share one index s across all five arrays below.
        string[] stats = { "Speed", "HP", "Damage" };
        upgrade.WidgetPackage = new TweenAlpha[3];
        upgrade._UIPackageUpgrd = new UIPackageUpgrd[3];
        upgrade.IconBoughtPac = new UITexture[3];
        upgrade.BttnOnModif = new UITexture[3];
        upgrade._UIProgress = new UIProgress[3];
        for (int s = 0; s < 3; s++)
        {
            upgrade.BttnOnModif[s] = Tex("upgradePackage" + stats[s], upgradeWidget);
            upgrade.IconBoughtPac[s] = Tex("Bought" + stats[s], upgradeWidget);
            Scale(upgrade.IconBoughtPac[s], 0.2f, 1.2f);
            var packages = Add<UIWidget>(Obj("Packages" + stats[s], upgradeWidget));
            upgrade.WidgetPackage[s] = Fade(packages, 0.2f, 0f, 1f);
            upgrade._UIPackageUpgrd[s] = new UIPackageUpgrd { PricePackage = new UILabel[3], IconPackage = new UITexture[3] };
            upgrade._UIProgress[s] = new UIProgress { IconThumble = new UITexture[3] };
            // Each stat has three packages, each an icon with a price label, and three thumb
            // icons: s 1 and k 2 gives the texture HP package 3.
            for (int k = 0; k < 3; k++)
            {
                var icon = Tex("iconP (" + (k + 1) + ")", packages.gameObject);
                icon.mainTexture = Blank(stats[s] + " package " + (k + 1));
                upgrade._UIPackageUpgrd[s].IconPackage[k] = icon;
                upgrade._UIPackageUpgrd[s].PricePackage[k] = Label("Price", icon.gameObject);
                upgrade._UIProgress[s].IconThumble[k] = Tex("Thumb" + stats[s] + " " + (k + 1), upgradeWidget);
            }
        }
        upgrade.DeffIconBttnOnModif = Blank("ModifDefault");
        upgrade.IconScore = Tex("IconScore", upgradeWidget);
        // The score icon carries two tweens, a flash to red and a scale to 1.2.
        Flash(upgrade.IconScore, 0.2f);
        Scale(upgrade.IconScore, 0.2f, 1.2f);
        upgrade.LabelScore = Label("Score", upgradeWidget);
        Flash(upgrade.LabelScore, 0.2f);
        upgrade.BttnFullUp = Tex("ButtonFullUp", upgradeWidget);
        // The full upgrade button fades from 1 to 0.5 over 0.5 s; its collider lets it be tapped.
        Fade(upgrade.BttnFullUp, 0.5f, 1f, 0.5f);
        Add<BoxCollider>(upgrade.BttnFullUp.gameObject);
        upgrade.BttnNextPlay = Add<UISprite>(Obj("ButtonPlay", upgradeWidget));
        // The shop button starts hidden.
        upgrade.BttnShop = Add<UISprite>(Obj("ButtonShop", upgradeWidget, false));
        // The upgrade screen's level bar is upgrade.LevelProgress itself, so both hold the same
        // texture; the frontend has no game screen bars.
        progress.ScreenUpgradeChar = new[] { Progress(upgradeWidget, upgrade.LevelProgress) };
        progress.ScreenGame = new ElementsProgress[0];

        var bonus = Add<BonusControl>(Obj("Bonus", root));
        // Index 0 is the special attack bonus and 1 the combo, the same order as the bonus icons
        // Progress makes.
        bonus.BonusTexture = new Texture[] { Blank("BonusSpecAttack"), Blank("BonusComboAttack") };
        // The bonus window starts hidden; its background fades in and its icon grows to 1.2, both
        // over 0.3 s.
        bonus.WidgetOpenBonus = Obj("WidgetOpenBonus", root, false);
        bonus._Background = Fade(Tex("Background", bonus.WidgetOpenBonus), 0.3f, 0f, 1f);
        bonus._IconBonus = Scale(Tex("IconBonus", bonus.WidgetOpenBonus), 0.3f, 1.2f);

        var energy = Add<EnergyForGame>(Obj("Energy", root));
        var energyShown = Tex("EnergyBarShown", energy.gameObject);
        // The second energy bar flashes red; the first has no tween.
        Flash(energyShown, 0.5f);
        energy.ProgressEnergy = new[] { Tex("EnergyBar", energy.gameObject), energyShown };
        var energyIcon = Tex("IconEnergy", energy.gameObject);
        // The energy icon grows to 1.3 and flashes, both over 0.2 s.
        energy.IconEnergy_Scale = Scale(energyIcon, 0.2f, 1.3f);
        energy.IconEnergy_Color = Flash(energyIcon, 0.2f);

        var tower = Tower(Obj("TowerControl", root), select.WidgetTournament, config);
        // The tournament screen's level bar is the tower's PlayerLevel texture, so both hold the
        // same one.
        progress.ScreenTowerTournament = new[] { Progress(select.WidgetTournament, tower._LevelProgress) };

        var shopObj = Obj("Shop", root);
        var shop = Add<ShopControl>(shopObj);
        shop.WidgetMessageNoWiFi = Obj("MessageNoWiFi", shopObj);
        shop.NoAdsButton = Obj("ButtonNoAds", shopObj);
        // The frontend shop has no in-game no-ads buttons; the fight scene builds its own shop
        // with them.
        shop.ButtonsNoAds_GameScene = new GameObject[0];
        string[] boosts = { "BoostX1_5", "BoostX2", "BoostX3" };
        shop._ShopElements = new ShopElements[3];
        // Three boost items, in the order of boosts; each is a widget scaled to 0.9 on press, with
        // a collider, a timer, a price, a disconnect marker and two icons, index 0 to buy and 1
        // bought.
        for (int b = 0; b < 3; b++)
        {
            var element = Add<UIWidget>(Obj(boosts[b], shopObj));
            Scale(element, 0.2f, 0.9f);
            Add<BoxCollider>(element.gameObject);
            shop._ShopElements[b] = new ShopElements
            {
                LblTimer = Label("Timer", element.gameObject),
                LblPrice = Label("Price", element.gameObject),
                SprtDisconnect = Obj("Disconnect", element.gameObject),
                IconItemBuy = new[] { Tex("IconBuy", element.gameObject), Tex("IconBought", element.gameObject) },
                WidgetItemBuy = element,
            };
        }

        var settings = Add<GameSettingPanel>(Obj("Settings", root));
        settings.SoundEnable = Obj("SoundOn", settings.gameObject);
        settings.SoundDisable = Obj("SoundOff", settings.gameObject);
        settings.MusicEnable = Obj("MusicOn", settings.gameObject);
        settings.MusicDisable = Obj("MusicOff", settings.gameObject);
        settings.Sound = Add<UISlider>(Obj("SoundSlider", settings.gameObject));
        settings.Music = Add<UISlider>(Obj("MusicSlider", settings.gameObject));
        // The sliders' changes call the panel's methods by name through EventDelegate.
        settings.Sound.onChange.Add(new EventDelegate(settings, "SetSoundVolume"));
        settings.Music.onChange.Add(new EventDelegate(settings, "SetMusicVolume"));

        // Two menu labels, with states 0 and 1.
        SelectLabels(root, "MenuLabel", GlobalSelect.enScene.menu);

        var picture = Obj("Picture", root);
        // One picture has a 200 by 100 sprite and the other none; both carry an aspect fitter and
        // its helper.
        Add<Image>(picture).sprite = new Sprite("Picture", 200, 100);
        Add<AspectRatioFitter>(picture);
        Add<AspectRatioHelper>(picture);
        var blank = Obj("PictureBlank", root);
        Add<Image>(blank);
        Add<AspectRatioFitter>(blank);
        Add<AspectRatioHelper>(blank);

        // The offer object sits at the top level, outside the UI root, and holds the root and the
        // shop object.
        var offer = Add<SpecialOffer>(Obj("SpecialOffer"));
        offer.NGUIObj = root;
        offer.InnapsShop = shopObj;
    }

    static void SelectLabels(GameObject parent, string name, GlobalSelect.enScene scene)
    {
        // Each label is named with its index, like MenuLabel 0, carries a scale tween and has
        // CurStateSelect equal to that index.
        for (int i = 0; i < 2; i++)
        {
            var label = Label(name + " " + i, parent);
            Scale(label, 0.2f, 1.2f);
            var select = Add<GlobalSelect>(label.gameObject);
            select.CurStateSelect = i;
            select.SceneType = scene;
        }
    }

    static GameObject Button(string name, GameObject parent)
    {
        // The sprite's collider makes the button tappable; the object, not the sprite, is
        // returned.
        var button = Add<UISprite>(Obj(name, parent));
        Add<BoxCollider>(button.gameObject);
        return button.gameObject;
    }

    static void Fight()
    {
        // Runs before anything in the scene is built, so every later reader of UFE.config sees two
        // separate characters when both players chose the same one.
        global::Fight.GiveEachFighterItsOwnCharacter();
        var config = UFE.config;
        var menu = Add<NGameMenu>(Obj("NGameMenu"));
        menu.restartButton = Button("ButtonRestart", menu.gameObject);
        menu.menuButton = Button("ButtonMenu", menu.gameObject);
        menu.playBackButton = Button("ButtonPlayBack", menu.gameObject);
        menu.pauseButton = Button("ButtonPause", menu.gameObject);
        menu.nextLevelButton = Button("ButtonNextLevel", menu.gameObject);

        // The no WiFi window starts hidden at the top level; the HUD and the in-game shop both
        // hold it.
        var noWiFi = Obj("WindowNoWiFi", null, false);
        var window = Add<WindowNoWiFi_InGame>(noWiFi);
        window._SettingsPanel = Obj("SettingsPanel");

        var gui = Add<GUICtrl>(Obj("GUI"));
        var hud = gui.gameObject;
        gui.SpecAttackButton = Add<UISprite>(Button("ButtonSpec", hud));
        gui.ComboAttackButton = Add<UISprite>(Button("ButtonCombo", hud));
        gui.ArmorButton = Button("ButtonArmor", hud);
        gui.p1HPBar = Tex("P1HP", hud);
        // Each player's HP bar and armor fade from 1 to 0.3 over 0.2 s; gauges, portraits and the
        // timer back blink to red and back.
        gui.p1HPBarTween = Fade(gui.p1HPBar, 0.2f, 1f, 0.3f);
        gui.p1GaugeBar = Tex("P1Gauge", hud);
        gui.p1GaugeBarTween = Blink(gui.p1GaugeBar, 0.3f);
        gui.p1Armor = Tex("P1Armor", hud);
        gui.p1ArmorTween = Fade(gui.p1Armor, 0.2f, 1f, 0.3f);
        gui.p1win1Txtr = Tex("P1Win1", hud);
        gui.Player_1_Text = Tex("P1Portrait", hud);
        Blink(gui.Player_1_Text, 0.3f);
        gui.p2HPBar = Tex("P2HP", hud);
        gui.p2HPBarTween = Fade(gui.p2HPBar, 0.2f, 1f, 0.3f);
        gui.p2GaugeBar = Tex("P2Gauge", hud);
        gui.p2GaugeBarTween = Blink(gui.p2GaugeBar, 0.3f);
        gui.p2win1Txtr = Tex("P2Win1", hud);
        gui.Player_2_Text = Tex("P2Portrait", hud);
        Blink(gui.Player_2_Text, 0.3f);
        // The win markers' widgets are switched off while their objects stay active.
        foreach (var marker in new[] { gui.p1win1Txtr, gui.p2win1Txtr }) marker.enabled = false;
        gui._Timer = Label("Timer", hud);
        gui.SprtTimer = Tex("TimerBack", hud);
        Blink(gui.SprtTimer, 0.3f);
        gui.LblCountRound = Label("Round", hud);
        gui.LblScore = Label("Score", hud);
        // Pause, win and lose start hidden; the score widget starts shown.
        gui.WidgetPause = Obj("WidgetPause", hud, false);
        gui.WidgetNoWiFi = noWiFi;
        gui.WidgetWin = Obj("WidgetWin", hud, false);
        gui.WidgetLose = Obj("WidgetLose", hud, false);
        gui.WidgetScore = Obj("WidgetScore", hud);
        var win = gui.WidgetWin;
        gui.GrpObjPlus = Obj("PlusScore", win);
        gui.GrpObjPlusTourn = Obj("PlusTournament", win);
        gui.IconsPlus = new GameObject[3];
        string[] plus = { "PlusTime", "PlusSpec", "PlusCombo" };
        // The time, special and combo icons each grow to 1.2 over 0.3 s; the array holds their
        // objects.
        for (int i = 0; i < 3; i++) gui.IconsPlus[i] = Scale(Tex(plus[i], gui.GrpObjPlus), 0.3f, 1.2f).gameObject;
        gui.LblCurrScore = Label("CurrentScore", gui.GrpObjPlus);
        gui.LblPlusScore = Label("PlusScoreValue", gui.GrpObjPlus);
        var tournament = gui.GrpObjPlusTourn;
        gui.ProgressArmor = Tex("ArmorProgress", tournament);
        gui.IconNewUnlockChar = Tex("NewCharacter", tournament);
        gui.IconNewUnlockChar_Tween = Scale(gui.IconNewUnlockChar, 0.3f, 1.2f);
        gui.ContainerArmorTween = Fade(Tex("ArmorContainer", tournament), 0.3f, 0f, 1f);
        gui.ContainerUnlockCharTween = Fade(Tex("UnlockContainer", tournament), 0.3f, 0f, 1f);
        gui.LblCountWin = Label("CountWin", tournament);
        gui.IconUnlockChar = Tex("UnlockCharacter", tournament);
        // Armor is the name of the child objects made under Player1 and Player2 below.
        gui.NameObjectArmor = "Armor";
        // The intro is a bare move with only its name set, not one from a character's move list.
        gui._Intro = new MoveInfo { moveName = "Intro" };

        var status = Add<DetectStatusGame>(Obj("GameStatus"));
        // The status widget starts hidden and serves both as the tower's control host and as its
        // widget.
        status._WidgetTournament = Obj("WidgetTournament", status.gameObject, false);
        var tower = Tower(status._WidgetTournament, status._WidgetTournament, config);
        var progress = Add<ShowLevelProgress>(status._WidgetTournament);
        // Only the tournament screen has a level bar here; the other three screens are empty.
        progress.ScreenSelectChar = progress.ScreenUpgradeChar = progress.ScreenGame = new ElementsProgress[0];
        progress.ScreenTowerTournament = new[] { Progress(status._WidgetTournament, tower._LevelProgress) };

        // Player1 and Player2 each get a child named Armor.
        foreach (var player in new[] { "Player1", "Player2" }) Obj("Armor", Obj(player));

        var input = Obj("Input");
        var joystick = Add<Joystick>(input);
        joystick.foregroundTexture = new Texture2D(32, 32) { name = "JoystickKnob" };
        joystick.backgroundTexture = new Texture2D(64, 64) { name = "JoystickBack" };
        joystick.fireButtonTexture = new Texture2D(64, 64) { name = "FireButton" };
        // FightEngine.Update calls InputInterface.Inst.UpdateButInput each frame, once this
        // component exists.
        Add<InputInterface>(input).joystickThreshold = 0.5f;

        Add<GlobalMenuSetting>(Obj("GlobalMenuSetting"));
        var mac = Add<MacGameMenu>(Obj("MacGameMenu"));
        var global = Obj("GlobalWidget", mac.gameObject);
        mac.BlackScreen = Obj("BlackScreen", mac.gameObject);
        // Each menu label runs the named MacGameMenu method when clicked: Back resumes, Restart
        // restarts, Exit exits, NextLevel goes on.
        UILabel MenuLabel(string name, string method)
        {
            var label = Label(name, global);
            Add<UIEventTrigger>(label.gameObject).onClick.Add(new EventDelegate(mac, method));
            return label;
        }
        mac.BackButton = MenuLabel("Back", "Resume");
        mac.RestartButton = MenuLabel("Restart", "RestartGame");
        mac.ExitButton = MenuLabel("Exit", "Exit");
        mac.NextLevel = MenuLabel("NextLevel", "OnNextLevel");

        SelectLabels(Obj("GameLabels"), "GameLabel", GlobalSelect.enScene.game);
        // The pause panel is a separate top-level object, not a child of its holder.
        Add<SetOnAtPause>(Obj("PauseHolder")).panel = Obj("PausePanel");

        var shop = Add<ShopControl>(Obj("Shop"));
        // The in-game shop shares the no WiFi window with the HUD; its no-ads buttons sit in the
        // pause and win widgets, and it sells no items.
        shop.isGameScene = true;
        shop.WidgetMessageNoWiFi = noWiFi;
        shop.ButtonsNoAds_GameScene = new[] { Obj("ButtonNoAdsPause", gui.WidgetPause), Obj("ButtonNoAdsWin", gui.WidgetWin) };
        shop._ShopElements = new ShopElements[0];

        var levels = Add<LoadLevelController>(Obj("Levels"));
        foreach (var stage in config.stages)
            levels.ListLevels.Add(new GameObject(stage.stageName) { tag = stage.stageName });

        var tutorial = Add<TutorialControl>(Obj("Tutorial"));
        tutorial.Joystic = Obj("JoystickHint", tutorial.gameObject);
        // The joystick hint gets a widget that grows to 1.2 over 0.3 s.
        tutorial.JoysticTween = Scale(Add<UIWidget>(tutorial.Joystic), 0.3f, 1.2f);

        var music = Add<CustomAudioSource>(Obj("Music"));
        music.AutoPlay = true;
        music.CustomLoop = true;
        music.LoopInterval = 3f;
        // Two 3 s themes loop with a 3 s interval; the first theme is also the audio source's
        // starting clip.
        music.LoopSounds = new[] { Clip("Theme A", 3f), Clip("Theme B", 3f) };
        music.GetComponent<AudioSource>().clip = music.LoopSounds[0];
        var gong = Add<CustomAudioSource>(Obj("Gong"));
        gong.AutoPlay = true;
        // The gong starts 0.5 s after the scene and is destroyed when it ends.
        gong.DelayedStart = 0.5f;
        gong.DestroyOnEnd = true;
        gong.GetComponent<AudioSource>().clip = Clip("Gong", 1f);

        var smoke = Obj("Smoke");
        Add<AudioSource>(smoke);
        // The smoke plays one of two hiss clips through its own audio source.
        Add<SmokeParticles>(smoke).extinguishSounds = new[] { Clip("Hiss A", 1f), Clip("Hiss B", 1f) };

        var hit = Obj("HitEffect");
        Add<ParticleSystem>(hit).startLifetime = 1f;
        Add<ParticleSystemMultiplier>(hit).multiplier = 2f;
        // The hit effect lives 1 s, doubled by its multiplier, and is only deactivated at its end
        // rather than destroyed.
        Add<CFX_AutoDestructShuriken>(hit).OnlyDeactivate = true;

        var hose = Obj("WaterHose");
        Add<ParticleSystem>(hose);
        Add<WaterHoseParticles>(hose);
        // Fight.Spray finds the active hose and makes its particles hit an object by name, such as
        // Fire.
        Add<Fire>(Obj("Fire"));

        // Its Start calls Fight.Begin, and each frame its Update clears player 1's controller
        // before reading the input.
        Add<FightEngine>(Obj("FightEngine"));
    }
}
