/*
 * Builds the game's object tree in code and fills every field its components read. Build clears
 * Roots, sets the ad flag and the pay activity, then makes four roots: the SDK object, the canvas
 * with its panels, the icons and the game world. Each root stays inactive while children and
 * components are added, and only at the end are all roots switched on, so the components wake with
 * their references already set. Objects meant to start hidden are marked inactive under their
 * parent and stay off when the roots come on.
 */
using System.Collections.Generic;
using BelviNia.EvviTec.Pay;
using UnityEngine;
using UnityEngine.UI;
using VELMENEX.DevKit.APP;

namespace Host
{
    /// <summary>
    /// Builds the game's scene in code, as Unity's scene load would: every object inactive until
    /// wired, then activated. The art is blank.
    /// </summary>
    public static class HostScene
    {
        /// <summary>
        /// Every top-level object made through Root, in building order; Commands.Show prints only
        /// what hangs under these.
        /// </summary>
        public static readonly List<GameObject> Roots = new List<GameObject>();

        public static void Build(string channel, bool adOpen)
        {
            // A second Build starts a fresh list; objects from an earlier build are not destroyed
            // but drop out of Show.
            Roots.Clear();
            // Set before any SDK component exists, so the value is in place when they wake.
            TJCfg.adOpen = adOpen;
            Engine.CurrentActivity = new StandInPayActivity();

            var sdk = Root("TJSDK");
            sdk.AddComponent<Manager>().channel = channel;
            // Two ad network components on one object, told apart only by their tag.
            sdk.AddComponent<StandInAdNetwork>().tag = TJAds.Tag.gdt;
            sdk.AddComponent<StandInAdNetwork>().tag = TJAds.Tag.ttad;
            sdk.AddComponent<CoolpayPay>().keys = new[] { "host-app-id", "host-app-key", CoolpayPay.Direction.portrait };

            var canvas = Root("Canvas");
            var scenes = canvas.AddComponent<SceneManager>();
            scenes.URAnchor = Child(canvas, "URAnchor").transform;
            // The screen's upper right corner that SceneManager keeps in URAnchor.
            scenes.URAnchor.position = new Vector3(3.6f, 6.4f, 0);
            // The order must match SceneName, because SceneManager indexes this array with
            // (int)name: Title at 0 through SelectCrazyPanel at 8; moving an entry would open the
            // wrong panel.
            scenes.Scenes = new SceneCtrl[]
            {
                Title(canvas), Game(canvas), Revive(canvas), GoldShop(canvas), SkinShop(canvas), Gift(canvas),
                Panel<SceneCtrl>(canvas, "Explanation"), SelectLevel(canvas), SelectCrazy(canvas),
            };

            var icons = Root("Icons");
            Child(icons, "PushIconPanel").AddComponent<PushIconPanel>().Icon = Child(icons, "PushIcon");
            Child(icons, "WXMiniDemo").AddComponent<WXMiniDemo>().Icon = Child(icons, "WXMiniIcon");
            Child(icons, "Commit").AddComponent<Commit>().CommitPanel = Inactive(Child(icons, "CommitPanel"));
            // One Flower with a ParticleSystem, shared by both particle controllers below.
            var flower = Child(icons, "Flower");
            flower.AddComponent<ParticleSystem>();
            Child(icons, "Particles").AddComponent<ParticleSystemControler>().Flower = flower;
            Child(icons, "Pirates").AddComponent<PiratesSysControlrt>().Flower = flower;

            World();

            // Activating the roots last wakes every component under them only after all fields are
            // assigned; children marked Inactive stay off.
            foreach (var root in Roots)
            {
                root.SetActive(true);
            }
        }

        /// <summary>
        /// Starts inactive so nothing under it wakes while it is being wired.
        /// </summary>
        static GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            Roots.Add(go);
            return go;
        }

        /// <summary>
        /// The child itself stays active, so it shows as soon as all its ancestors do.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// Marks an object to stay hidden after its root is activated.
        /// </summary>
        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        static Text Label(GameObject parent, string name)
        {
            return Add<Text>(parent, name);
        }

        /// <summary>
        /// Without a listener the button does nothing when tapped, but its object can still be
        /// found by name.
        /// </summary>
        static GameObject Button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick = null)
        {
            var button = Add<Button>(parent, name);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button.gameObject;
        }

        /// <summary>
        /// A panel starts closed and shows only once SceneManager opens it.
        /// </summary>
        static T Panel<T>(GameObject canvas, string name) where T : SceneCtrl
        {
            var go = Inactive(Child(canvas, name));
            return go.AddComponent<T>();
        }

        static SceneCtrl Title(GameObject canvas)
        {
            var go = Inactive(Child(canvas, "Title"));
            Add<Image>(go, "BgmBtn");
            var startMenu = Child(go, "StartMenu");
            var gameOverInfo = Inactive(Child(go, "GameOverInfo"));
            var title = go.AddComponent<TitleScene>();
            // Objs holds the start menu first and the inactive game-over info second.
            title.Objs = new[] { startMenu, gameOverInfo };
            title.GameTitle = Label(gameOverInfo, "GameTitle");
            // The sprites carry only a name, since the art is blank.
            title.BgmSprite = new[] { new Sprite { name = "BgmOn" }, new Sprite { name = "BgmOff" } };
            title.TitleMenu = Child(go, "TitleMenu");
            title.TitleScrollRect = Child(go, "TitleScrollRect");
            // Each title button is bound to the TitleScene created above, so a tap calls that
            // instance's method.
            title.ShopBtn = Button(title.TitleMenu, "ShopBtn", title.OpenGoldShop);
            title.ShareBtn = Button(title.TitleMenu, "ShareBtn", title.ShareGame);
            title.TaskBtn = Button(title.TitleMenu, "TaskBtn", title.EnterTaskPanel);
            title.SignBtn = Button(title.TitleMenu, "SignBtn", title.EnterSignPanel);
            title.WatchAdBtn = Button(title.TitleMenu, "TitleWatchAdBtn", title.WatchAdBtnClick);
            title.WatchAdText = Label(title.TitleMenu, "TitleWatchAdText");
            title.LeftTimeText = Label(title.TitleMenu, "TitleLeftTimeText");
            Add<UIBalloonSkinTitleItem>(startMenu, "TitleSkin").SkinImg = Add<Image>(startMenu, "TitleSkinImg");

            var tasks = Inactive(Child(go, "TaskPanel"));
            var content = Child(tasks, "Content");
            // Ten rows, Task0 to Task9, each with Get and Ad buttons and HasGet and NoAd marks;
            // names come from the index, so row 3 holds "Task3Get".
            for (int i = 0; i < 10; i++)
            {
                var row = Child(content, "Task" + i);
                Button(row, "Task" + i + "Get");
                Button(row, "Task" + i + "Ad");
                Child(row, "Task" + i + "HasGet");
                Child(row, "Task" + i + "NoAd");
            }
            // Added after the rows; the panel is inactive, so TaskManage wakes only when the rows
            // already exist.
            var taskManage = tasks.AddComponent<TaskManage>();
            taskManage.Content = content;
            Button(tasks, "CloseTaskBtn", taskManage.HideTaskPanel);
            title.TaskPanel = tasks;

            var sign = Inactive(Child(go, "SignPanel"));
            // SignInPanel is added before its children, which is fine because the inactive panel
            // does not wake until all of them are in place.
            var panel = sign.AddComponent<SignInPanel>();
            Add<CanvasGroup>(sign, "CG");
            Child(sign, "BG");
            Button(sign, "Open", panel.SignIn);
            Button(sign, "BtnAD", panel.ShowAD);
            Button(sign, "CloseSignBtn", panel.CloseSign);
            // Seven day objects named "1" to "7", each with HasGet, Get and CoinFactory children.
            for (int i = 1; i <= 7; i++)
            {
                var day = Child(sign, i.ToString());
                Child(day, "HasGet");
                Child(day, "Get");
                Child(day, "CoinFactory");
            }
            title.SignPanel = sign;
            return title;
        }

        static SceneCtrl Game(GameObject canvas)
        {
            var go = Inactive(Child(canvas, "Game"));
            var game = go.AddComponent<GameScene>();
            // Both pass panels start closed; their buttons call the GameScene methods that go to
            // the next level or start over.
            game.ChallengePassLevelPanel = Inactive(Child(go, "ChallengePassLevelPanel"));
            Button(game.ChallengePassLevelPanel, "NextLevelBtn", game.ChallengeNextLevelBtnClick);
            game.ChallengePassAllLevelPanel = Inactive(Child(go, "ChallengePassAllLevelPanel"));
            Button(game.ChallengePassAllLevelPanel, "PassAllBtn", game.ChallengeResetLevelBtnClick);
            return game;
        }

        static SceneCtrl Revive(GameObject canvas)
        {
            var revive = Panel<ReviveScene>(canvas, "Revive");
            revive.TimeText = Label(revive.gameObject, "TimeText");
            revive.TimeCircle = Add<Image>(revive.gameObject, "TimeCircle");
            // NoBtn and AdReviveBtn are also kept as fields, while CoinReviveBtn is only wired to
            // its method.
            revive.NoObj = Button(revive.gameObject, "NoBtn", revive.No);
            revive.AdReviveBtn = Button(revive.gameObject, "AdReviveBtn", revive.Continue);
            Button(revive.gameObject, "CoinReviveBtn", revive.UseCoinContinue);
            return revive;
        }

        static SceneCtrl GoldShop(GameObject canvas)
        {
            var shop = Panel<GoldShopScene>(canvas, "GoldShop");
            shop.LimitText = Label(shop.gameObject, "LimitText");
            shop.bg = Add<Image>(shop.gameObject, "GoldShopBg");
            // The remove-ad button is both kept as a field and wired to BuyRemoveAd.
            shop.romaveAdGo = Button(shop.gameObject, "RemoveAdBtn", shop.BuyRemoveAd);
            return shop;
        }

        static SceneCtrl SkinShop(GameObject canvas)
        {
            var shop = Panel<SkinShopScene>(canvas, "SkinShop");
            var go = shop.gameObject;
            shop.BtnObj = Button(go, "SkinBtn", shop.Select);
            shop.BtnText = Label(shop.BtnObj, "SkinBtnText");
            shop.PriceObj = Label(shop.BtnObj, "SkinPrice").gameObject;
            // The skin price shown on the skin button.
            shop.PriceObj.GetComponent<Text>().text = "60";
            shop.WatchAdBtn = Button(go, "SkinWatchAdBtn", shop.WatchAdBtnClick);
            shop.WatchAdText = Label(go, "SkinWatchAdText");
            shop.LeftTimeText = Label(go, "SkinLeftTimeText");
            var skins = Child(go, "Skins");
            // 29 skins, ids 0 to 28, spaced 1.5 apart along x, so Skin10 sits at x = 15.
            for (int id = 0; id <= 28; id++)
            {
                var skin = Child(skins, "Skin" + id);
                skin.transform.localPosition = new Vector3(id * 1.5f, 0, 0);
                skin.AddComponent<UIBalloonSkin>().SkinImg = Add<Image>(skin, "Skin" + id + "Img");
            }
            return shop;
        }

        static SceneCtrl Gift(GameObject canvas)
        {
            var gift = Panel<GiftScene>(canvas, "Gift");
            gift.Tip = Label(gift.gameObject, "Tip");
            // Reachable with "type GiftInput ..." once the Gift panel is open and active.
            gift.inputText = Add<InputField>(gift.gameObject, "GiftInput");
            return gift;
        }

        static SceneCtrl SelectLevel(GameObject canvas)
        {
            var select = Panel<SelectLevelScene>(canvas, "SelectLevelPanel");
            select.LockImage = new Sprite { name = "Lock" };
            select.UnLockImage = new Sprite { name = "UnLock" };
            // The callback gives each item a LevelItemClick with its zero-based index and its name
            // label.
            select.LevelItemFatherGameObject = Items(select.gameObject, "Level", (item, i, name) =>
            {
                var click = item.AddComponent<LevelItemClick>();
                click.LevelItemIndex = i;
                click.LevelItemNameText = name;
            });
            return select;
        }

        static SceneCtrl SelectCrazy(GameObject canvas)
        {
            var select = Panel<SelectCrazyScene>(canvas, "SelectCrazyPanel");
            select.LockImage = new Sprite { name = "Lock" };
            select.UnLockImage = new Sprite { name = "UnLock" };
            select.LevelItemFatherGameObject = Items(select.gameObject, "Crazy", (item, i, name) =>
            {
                var click = item.AddComponent<CrazyItemClick>();
                click.LevelItemIndex = i;
                click.LevelItemNameText = name;
            });
            return select;
        }

        /// <summary>
        /// One item for each row of LevelsConfig's table: PREFIX1..PREFIX45, each with its open mark
        /// first, an Image and a name label.
        /// </summary>
        static Transform Items(GameObject panel, string prefix, System.Action<GameObject, int, Text> add)
        {
            // The index passed to add is zero-based while names are one-based: i = 0 builds
            // "Level1" with children "Level1Open" and "Level1Name".
            var father = Child(panel, prefix + "Items");
            for (int i = 0; i < 45; i++)
            {
                var item = Child(father, prefix + (i + 1));
                // Created first, so the open mark is the item's first child, ahead of the name
                // label.
                Child(item, prefix + (i + 1) + "Open");
                item.AddComponent<Image>();
                add(item, i, Label(item, prefix + (i + 1) + "Name"));
            }
            return father.transform;
        }

        static void World()
        {
            var world = Root("GameWorld");
            // The holder is inactive, so the stage templates never run themselves; GameCtrl
            // instantiates copies of them.
            var prefabs = Inactive(Child(world, "StagePrefabs"));
            var ctrl = world.AddComponent<GameCtrl>();
            // 37 slots, ids 0 to 36, one per stage id GameCtrl uses.
            ctrl.StagePrefabs = new GameObject[37];
            for (int id = 0; id <= 36; id++)
            {
                var go = Child(prefabs, "Stage" + id);
                var stage = go.AddComponent<Stage>();
                // GameCtrl.GameOver compares how far BG has moved down with half of this height,
                // so a BG below y = -15 counts as past the half.
                stage.Height = 30;
                stage.BG = Add<SpriteRenderer>(go, "BG");
                // The inactive enemy group with its Collider2D; the hit command passes the current
                // stage's collider to the balloon.
                stage.EnemyGroup = Inactive(Child(stage.BG.gameObject, "EnemyGroup"));
                stage.EnemyGroup.AddComponent<Collider2D>();
                stage.StageNum = Add<TextMesh>(go, "StageNum");
                // The stage object is active itself, so a copy placed under the world comes up
                // active while the template stays off under its holder.
                ctrl.StagePrefabs[id] = go;
            }
            // The balloon is active under the world root, so its Awake sets Balloon.instance when
            // the roots are switched on.
            Child(world, "Balloon").AddComponent<Balloon>().gameObject.AddComponent<Collider2D>();
        }
    }
}
