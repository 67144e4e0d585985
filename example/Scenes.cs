/*
 * Builds each scene for Host from code. Install passes Build to Host as the scene builder and
 * HostPhysics.Step as the fixed step. Build chooses a builder by scene name and returns false for
 * a name it does not know. Each builder creates objects through Make and the small helpers below,
 * then sets the game components' public fields to those objects. Objects that are spawned rather
 * than placed are created through Prefab and registered with Host.MakePrefab.
 */
using System.Collections.Generic;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the game's scenes and prefabs, built in code as the editor would wire them. Art is a
/// blank placeholder: sprites and clips are named only.
/// </summary>
public static class Scenes
{
    public static void Install()
    {
        Host.sceneBuilder = Build;
        Host.fixedStep = HostPhysics.Step;
    }

    /// <summary>
    /// The level number is never used, so every "Play " name followed by an integer builds the same
    /// layout. "Play 1", "Play 12" and even "Play -1" all match, while "Play" or "Play x" returns
    /// false.
    /// </summary>
    public static bool Build(string name)
    {
        if (name == "splpage")
        {
            Splash();
        }
        else if (name == "Menu")
        {
            Menu();
        }
        else if (name == "Demo")
        {
            Demo();
        }
        else if (name.StartsWith("Play ") && int.TryParse(name.Substring(5), out _))
        {
            Play();
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. x and y are local to the parent, z is
    /// always 0, and the tag defaults to Untagged.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active: active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each call makes its own 1x1 texture carrying the art name, with a sprite over it, so two
    /// calls with the same name still give two distinct sprites.
    /// </summary>
    static Sprite Art(string name)
    {
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), Vector2.zero);
    }

    /// <summary>
    /// The index is appended to the name, so a count of 4 with "Heart" gives Heart0 to Heart3, each
    /// with its own sprite.
    /// </summary>
    static Image[] Images(string name, Transform parent, int count, string sprite)
    {
        Image[] images = new Image[count];
        for (int i = 0; i < count; i++)
        {
            images[i] = Add<Image>(name + i, parent);
            images[i].sprite = Art(sprite);
        }
        return images;
    }

    /// <summary>
    /// Index 0 holds the off star and index 1 the on star.
    /// </summary>
    static Sprite[] Stars()
    {
        return new[] { Art("star_off"), Art("star_on") };
    }

    /// <summary>
    /// The offset lifts the box by half its height, so its bottom edge sits on the object's
    /// position. A box of height 1 placed at y 0 spans y 0 to 1.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, height / 2);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Canvas()
    {
        return Make("Canvas");
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for. The camera is then moved to z -10, and an
    /// orthographic size of 3 shows 3 units above and below its centre.
    /// </summary>
    static void MainCamera(float x, float y)
    {
        Make("Main Camera", null, x, y, "MainCamera").AddComponent<Camera>().orthographicSize = 3;
        Camera.main.transform.position = new Vector3(x, y, -10);
    }

    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Host.MakePrefab(go);
        return go;
    }

    static void Splash()
    {
        Transform canvas = Canvas().transform;
        GameObject popup = Make("NetworkPopup", canvas);
        AdsControl ads = Add<AdsControl>("AdsControl");
        ads.popupNetwork = popup;
        ads.btnStartGame = Add<Button>("BtnStart", popup.transform);

        // The loading overlay lives here, in the scene loaded once, and is kept across loads.
        GameObject loading = Make("LoadingRoot");
        Animator fade = Make("Loading", loading.transform).AddComponent<Animator>();
        // Each event is set at the same value as its state's length, 0.5. Only In is given a third
        // argument, Out.
        fade.AddState("In", 0.5f, "Out");
        fade.AddEvent("In", 0.5f, "EndIn");
        fade.AddState("Out", 0.5f);
        fade.AddEvent("Out", 0.5f, "EndOut");
        fade.defaultState = "In";
        fade.gameObject.AddComponent<LoadingControl>();
    }

    static void Menu()
    {
        MainCamera(0, 0);
        Transform canvas = Canvas().transform;
        MenuControl menu = Add<MenuControl>("MenuControl");
        menu.removeadsButton = Make("RemoveAds", canvas);
        menu.txtCoin = Label("Coin", canvas);
        menu.animCoin = menu.txtCoin.gameObject.AddComponent<Animator>();
        GameObject gift = Make("Gift", canvas);
        menu.timeBonusTxt = Label("TimeBonus", gift.transform, "200");
        // The daily panel and the other menu popups below start inactive, and their children are
        // built inside them.
        menu.dailyObj = Make("Daily", canvas, active: false);
        menu.collectInvi = Make("CollectInvi", menu.dailyObj.transform);
        menu.collectActive = Make("CollectActive", menu.dailyObj.transform);
        menu.x2 = Make("X2", menu.dailyObj.transform);
        menu.txtCoinBonus = Label("CoinBonus", menu.dailyObj.transform, "100");
        menu.notads = Make("NoAds", canvas, active: false);
        menu.comback = Make("ComeBack", canvas, active: false);
        menu.moergame = Make("MoreGame", canvas, active: false);
        menu.banner1 = Make("Banner1", menu.moergame.transform);
        menu.banner2 = Make("Banner2", menu.moergame.transform);

        // Ten level slots, Slot0 to Slot9, each get a button image, a number label and three star
        // images. slm.spr holds the open, selected and locked art in that order.
        SlmControl slm = Add<SlmControl>("SelectLevel", canvas, false);
        slm.spr = new[] { Art("level_open"), Art("level_selected"), Art("level_locked") };
        slm.sprStar = Stars();
        slm.itemSelectLevels = new ItemSelectLevel[10];
        for (int i = 0; i < 10; i++)
        {
            ItemSelectLevel item = Add<ItemSelectLevel>("Slot" + i, slm.transform);
            item.imgBt = item.gameObject.AddComponent<Image>();
            item.txtLevel = Label("Number", item.transform);
            item.starImg = Images("StarImg", item.transform, 3, "star_off");
            slm.itemSelectLevels[i] = item;
        }
        slm.PopUp = PopUp(canvas);
        menu.Shop = Shop(canvas);
        // The shop coin label is parented to the shop built on the line above, so it is inactive
        // in the hierarchy whenever the shop is.
        menu.txtCoinShop = Label("ShopCoin", menu.Shop.transform);

        AudioControl audio = Add<AudioControl>("Audio");
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.jumpClip = new AudioClip { name = "Jump" };
        audio.hitClip = new AudioClip { name = "Hit" };
        audio.loseClip = new AudioClip { name = "Lose" };
        audio.winClip = new AudioClip { name = "Win" };
        audio.fireBallClip = new AudioClip { name = "FireBall" };
        audio.coinClip = new AudioClip { name = "Coin" };
        audio.buttonClip = new AudioClip { name = "Button" };
        audio.killEnemyClip = new AudioClip { name = "KillEnemy" };

        // Packs makes new items and sprites on every call, so this Iap list and the shop's own
        // list share no objects.
        Add<IapControl>("Iap").coinPacks = Packs();

        RateGameCallColtrol rate = Add<RateGameCallColtrol>("RateCall");
        rate.hc = RateDialog("RateHorizontal");
        rate.vc = RateDialog("RateVertical");
    }

    static ItemBase[] Packs()
    {
        return new[]
        {
            new ItemBase { productId = "coin1000", coins = 1000, icon = Art("pack_small") },
            new ItemBase { productId = "coin5000", coins = 5000, icon = Art("pack_big") },
        };
    }

    static PopUpSelectLevel PopUp(Transform canvas)
    {
        PopUpSelectLevel popup = Add<PopUpSelectLevel>("PopUp", canvas, false);
        popup.starImg = Images("StarImg", popup.transform, 3, "star_off");
        popup.sprStar = Stars();
        popup.leveltext = Label("Level", popup.transform);
        popup.hightScoreTxt = Label("BestScore", popup.transform);
        // The four arrays below follow this index order, so index 1 is the Magnet slot in each of
        // them. Check starts inactive, while AddMore and Count start active.
        string[] names = { "Boot", "Magnet", "StarDirection", "Bullet" };
        popup.addMore = new GameObject[4];
        popup.checkObj = new GameObject[4];
        popup.countObj = new GameObject[4];
        popup.textsCountItem = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            Transform slot = Make(names[i] + "Slot", popup.transform).transform;
            popup.addMore[i] = Make(names[i] + "AddMore", slot);
            popup.checkObj[i] = Make(names[i] + "Check", slot, active: false);
            popup.countObj[i] = Make(names[i] + "Count", slot);
            popup.textsCountItem[i] = Label(names[i] + "Number", popup.countObj[i].transform);
        }
        // NeedItem is parented to the given canvas, not to the popup, so hiding the popup leaves
        // its state unchanged.
        popup.needItem = Make("NeedItem", canvas, active: false);
        return popup;
    }

    static ShopControl Shop(Transform canvas)
    {
        // The shop starts inactive, with the item panel shown and the IAP panel hidden. The
        // toggles and scroll rects follow the same order: item first, IAP second.
        ShopControl shop = Add<ShopControl>("Shop", canvas, false);
        shop.itemPanel = Make("ItemPanel", shop.transform);
        shop.iapPanel = Make("IapPanel", shop.transform, active: false);
        shop.toggles = new[] { Add<Toggle>("ItemTab", shop.transform), Add<Toggle>("IapTab", shop.transform) };
        shop.NeedGold = Make("NeedGold", canvas, active: false);
        shop.scrollRect = new[] { Add<ScrollRect>("ItemScroll", shop.itemPanel.transform), Add<ScrollRect>("IapScroll", shop.iapPanel.transform) };
        // The four items are in the same order as the popup slots (boot, magnet, star direction,
        // bullet), and each matches one of the four item rows built below.
        shop.itembase = new[]
        {
            new ItemBase { key = "bouncingboot", price = 100, name = "Bouncing Boot", icon = Art("boot") },
            new ItemBase { key = "magnet", price = 150, name = "Magnet", icon = Art("magnet") },
            new ItemBase { key = "stardirection", price = 200, name = "Star Direction", icon = Art("star_direction") },
            new ItemBase { key = "revertbullet", price = 250, name = "Revert Bullet", icon = Art("bullet") },
        };
        shop.itembaseIAP = Packs();
        shop.itemUI = new ItemShopControl[4];
        for (int i = 0; i < 4; i++)
        {
            // Item rows go under the first scroll rect and coin packs under the second, one row
            // for each item and each pack.
            ItemShopControl item = Add<ItemShopControl>("Item" + i, shop.scrollRect[0].transform);
            item.imgIcon = item.gameObject.AddComponent<Image>();
            item.txtName = Label("Name", item.transform);
            item.txtPrice = Label("Price", item.transform);
            item.txtCount = Label("Count", item.transform);
            shop.itemUI[i] = item;
        }
        shop.iapUI = new ItemShopIap[2];
        for (int i = 0; i < 2; i++)
        {
            ItemShopIap pack = Add<ItemShopIap>("Pack" + i, shop.scrollRect[1].transform);
            pack.imgIcon = pack.gameObject.AddComponent<Image>();
            pack.txtCoin = Label("Coins", pack.transform);
            shop.iapUI[i] = pack;
        }
        return shop;
    }

    static GameObject RateDialog(string name)
    {
        GameObject dialog = Prefab(name);
        RateControl rate = dialog.AddComponent<RateControl>();
        rate.rateObj = Make("RateView", dialog.transform);
        rate.feedBack = Make("FeedBack", dialog.transform, active: false);
        return dialog;
    }

    static void Play()
    {
        // The x bounds 0 and 40 bracket most of the layout, which runs from the player at x -3 to
        // the win box at x 38. minY and maxY are both 1, the camera's starting height.
        MainCamera(0, 1);
        CameraControl cameraControl = Add<CameraControl>("CameraControl");
        cameraControl.transform.position = new Vector3(0, 1, -10);
        cameraControl.chil = Make("CameraChild", cameraControl.transform).transform;
        cameraControl.minX = 0;
        cameraControl.maxX = 40;
        cameraControl.minY = 1;
        cameraControl.maxY = 1;
        Host.resources["Rate"] = RateDialog("Rate");

        UIControl ui = Hud();
        Player();

        // This collider gets no Box offset, so it stays centred. Width 54 at x 20 spans x -7 to
        // 47, and height 2 at y -1 spans y -2 to 0, so its top lies at y 0, where the Box-based
        // objects stand.
        Make("Floor", null, 20, -1, "ground").AddComponent<BoxCollider2D>().size = new Vector2(54, 2);
        for (int i = 0; i < 3; i++)
        {
            Box(Make("Coin", null, 1 + i * 0.5f, 0.5f, "coin"), 0.3f, 0.3f, true);
        }
        Box(Make("ItemBullet", null, 3, 0.5f, "itembullet"), 0.3f, 0.3f, true);
        float[] starX = { 5, 12, 21 };
        for (int i = 0; i < 3; i++)
        {
            GameObject star = Make("Star" + i, null, starX[i], 1, "star");
            Box(star, 0.3f, 0.3f, true);
            star.AddComponent<StarCntrol>().index = i;
        }
        Box(Make("Checkpoint", null, 8, 0, "checkpoint"), 0.5f, 1, true);
        // The panel is created inactive under the HUD canvas and handed to the Tur object's
        // turControl.
        GameObject turPanel = Make("TurPanel", ui.transform, active: false);
        turPanel.AddComponent<turObjControl>();
        GameObject tur = Make("Tur", null, 6, 0, "tur");
        Box(tur, 0.5f, 1, true);
        tur.AddComponent<turControl>().a = turPanel;

        Enemy<E1Control>("E1", 10, 0, 0.5f);
        Enemy<E2Control>("E2", 14, 0, 0.5f);
        // The block's 1x1 box spans y 2 to 3, so E3 placed at y 3 starts on its top. E3 is
        // kinematic, and its Foot child sits 0.02 below it.
        GameObject block = Make("Block", null, 17, 2, "ground");
        Box(block, 1, 1);
        E3Control e3 = Enemy<E3Control>("E3", 17, 3, 0.3f);
        e3.GetComponent<Rigidbody2D>().isKinematic = true;
        e3.trs = Make("Foot", e3.transform, 0, -0.02f).transform;
        // E4 is given speed 0. Its Attack state carries CallBullet at 0.3 and OutAttack at 0.6,
        // and the MonkeyBullet prefab, with speed 3, is assigned to it.
        E4Control e4 = Enemy<E4Control>("E4", 19, 0, 0);
        e4.TimeRate = 2;
        e4.PosAttack = Make("PosAttack", e4.transform, -0.3f, 0.5f).transform;
        BulletMonkey shot = Shot<BulletMonkey>("MonkeyBullet");
        shot.speed = 3;
        e4.Bl = shot.gameObject;
        e4.GetComponent<Animator>().AddState("Attack", 0.6f);
        e4.GetComponent<Animator>().AddEvent("Attack", 0.3f, "CallBullet");
        e4.GetComponent<Animator>().AddEvent("Attack", 0.6f, "OutAttack");
        // E5 starts at y 1.5 with no horizontal speed and a vertical speed of 0.5, and its body is
        // kinematic.
        E5Control e5 = Enemy<E5Control>("E5", 23, 1.5f, 0);
        e5.speedY = 0.5f;
        e5.GetComponent<Rigidbody2D>().isKinematic = true;
        E6Control e6 = Enemy<E6Control>("E6", 26, 0, 0);
        e6.EffDes = Prefab("EffDes");
        e6.GetComponent<Animator>().AddState("Turn", 0.6f);
        e6.GetComponent<Animator>().AddEvent("Turn", 0.6f, "EndTurn");
        e6.GetComponent<Animator>().AddState("Idle", 0.5f);
        e6.GetComponent<Animator>().AddEvent("Idle", 0.5f, "CallRun");
        // E7 at (29, 2) is 1.5 units below the rope at (29, 3.5). The rope's spider field gets
        // E7's transform, and E7's Ros field gets the rope object.
        E7Control e7 = Enemy<E7Control>("E7", 29, 2, 1);
        e7.pos = new[] { 2.5f, 0.5f };
        e7.GetComponent<Rigidbody2D>().isKinematic = true;
        RosControl rope = Add<RosControl>("Rope");
        rope.transform.position = new Vector3(29, 3.5f);
        rope.line = rope.gameObject.AddComponent<LineRenderer>();
        rope.spider = e7.transform;
        e7.Ros = rope.gameObject;

        // The die box spans y -1 to 0 and overlaps the floor's top unit. The wall at x 34 rises 3
        // units, the spikes are a trigger tagged hitplay, and the win box is solid and tagged win.
        Box(Make("DieBox", null, 31, -1, "diebox"), 2, 1);
        Box(Make("Wall", null, 34, 0, "ground"), 1, 3);
        Box(Make("Spikes", null, 36, 0, "hitplay"), 1, 0.3f, true);
        Box(Make("WinBox", null, 38, 0, "win"), 1, 2);
    }

    /// <summary>
    /// Every enemy gets the enemy tag and layer, a solid 0.5 by 0.5 box, a Rigidbody2D, an Animator
    /// and a MeshRenderer before its own component. Callers set kinematic bodies and animator
    /// states afterwards.
    /// </summary>
    static T Enemy<T>(string name, float x, float y, float speed) where T : EnemyControl, new()
    {
        GameObject go = Make(name, null, x, y, "enemy");
        go.layer = LayerMask.NameToLayer("enemy");
        Box(go, 0.5f, 0.5f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Animator>();
        go.AddComponent<MeshRenderer>();
        T enemy = go.AddComponent<T>();
        enemy.speed = speed;
        return enemy;
    }

    /// <summary>
    /// The prefab gets a 0.2 by 0.2 trigger box and a MeshRenderer. The shot component is returned
    /// so the caller can set its speed.
    /// </summary>
    static T Shot<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject go = Prefab(name);
        Box(go, 0.2f, 0.2f, true);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<T>();
    }

    static UIControl Hud()
    {
        // The HUD root is named "Canvas", so in a Play scene Program.Show lists its active
        // children as panels.
        UIControl ui = Add<UIControl>("Canvas");
        Transform hud = Make("Hud", ui.transform).transform;
        ui.imagesHp = Images("Heart", hud, 4, "heart_full");
        // Four hearts are built and the fourth is hidden, so three show at the start. sprHp holds
        // the full heart at index 0 and the empty heart at index 1.
        ui.imagesHp[3].gameObject.SetActive(false);
        ui.sprHp = new[] { Art("heart_full"), Art("heart_empty") };
        ui.sprStar = Stars();
        ui.txtLevel = Label("LevelText", hud);
        ui.txtBullet = Label("Bullets", hud, "3/3");
        ui.txtScore = Label("Score", hud, "00000");
        ui.txtStar = Label("Stars", hud, "0/3");
        ui.txtCoin = Label("Coins", hud);
        ui.imgCountDown = Add<Image>("CountDown", hud);
        ui.moreheart = Make("MoreHeart", ui.transform);
        ui.isBoot = Make("BootMark", hud);
        ui.isMagnet = Make("MagnetMark", hud);
        ui.isStar = Make("StarMark", hud);
        ui.isBullet = Make("BulletMark", hud);

        // The win, game-over and revive panels and the other popups start inactive. The popup and
        // the shop are built under this HUD instead of a separate canvas.
        ui.Win = Make("Win", ui.transform, active: false);
        ui.starWin = Images("WinStar", ui.Win.transform, 3, "star_off");
        ui.txtScoreWin = Label("WinScore", ui.Win.transform);
        ui.txtGoldWin = Label("WinGold", ui.Win.transform);
        ui.txtBestScore = Label("WinBest", ui.Win.transform);
        ui.x2CoinWin = Make("X2CoinWin", ui.Win.transform);
        ui.GO = Make("GameOver", ui.transform, active: false);
        ui.txtScoreLose = Label("LoseScore", ui.GO.transform);
        ui.txtGoldLose = Label("LoseGold", ui.GO.transform);
        ui.x2CoinLose = Make("X2CoinLose", ui.GO.transform);
        ui.Hs = Make("Revive", ui.transform, active: false);
        ui.txtThongbaso = Label("ReviveMessage", ui.Hs.transform);
        ui.notads = Make("NoAds", ui.transform, active: false);
        ui.nextLevelObj = Make("SkipLevel", ui.transform, active: false);
        ui.popupRemoveAds = Make("RemoveAds", ui.transform, active: false);
        ui.popUpSelect = PopUp(ui.transform);
        ui.shop = Shop(ui.transform);
        ui.txtShop = Label("ShopCoin", ui.shop.transform);
        return ui;
    }

    static void Player()
    {
        // The player starts at x -3 with the player tag and layer. Its 0.5 by 1 box is both on the
        // object and kept in player.box.
        GameObject go = Make("Player", null, -3, 0, "Player");
        go.layer = LayerMask.NameToLayer("player");
        PlayerControl player = go.AddComponent<PlayerControl>();
        player.box = Box(go, 0.5f, 1);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<MeshRenderer>();
        Animator animator = go.AddComponent<Animator>();
        animator.AddState("Jump_Out", 0.3f);
        animator.AddEvent("Jump_Out", 0.3f, "OutJumpOut");
        animator.AddState("Hit", 0.4f);
        animator.AddEvent("Hit", 0.4f, "OutHit");
        player.playerState = PlayerControl.PlayerState.idle;
        player.speed = 2;
        player.hightJump = 6;
        player.PosAttack = Make("PosAttack", go.transform, 0.3f, 0.5f).transform;
        player.posJump = Make("PosJump", go.transform).transform;
        player.starDirection = Make("StarArrow", go.transform, 0, 1.2f, active: false).transform;
        player.magnetObj = Make("Magnet", go.transform, 0, 0.5f, active: false);
        player.magnetObj.AddComponent<MagnetControl>();
        player.canvasScore = Make("ScoreCanvas").transform;

        BulletPlayer bullet = Shot<BulletPlayer>("Bullet");
        bullet.speed = 4;
        player.bl = bullet.gameObject;
        player.coinEff = Prefab("CoinEffect");
        player.effJump = Prefab("JumpEffect");
        player.fxCheckpoint = Prefab("CheckpointEffect");
        player.txtCheckpoint = Prefab("CheckpointLabel");
        player.txtCheckpoint.AddComponent<Text>().text = "Checkpoint";
        // The score popup prefab has a Show state whose Hide event comes at 0.8. Its
        // TxtScoreControl gets the prefab's own Text and a speed of 0.5.
        GameObject score = Prefab("ScorePopup");
        Animator show = score.AddComponent<Animator>();
        show.AddState("Show", 0.8f);
        show.AddEvent("Show", 0.8f, "Hide");
        TxtScoreControl popup = score.AddComponent<TxtScoreControl>();
        popup.txt = score.AddComponent<Text>();
        popup.speed = 0.5f;
        player.txtScore = score;
    }

    static void Demo()
    {
        MainCamera(0, 0);
        Transform canvas = Canvas().transform;
        DemoScript demo = Add<DemoScript>("DemoScript", canvas);
        demo.btn_mg1 = Add<Image>("MoreGame1", canvas);
        demo.btn_mg2 = Add<Image>("MoreGame2", canvas);
        demo.btn_mg3 = Add<Image>("MoreGame3", canvas);
        // Each image also gets a Button, which is what the host's button command looks up by
        // object name, as in "button MoreGame1".
        foreach (Image img in new[] { demo.btn_mg1, demo.btn_mg2, demo.btn_mg3 })
        {
            img.gameObject.AddComponent<Button>();
        }
        RewardedScript rewarded = Add<RewardedScript>("RewardedScript", canvas);
        rewarded.txtCheckCompleted = Label("Status", canvas);
        test debug = Add<test>("Debug", canvas);
        debug.t = Label("DebugText", canvas);
        // This root object has a solid 1x1 box and a DraggableTransform at the origin, so the
        // host's drag command can move it.
        GameObject drag = Make("Draggable");
        Box(drag, 1, 1);
        drag.AddComponent<DraggableTransform>();
    }
}
