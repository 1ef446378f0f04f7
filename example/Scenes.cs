using System;
using System.Collections.Generic;
using Assets.Project.Scripts.Puzzle;
using Assets.Project.Scripts.UI;
using DG.Tweening;
using Jamming;
using Jamming.General;
using Jamming.Level;
using Jamming.Level.Triggers;
using Jamming.Loading;
using Jamming.Managers;
using Jamming.NPC.Enemy;
using Jamming.Player;
using Jamming.UI;
using Jamming.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The build's three scenes and the prefabs, as the editor would hold them.
    /// </summary>
    public static class Scenes
    {
        public static string Current { get; private set; }
        public static Transform Root { get; private set; }
        public static Transform Hud { get; private set; }
        public static Transform Panels { get; private set; }
        public static Transform Enemies { get; private set; }
        public static Transform[] Levels { get; private set; }
        public static AudioSource Ambient { get; private set; }
        public static AudioSource Steps { get; private set; }

        /// <summary>Starts afresh: registers the scenes and prefabs and loads scene 0.</summary>
        public static void Start()
        {
            Engine.Reset();
            var player = PlayerPrefab();
            var enemy = EnemyPrefab();
            Prefabs();
            SceneManager.Add(0, "Splash", () => Scene("Splash", Splash));
            SceneManager.Add(1, "Main", () => Scene("Main", root => MainScene(root, player, enemy)));
            SceneManager.Add(2, "EndGame", () => Scene("EndGame", EndGame));
            SceneManager.LoadScene(0);
        }

        private static void Scene(string name, Action<Transform> build)
        {
            Current = name;
            var root = new GameObject(name);
            root.SetActive(false);
            Root = root.transform;
            build(Root);
            root.SetActive(true);
        }

        private static TextMeshProUGUI Text(string name, Transform parent, string text = "") =>
            Add<TextMeshProUGUI>(Make(name, parent, rect: true), "text", text);

        private static Button Button(string name, Transform parent) => Add<Button>(Make(name, parent, rect: true));

        private static void Splash(Transform root)
        {
            var canvas = Make("Canvas", root, rect: true).transform;
            Add<SceneSwitcher>(Make("SceneSwitcher", root),
                "logoText", new[] { Text("LogoText", canvas, "A jam game") },
                "logoImg", new[] { Add<Image>(Make("Logo", canvas, rect: true)) });
        }

        private static void EndGame(Transform root)
        {
            var exiter = Add<GameExiter>(Make("GameExiter", root));
            Button("Exit", Make("Canvas", root, rect: true).transform).onClick.AddListener(exiter.ExitApplication);
        }

        private static void MainScene(Transform root, PlayerController player, EnemyController enemy)
        {
            var cameraObject = Make("Main Camera", root);
            cameraObject.tag = "MainCamera";
            cameraObject.transform.localPosition = new Vector3(0, 2, -10);
            var borders = new LevelBorders[4];
            for (var n = 0; n < 4; n++)
            {
                borders[n] = new LevelBorders { levelIndex = n, leftXBorder = 100 * n - 2, rightXBorder = 100 * n + 12, topYBorder = 6, bottomYBorder = 0 };
            }
            Add<CameraFollower>(cameraObject, "mainCam", Add<Camera>(cameraObject), "followSpeed", 5f);
            Add<CameraClampingController>(cameraObject, "levelBorders", borders);
            Add<CameraSizeOnWayChanger>(cameraObject, "waypoints",
                new List<Waypoint> { new Waypoint(0, 5), new Waypoint(10, 6), new Waypoint(100, 5), new Waypoint(300, 5) });

            var canvas = Make("Canvas", root, rect: true).transform;
            Hud = Make("HUD", canvas, rect: true).transform;
            Panels = Make("Panels", canvas, rect: true).transform;

            var managers = Make("Managers", root);
            Add<GameManager>(managers, "inputCtr", Add<InputController>(managers));
            Add<PanelManager>(managers, "hudTransform", Hud, "panelsTransform", Panels);
            Ambient = Add<AudioSource>(Make("Ambient", managers.transform), "loop", true);
            Steps = Add<AudioSource>(Make("Steps", managers.transform));
            var sounds = (SerializedDictionary<SoundType, AudioClip>)Get(
                Add<SoundManager>(managers, "_ambientSource", Ambient, "_additionalSource", Steps), "sounds");
            foreach (SoundType type in Enum.GetValues(typeof(SoundType)))
            {
                var seconds = type <= SoundType.walkGrass2 ? 0.3f : 60f;
                sounds.Add(type, AudioClip.Create(type.ToString(), (int)(seconds * 44100), 1, 44100, false));
            }

            var endGame = Make("EndGameController", root);
            Add<EndGameController>(endGame, "errorState", Make("ErrorState", endGame.transform).transform,
                "winningState", Make("WinningState", endGame.transform).transform);

            Enemies = Make("Enemies", root).transform;
            Levels = new Transform[4];
            var levels = new LevelSO[4];
            for (var n = 0; n < 4; n++)
            {
                Levels[n] = Level(root, n);
                levels[n] = ScriptableObject.CreateInstance<LevelSO>();
                levels[n].levelIndex = n;
                levels[n].player = player;
                levels[n].playerSpawnPosition = new Vector3(100 * n, 1);
                levels[n].cameraStartPosition = new Vector3(100 * n, 2, -10);
                levels[n].cameraDefaultSize = 5;
                levels[n].enemyPositions = new EnemyRegistry[0];
            }
            levels[2].enemyPositions = new[]
            {
                new EnemyRegistry { enemy = enemy, spawnPosition = new Vector3(205, 0.5f), movePositions = new List<Vector3> { new Vector3(205, 0.5f), new Vector3(210, 0.5f) } }
            };
            Add<LevelLoader>(managers, "totalLevels", levels, "playerParents", Levels, "EnemiesTransform", Enemies);
        }

        /// <summary>Level n lies at x = 100n: ground from 100n-5 to 100n+15 with its top at y = 0, a wall at each end.</summary>
        private static Transform Level(Transform root, int n)
        {
            var level = Make("Level" + n, root).transform;
            float x = 100 * n;
            Box("Ground", level, x + 5, -0.5f, 20, 1, layer: 6);
            Box("WallLeft", level, x - 5.5f, 4.5f, 1, 10, layer: 6);
            Box("WallRight", level, x + 15.5f, 4.5f, 1, 10, layer: 6);
            var controller = level.gameObject.AddComponent<LevelController>();
            BaseTriggerItem[] triggers;
            BaseLevelAnimator animator = null;
            switch (n)
            {
                case 0:
                    var elevator = Make("Elevator", level, x + 10, 0);
                    var floor = Box("ElevatorFloor", elevator.transform, 0, -0.5f, 3, 1);
                    floor.gameObject.SetActive(false);
                    animator = Add<ElevatorAnimator>(elevator, "elevatorGO", elevator, "elevatorCol", floor);
                    triggers = new BaseTriggerItem[]
                    {
                        Add<TextPanelOpener>(Box("CaptionTrigger", level, x + 3, 1, 1, 3, true).gameObject,
                            "messageText", "Find the elevator", "canSkip", true, "delayBeforeAutoClose", 1f),
                        Add<ElevatorButtonPanelOpener>(Box("ElevatorTrigger", level, x + 10, 1, 1, 3, true).gameObject,
                            "headerTxt", "Take the elevator?", "leftBtnText", "Down", "rightBtnText", "Stay",
                            "onLeftClick", Event(controller.HandleElevatorSuccessful),
                            "onRightClick", Event(controller.HandleElevatorFailed))
                    };
                    break;
                case 1:
                    var door = Box("Door", level, x + 10, 1.5f, 1, 3);
                    animator = Add<DoorAnimator>(level.gameObject, "doorRenderer", Add<SpriteRenderer>(door.gameObject));
                    triggers = new BaseTriggerItem[]
                    {
                        Add<PuzzlePanelOpener>(Box("PuzzleTrigger", level, x + 4, 1, 1, 3, true).gameObject,
                            "panelHeaderText", "Click in order", "number", 3,
                            "OnSuccess", Event(controller.HandlePuzzleSuccessful), "OnFail", Event(controller.HandlePuzzleFailed))
                    };
                    break;
                case 2:
                    triggers = new BaseTriggerItem[]
                    {
                        Add<LevelTransitor>(Box("ExitTrigger", level, x + 14, 1, 1, 3, true).gameObject, "nextLevelIndex", 3)
                    };
                    break;
                default:
                    // The phone trigger stays out of the list, so leaving it closes the panel.
                    Add<PhonePanelOpener>(Box("PhoneTrigger", level, x + 13, 1, 4, 3, true).gameObject);
                    triggers = new BaseTriggerItem[0];
                    break;
            }
            Set(controller, "triggers", triggers);
            Set(controller, "levelAnimator", animator);
            return level;
        }

        private static PlayerController PlayerPrefab()
        {
            var player = Make("Player", Engine.PrefabRoot);
            player.tag = "Player";
            player.layer = 7;
            var body = Add<Rigidbody2D>(player);
            Add<BoxCollider2D>(player, "size", new Vector2(0.8f, 1.6f));
            var sprite = Make("Sprite", player.transform);
            var arrow = Make("Arrow", player.transform);
            Add<WaypointIndicator>(arrow, "indicator", Add<SpriteRenderer>(arrow, "color", Color.clear), "appearDuration", 0.5f);
            var feet = Make("GroundPoint", player.transform, 0, -0.8f).transform;
            return Add<PlayerController>(player, "rigidbody", body,
                "animationController", Add<AnimationController>(sprite, "animator", Add<Animator>(sprite)),
                "jumpModifier", 350f, "accelerationModifier", 20f, "speedThreshold", 5f,
                "groundPoint", feet, "groundPointRadius", 0.1f, "groundLayer", (LayerMask)(1 << 6),
                "groundPointLanded", feet, "groundPointRaduisLanded", 0.1f);
        }

        private static EnemyController EnemyPrefab()
        {
            var enemy = Make("Enemy", Engine.PrefabRoot);
            var box = Add<BoxCollider2D>(enemy);
            var patrol = Add<EnemyPatrol>(enemy, "speed", 2f, "boxCollider", box, "range", 1f, "jumpHeight", 0.5f,
                "playermask", (LayerMask)(1 << 7));
            return Add<EnemyController>(enemy, "rigidbody", Add<Rigidbody2D>(enemy), "patrolBehaviour", patrol);
        }

        /// <summary>A panel prefab registered under its name; Finish adds the panel with its base fields.</summary>
        private static GameObject Panel(string name)
        {
            var panel = Make(name, Engine.PrefabRoot, rect: true);
            Resources.Add(name, panel);
            return panel;
        }

        private static T Finish<T>(GameObject panel, params object[] fields) where T : BasePanelController
        {
            var all = new List<object> { "rectTransform", panel.transform, "canvasGroup", Add<CanvasGroup>(panel),
                "appearDuration", 0.5f, "hideDuration", 0.5f };
            all.AddRange(fields);
            return Add<T>(panel, all.ToArray());
        }

        private static HUDGroup Group(string name, Transform parent)
        {
            var group = Make(name, parent, rect: true);
            return Add<HUDGroup>(group, "rect", group.transform, "offScreenPos", new Vector3(0, -300), "slideDuration", 0.5f);
        }

        private static void Prefabs()
        {
            var menu = Panel("MenuPanel").transform;
            Finish<MenuPanel>(menu.gameObject, "panelBG", Add<Image>(Make("Background", menu, rect: true)),
                "headerText", Text("Header", menu), "startGameBtn", Button("StartButton", menu), "exitBtn", Button("ExitButton", menu));

            var text = Panel("TextPanel").transform;
            Finish<TextPanel>(text.gameObject, "titleText", Text("Title", text), "descriptionText", Text("Description", text),
                "closeButton", Button("CloseButton", text));

            var hud = Panel("HUDTextPanel").transform;
            var hudGroup = Group("Group", hud);
            var skip = Button("Skip", hud);
            Finish<HUDTextPanel>(hud.gameObject, "_isHud", true, "hudGroup", hudGroup, "hudText", Text("Caption", hudGroup.transform),
                "backgroundImage", Add<Image>(Make("Background", hud, rect: true)), "appearSpeed", 0.5f,
                "skipBtnCanvas", Add<CanvasGroup>(skip.gameObject), "skipBtn", skip);

            var buttons = Panel("ButtonPanel").transform;
            var left = Group("Left", buttons);
            var right = Group("Right", buttons);
            var top = Group("Top", buttons);
            var leftButton = Button("LeftButton", left.transform);
            var rightButton = Button("RightButton", right.transform);
            Finish<ButtonPanel>(buttons.gameObject, "descTxt", Text("Description", top.transform),
                "leftBtn", leftButton, "rightBtn", rightButton,
                "leftBtnTxt", Text("LeftText", leftButton.transform), "rightBtnTxt", Text("RightText", rightButton.transform),
                "leftGroup", left, "rightGroup", right, "topGroup", top);

            var transition = Panel("TransitionPanel").transform;
            var wipe = Add<Image>(Make("Wipe", transition, rect: true));
            Finish<TransitionPanel>(transition.gameObject, "transitionBG", wipe, "bgRect", wipe.transform,
                "startPos", new Vector3(1920, 0), "midPos", Vector3.zero, "endPos", new Vector3(-1920, 0));

            var phonePanel = Panel("PhoneFixPanel").transform;
            var phones = new Phone[2];
            for (var i = 0; i < phones.Length; i++)
            {
                var phone = Make("Phone" + i, phonePanel, rect: true);
                phone.SetActive(false);
                var keys = new Button[3];
                var animations = new DOTweenAnimation[3];
                for (var k = 0; k < 3; k++)
                {
                    keys[k] = Button("Key" + (k + 1), phone.transform);
                    animations[k] = Add<DOTweenAnimation>(keys[k].gameObject);
                }
                phones[i] = Add<Phone>(phone, "buttons", keys, "buttonsPressAnimations", animations);
            }
            var errorPhone = Make("ErrorPhone", phonePanel, rect: true);
            var goodPhone = Make("GoodPhone", phonePanel, rect: true);
            errorPhone.SetActive(false);
            goodPhone.SetActive(false);
            Finish<PhoneFixPanel>(phonePanel.gameObject, "panelBG", Add<Image>(Make("Background", phonePanel, rect: true)),
                "backgroundColor", new Color(0, 0, 0, 0.8f),
                "phoneFixController", Add<PhoneFixController>(phonePanel.gameObject, "errorPhone", errorPhone, "goodPhone", goodPhone, "phones", phones));

            var node = Make("RootNode", Engine.PrefabRoot, rect: true);
            Add<Image>(node, "color", Color.clear);
            var puzzle = Panel("PuzzlePanel").transform;
            Finish<PuzzlePanel>(puzzle.gameObject, "headerText", Text("Header", puzzle), "restartBtn", Button("RestartButton", puzzle),
                "closeBackgroundBtn", Button("CloseBackground", puzzle), "rootNodePrefab", Add<RootNode>(node));
        }
    }
}
