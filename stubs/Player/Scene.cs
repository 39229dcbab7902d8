// Stand-in for the Unity player's scene: builds the objects that the game's scene holds, with the fields
// the scripts read set as the scene would set them, and wires each button and name field to what it calls.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public class GameScene
    {
        /// <summary>
        /// A click calls the stored action directly and the Button component gets no onClick
        /// listener, whereas in Unity a press runs the Button's onClick event.
        /// </summary>
        public readonly Dictionary<string, (GameObject obj, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();
        public readonly Dictionary<string, (InputField field, Action edit)> fields = new Dictionary<string, (InputField, Action)>();
        public readonly List<GameObject> panels = new List<GameObject>();

        Transform canvas, templates;
        readonly List<Sprite> sprites = new List<Sprite>();

        static GameObject Make(string name, Transform parent = null, bool ui = false)
        {
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        static GameObject At(string name, Transform parent, float x, float y, float z)
        {
            GameObject go = Make(name, parent);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// Assets are empty objects made with new and given only a name, where in Unity sprites and
        /// audio clips come from imported files or from Sprite.Create and AudioClip.Create.
        /// </summary>
        static T Named<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

        static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Make(name, parent, true).AddComponent<Text>();
            t.text = text;
            return t;
        }

        GameObject Button(Transform panel, string name, Action click, Transform parent = null)
        {
            GameObject go = Make(name, parent ?? panel, true);
            go.AddComponent<Button>();
            buttons[panel.name + "/" + name] = (go, click);
            return go;
        }

        InputField Field(Transform panel, Action edit)
        {
            InputField f = Make("name", panel, true).AddComponent<InputField>();
            fields[panel.name + "/name"] = (f, edit);
            return f;
        }

        T Panel<T>(string name, bool animated = true) where T : MonoBehaviour, new()
        {
            GameObject go = Make(name, canvas, true);
            go.transform.localScale = Vector3.zero;
            panels.Add(go);
            // Unity's Animator has no AddEvent, since animation events live on clips; here setting
            // Close sends HideUI to the panel 0.3 seconds later.
            if (animated) go.AddComponent<Animator>().AddEvent("Close", "HideUI", 0.3f);
            return go.AddComponent<T>();
        }

        static RectTransform Rect(string name, Transform parent) => (RectTransform)Make(name, parent, true).transform;

        Sprite[] Sprites(params string[] names)
        {
            Sprite[] list = names.Select(Named<Sprite>).ToArray();
            sprites.AddRange(list);
            return list;
        }

        // The local player and the opponent share these parts.
        static vPlayerProperty PlayerParts(GameObject go, bool local)
        {
            go.tag = "Player";
            Rigidbody body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            go.AddComponent<CapsuleCollider>();
            vPlayerProperty p = go.AddComponent<vPlayerProperty>();
            p.isLocalPlayer = local;
            p._rigidbody = body;
            p.mainAvatarParent = Make("Avatar", go.transform).transform;
            GameObject circle = Make("CircleBoundary", go.transform);
            p._Indicator = circle.transform;
            CapsuleCollider trigger = circle.AddComponent<CapsuleCollider>();
            trigger.isTrigger = true;
            trigger.radius = 0.7f;
            p._playerboundary = circle.AddComponent<vBoundary>();
            p._meshArray = new[] { Make("CircleFill", circle.transform).AddComponent<MeshRenderer>(), Make("CircleEdge", circle.transform).AddComponent<MeshRenderer>() };
            p.textName = At("Name", go.transform, 0, 3, 0).AddComponent<TextMeshPro>();
            p.playerFollow = At("Count", go.transform, 0, 2.5f, 0).AddComponent<TextMeshPro>();
            p.originalnameFollow = At("NameAnchor", go.transform, 0, 3, 0).transform;
            p.playerArrow = Make("Arrow", go.transform).AddComponent<SpriteRenderer>();
            return p;
        }

        public void Build()
        {
            // Camera
            GameObject cam = At("Main Camera", null, 0, 18, -16);
            cam.transform.localRotation = Quaternion.Euler(50, 0, 0);
            cam.AddComponent<Camera>().fieldOfView = 70;
            CameraController camera = cam.AddComponent<CameraController>();

            // Local player
            GameObject player = Make("Player");
            vPlayerProperty local = PlayerParts(player, true);
            HUDPlayer hud = player.AddComponent<HUDPlayer>();
            hud.playerInfo = local;
            hud.localPlayerSpeed = 6;
            hud.playerStartPos = new[] { At("StartPoint1", null, 0, 0, 0).transform, At("StartPoint2", null, 6, 0, -6).transform };
            hud.magneticParticle = Make("MagnetParticle", player.transform);
            hud.magneticParticle.SetActive(false);
            camera.target = player.transform;
            camera.smoothFactor = 0.5f;

            // Templates, kept under an inactive parent
            templates = Make("Templates").transform;
            templates.gameObject.SetActive(false);

            GameObject opponent = Make("Opponent", templates);
            vPlayerProperty oppInfo = PlayerParts(opponent, false);
            OPPPlayer opp = opponent.AddComponent<OPPPlayer>();
            opp.playerInfo = oppInfo;
            opp.positionDelta = 0.01f;

            GameObject follower = Make("Follower", templates);
            follower.AddComponent<Rigidbody>().isKinematic = true;
            follower.AddComponent<CapsuleCollider>().radius = 0.3f;
            follower.AddComponent<Animator>();
            follower.AddComponent<AudioSource>();
            HUDFollower hudFollower = follower.AddComponent<HUDFollower>();
            hudFollower._currentMesh = follower.AddComponent<SkinnedMeshRenderer>();
            hudFollower._textures = new[] { Named<Texture>("follower") };
            hudFollower._followerMovement = follower.AddComponent<ObjectMover>();

            GameObject indicator = Make("DirectionIndicator", templates, true);
            DirectionIndicator dir = indicator.AddComponent<DirectionIndicator>();
            dir._rect = (RectTransform)indicator.transform;
            dir.arrowImg = Make("Arrow", indicator.transform, true).AddComponent<Image>();
            dir.playerName = Label("Name", indicator.transform);
            dir.followerCount = Label("Count", indicator.transform);

            GameObject spin = Label("SpinPrize", templates, "spin the wheel for a prize").gameObject;
            SpriteRenderer firstHunt = Make("FirstHunt", templates).AddComponent<SpriteRenderer>();

            List<vPlayer> avatars = new List<vPlayer>();
            for (int i = 0; i < 10; i++)
            {
                GameObject avatar = Make("Avatar" + i, templates);
                avatar.SetActive(false);
                vPlayer v = avatar.AddComponent<vPlayer>();
                v.movingSpeed = 5;
                v.rotateSpeed = 5;
                v._avatarAnimator = avatar.AddComponent<Animator>();
                v.followerTex = Named<Texture>("skin" + i);
                avatars.Add(v);
            }

            // Map template
            GameObject map = Make("Map", templates);
            map.SetActive(false);
            GameMap gameMap = map.AddComponent<GameMap>();
            gameMap.oppPlayerPosRef = new List<Transform>();
            for (int i = 0; i < 8; i++)
            {
                float a = i * Mathf.PI / 4;
                gameMap.oppPlayerPosRef.Add(At("OppStart" + i, map.transform, 25 * Mathf.Cos(a), 0, 25 * Mathf.Sin(a)).transform);
            }
            foreach (var (x, z) in new[] { (20f, 20f), (-20f, -20f) })
            {
                BunchFollower bunch = At("BunchFollower", map.transform, x, 0, z).AddComponent<BunchFollower>();
                bunch.radiusArea = 4;
                bunch.followerNumber = 8;
            }
            BoxCollider building = At("Building_1", map.transform, -25, 0, 25).AddComponent<BoxCollider>();
            building.isTrigger = true;
            building.size = new Vector3(6, 4, 6);

            // GS
            GameObject gsObj = Make("GS");
            GS gs = gsObj.AddComponent<GS>();
            gs._Clips = new[] { Named<AudioClip>("click"), Named<AudioClip>("hunt") };
            gs._BgClips = new[] { Named<AudioClip>("bg1"), Named<AudioClip>("bg2") };
            gs.SFX = Make("SFX", gsObj.transform).AddComponent<AudioSource>();
            gs.BGSFX = Make("BGSFX", gsObj.transform).AddComponent<AudioSource>();
            gs.mapPrefeb = map;
            gs.firstHuntPrefeb = firstHunt;
            gs._sprites = Sprites("firsthunt", "zoomout");
            gs._followUtility = new FollowerProperties
            {
                magneticRadius = 8, soloTimer = 60, coinAdd = 10, minNumFollower = 40, maxNumFollower = 60,
                xBoundariesMin = -40, xBoundariesMax = 40, zBoundariesMin = -40, zBoundariesMax = 40,
                minFollow = 3, maxFollow = 6, jumpSpeed = 1
            };
            gs.roboNameList = new List<string> { "Rocky", "Blaze", "Ziggy", "Nova", "Tank", "Pixel", "Bolt", "Echo" };

            // UI
            GameObject canvasObj = Make("Canvas", null, true);
            canvas = canvasObj.transform;
            gs._UICanvas = canvasObj.AddComponent<Canvas>();
            BuildPanels(avatars, opponent, follower, dir, spin);

            GameObject ads = Make("Ads");
            ads.AddComponent<FacebookadsManager>();
            ads.AddComponent<AdmobManagar>();
            ads.AddComponent<UnityadsManager>();
        }

        void BuildPanels(List<vPlayer> avatars, GameObject opponent, GameObject follower, DirectionIndicator dir, GameObject spin)
        {
            SplashUI splash = Panel<SplashUI>("SplashUI", false);

            HomeUI home = Panel<HomeUI>("HomeUI");
            Transform t = home.transform;
            t.localScale = Vector3.one;
            home._anim = home.GetComponent<Animator>();
            home.eventSystem = Make("EventSystem", t);
            foreach (string b in new[] { "single", "challenge", "setting", "skin" }) Button(t, b, () => home.OnUIClick(b));

            ChallengeUI challenge = Panel<ChallengeUI>("ChallengeUI");
            t = challenge.transform;
            challenge._anim = challenge.GetComponent<Animator>();
            challenge._scrollRect = challenge.gameObject.AddComponent<ScrollRect>();
            challenge._nativeAds = Make("NativeAd", t, true).AddComponent<NativeAdScene>();
            challenge.roundLvls = new List<Button>();
            for (int i = 0; i < 6; i++)
            {
                int round = i;
                challenge.roundLvls.Add(Button(t, "round" + (i + 1), () => challenge.OnUIRoundClick(round)).GetComponent<Button>());
            }
            foreach (string b in new[] { "guide", "close" }) Button(t, b, () => challenge.OnUIClick(b));

            SelectionUI selection = Panel<SelectionUI>("SelectionUI");
            t = selection.transform;
            selection._anim = selection.GetComponent<Animator>();
            selection._nameField = Field(t, () => selection.OnUIClick("updatefiled"));
            selection.roundBoxText = Label("RoundBox", t);
            selection.skinObjs = new List<SkinDATA>();
            for (int i = 0; i < 10; i++)
            {
                GameObject skin = Label("Skin" + i, t, "skin " + i).gameObject;
                skin.SetActive(false);
                selection.skinObjs.Add(new SkinDATA { _index = i, _skinObj = skin });
            }
            selection.btns = new[] { "prev", "next" }.Select(b => Button(t, b, () => selection.OnUIClick(b)).GetComponent<Button>()).ToArray();
            foreach (string b in new[] { "okay", "close" }) Button(t, b, () => selection.OnUIClick(b));

            ChallangePlayerUI choose = Panel<ChallangePlayerUI>("ChallangePlayerUI", false);
            t = choose.transform;
            choose.titleTxt = Label("Title", t);
            choose.btnSprites = Sprites("cell", "cell_selected");
            choose._allcellList = new List<challangeCell>();
            for (int i = 0; i < 10; i++)
            {
                challangeCell cell = null;
                GameObject go = Button(t, "cell" + i, () => cell.OnCellClick());
                cell = go.AddComponent<challangeCell>();
                cell.BtnImg = go.AddComponent<Image>();
                cell.Index = i;
                choose._allcellList.Add(cell);
            }
            choose.playBtn = Button(t, "play", () => choose.OnUIClick("play")).GetComponent<Button>();
            Button(t, "close", () => choose.OnUIClick("close"));

            PlayUI play = Panel<PlayUI>("PlayUI", false);
            t = play.transform;
            play._timerTxt = Label("Timer", t);
            play._coinTxt = Label("Coins", Make("CoinBox", t, true).transform);
            play.killObj = Make("KillBox", t, true);
            play.killImg = Make("KillIcon", play.killObj.transform, true);
            play._killTxt = Label("Hunts", play.killObj.transform);
            play.userNameList = new List<Text>();
            play.userRankList = new List<Text>();
            for (int i = 0; i < 3; i++)
            {
                Transform row = Make("Row" + (i + 1), t, true).transform;
                play.userRankList.Add(Label("Rank", row));
                play.userNameList.Add(Label("Name", row));
            }
            play.challangeStartPanel = Rect("StartPanel", t);
            play.challangeStartText = Label("HuntRule", play.challangeStartPanel);
            Button(t, "start", play.OnChallangeStart, play.challangeStartPanel);
            GameObject magnet = Button(t, "magnet", () => play.OnUIClick("magnet"));
            play.magnetBtn = magnet.AddComponent<Image>();
            play.magnetSprites = Sprites("magnet", "magnet_video");
            play.magnetBtn.sprite = play.magnetSprites[0];
            play.isMagnetAvail = true;
            play._TmpNameParent = Rect("Indicators", t);
            play.followerPrefeb = follower.GetComponent<HUDFollower>();
            play.opponentPrefeb = opponent.GetComponent<OPPPlayer>();
            play._spinPrefeb = spin;
            play.PlayerPrefebs = avatars;
            play.playerClrs = new List<Color>();
            for (int i = 0; i < 11; i++) play.playerClrs.Add(new Color((i * 0.37f) % 1, (i * 0.61f) % 1, (i * 0.83f) % 1));
            play._shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
            play.dirIndicatorPrefeb = dir;
            play.followerMainMat = new Material(play._shader);

            ResultUI result = Panel<ResultUI>("ResultUI");
            t = result.transform;
            result.gameObject.AddComponent<AudioSource>();
            result._anim = result.GetComponent<Animator>();
            result._titleTxt = Label("Title", t);
            result.rnkObj = Label("RankBadge", t, "rank").gameObject;
            result.rnkObj1 = Label("RankStar", t, "*").gameObject;
            result._rankTxt = Label("Rank", t);
            result._eliminateTxt = Label("Hunts", t);
            result._coinTxt = Label("Coins", t);
            result.victoryBtn = Button(t, "nextround", () => result.OnUIClick("nextround"));
            result.backtoLobbyBtn = Label("VictoryNote", t, "round cleared").gameObject;
            result.defeatedBtn1 = Button(t, "playagain", () => result.OnUIClick("playagain"));
            result.defeatedBtn2 = Button(t, "watch", () => result.OnUIClick("watch"));
            result.defeatedBtn3 = Button(t, "free", () => result.OnUIClick("free"));
            result.defeatedBtn4 = Label("DefeatNote", t, "round lost").gameObject;
            result.backBtn = (RectTransform)Button(t, "back", () => result.OnUIClick("back")).transform;
            result.backLobbyRef = new[] { Rect("BackSpot1", t), Rect("BackSpot2", t) };

            SoloResultUI solo = Panel<SoloResultUI>("SoloResultUI");
            t = solo.transform;
            solo.gameObject.AddComponent<AudioSource>();
            solo._anim = solo.GetComponent<Animator>();
            solo._titleTxt = Label("Title", t);
            solo._coinTxt = Label("Coins", t);
            Button(t, "playagain", () => solo.OnUIClick("playagain"));
            solo.watchBtn = Button(t, "watch", () => solo.OnUIClick("watch"));
            solo.spinBtn = Button(t, "free", () => solo.OnUIClick("free"));
            solo.backBtn = (RectTransform)Button(t, "back", () => solo.OnUIClick("back")).transform;
            solo.backLobbyRef = new[] { Rect("BackSpot1", t), Rect("BackSpot2", t) };

            SettingUI setting = Panel<SettingUI>("SettingUI");
            t = setting.transform;
            setting._anim = setting.GetComponent<Animator>();
            setting._nativeAds = Make("NativeAd", t, true).AddComponent<NativeAdScene>();
            setting.soundOff = Label("Sound", t, "off").gameObject;
            setting.musicOff = Label("Music", t, "off").gameObject;
            setting.vibrationOff = Label("Vibration", t, "off").gameObject;
            foreach (string b in new[] { "sound", "music", "vibrate", "removeads", "restoreads", "close" }) Button(t, b, () => setting.OnUIClick(b));

            SkinUI skinUI = Panel<SkinUI>("SkinUI");
            t = skinUI.transform;
            skinUI._anim = skinUI.GetComponent<Animator>();
            skinUI._nameField = Field(t, () => skinUI.OnUIClick("updatefiled"));
            skinUI.coinTxt = Label("Coins", t);
            skinUI.chooseTxt = Label("Unlock", t);
            skinUI.skinObjs = Enumerable.Range(0, 10).Select(i => Label("Skin" + i, t, "skin " + i).gameObject).ToArray();
            foreach (string b in new[] { "prev", "next", "close" }) Button(t, b, () => skinUI.OnUIClick(b));
            GameObject select = Button(t, "select", () => skinUI.OnUIClick("select"));
            select.AddComponent<Image>();
            skinUI.selectBtn = select.GetComponent<Button>();
            skinUI.selectOptions = Sprites("select", "selected", "buy");

            AlertUI alert = Panel<AlertUI>("AlertUI");
            t = alert.transform;
            alert._anim = alert.GetComponent<Animator>();
            Label("Message", t, "Do you want to exit?");
            foreach (string b in new[] { "yes", "no" }) Button(t, b, () => alert.OnUIClick(b));
        }

        public void Load() => SceneRunner.Load();

        // An object is drawn when it is active and its scale is zero on no axis.
        public static bool Visible(Transform t)
        {
            Vector3 s = t.localScale;
            // Only activeSelf is read, not activeInHierarchy as Unity's drawing uses, so Shown
            // walks the parents to make up for it.
            return t.gameObject.activeSelf && s.x != 0 && s.y != 0 && s.z != 0;
        }

        // A panel, or a button in it, is shown when no object up the tree is inactive or has a zero scale,
        // and each Animator on the way last got "Open".
        public static bool Shown(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                if (!Visible(t)) return false;
                Animator anim = t.GetComponent<Animator>();
                // Unity's Animator records no last trigger; here a panel counts as open the moment
                // Open is set, with no clip time passing, and as closed the moment Close is set.
                if (anim != null && anim.lastTrigger != "Open") return false;
            }
            return true;
        }
    }
}
