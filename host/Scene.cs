// The engine's part of the start: builds in code the main scene that the game's code expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds the main scene as the editor would have saved it: the Initializer with its services,
    /// the WindowsManager with its canvas, container and view lists, and the systems that must be
    /// placed in the scene with their fields. Everything is built inactive and switched on at the
    /// end, the Initializer last, so that its Awake finds the rest.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The server protocol version this client speaks (the player settings' value).
        /// </summary>
        public const long ProtocolVersion = 1;

        /// <summary>
        /// The setting for a development build (Initializer.ReleaseMode false, the dev overlay
        /// shown): GAME_DEV_BUILD=1. Without it the build is a release build.
        /// </summary>
        public const string DevBuildSetting = "GAME_DEV_BUILD";

        public static Initializer Build()
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();

            GameObject managerObject = new GameObject("WindowsManager");
            managerObject.SetActive(false);
            WindowsManager manager = managerObject.AddComponent<WindowsManager>();
            Set(manager, "Canvas", canvas.GetComponent<Canvas>());
            Set(manager, "WindowContainerPrefab", Resources.Load<GameObject>("WindowContainer"));
            manager.Blende = Resources.Load<GameObject>("Blende");
            FillPrefabPaths(manager);

            // The main camera carries the frame-rate graph, hidden until the debug console shows it.
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<DentedPixelPerformance.FPSGraphC>().enabled = false;

            GameObject devOverlay = BuildDevOverlay();

            GameObject systems = new GameObject("Systems");
            systems.SetActive(false);
            PlaceSystems(systems);

            GameObject initializerObject = new GameObject("Initializer");
            initializerObject.SetActive(false);
            initializerObject.AddComponent<TimerUpdater>();
            initializerObject.AddComponent<AssetDownloader>();
            initializerObject.AddComponent<GoogleAnalyticsV4>();
            Initializer initializer = initializerObject.AddComponent<Initializer>();
            initializer.SystemsObject = systems;
            initializer.DevOverlay = devOverlay;
            initializer.protocolVersion = ProtocolVersion;
            initializer.playerSettings_version = "1.0";
            initializer.playerSettings_bundleVersionCode = 1;
            initializer.bundleIdentifier = "com.example.fishing";
            initializer.assetBundleVersion = 1;
            initializer.ReleaseMode = Environment.GetEnvironmentVariable(DevBuildSetting) != "1";

            managerObject.SetActive(true);
            systems.SetActive(true);
            initializerObject.SetActive(true);
            return initializer;
        }

        /// <summary>
        /// The overlay of a development build: the debug button first, the water animation panel
        /// (hidden) second.
        /// </summary>
        private static GameObject BuildDevOverlay()
        {
            GameObject devOverlay = new GameObject("DevOverlay");
            GameObject debugButton = new GameObject("btnDebug");
            debugButton.transform.SetParent(devOverlay.transform);
            debugButton.AddComponent<Image>();
            debugButton.AddComponent<Button>().onClick.AddListener(debugButton.AddComponent<ButtonWatch>().onClick);
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("WaterAnimationDebug"), devOverlay.transform);
            return devOverlay;
        }

        /// <summary>
        /// The systems whose fields point at scene objects; the dispatcher adds the others itself.
        /// </summary>
        private static void PlaceSystems(GameObject systems)
        {
            SoundSystem sound = systems.AddComponent<SoundSystem>();
            List<AudioSource> sources = new List<AudioSource>();
            for (int i = 0; i < 3; i++)
            {
                sources.Add(new GameObject("AmbientSource" + i).AddComponent<AudioSource>());
            }
            sound.sources = sources.ToArray();
            sound.fastSource = new GameObject("FastSource").AddComponent<AudioSource>();

            // The hint bubble and arrow that the tutorial and the suggestions place over the windows.
            TutorialBubbleSystem bubbles = systems.AddComponent<TutorialBubbleSystem>();
            Set(bubbles, "prefabBubble", Resources.Load<GameObject>("Tutorial/Bubble"));
            Set(bubbles, "prefabBlueBubble", Resources.Load<GameObject>("Tutorial/BlueBubble"));
            Set(bubbles, "prefabArrow", Resources.Load<GameObject>("Tutorial/Arrow"));

            // The marks of the event progress bar, one picture for each kind of reward.
            GraphicsSystem graphics = systems.AddComponent<GraphicsSystem>();
            List<GraphicsSystem.RewardTypeSprite> rewardTypes = new List<GraphicsSystem.RewardTypeSprite>();
            foreach (GraphicsSystem.RewardType type in Enum.GetValues(typeof(GraphicsSystem.RewardType)))
            {
                rewardTypes.Add(new GraphicsSystem.RewardTypeSprite { Enum = type, Sprite = Resources.Load<Sprite>("RewardTypes/" + type) });
            }
            graphics.RewardTypes = rewardTypes.ToArray();

            FisherySystem fishery = systems.AddComponent<FisherySystem>();
            fishery.Fishery = new GameObject("Fishery");
            fishery.Fishery.AddComponent<Image>();
            new GameObject("FisheryImage").AddComponent<Image>().transform.SetParent(fishery.Fishery.transform);
            GameObject container = new GameObject("FisheryContainer");
            // The mask carries the water animation's material, whose speed, size and height the
            // container sets.
            Image mask = new GameObject("FisheryMask").AddComponent<Image>();
            mask.material = new Material { name = "WaterAnimation" };
            mask.transform.SetParent(container.transform);
            fishery.FisheryContainer = container.AddComponent<FisheryContainer>();
            fishery.changeFisheryTime = 1f;

            // The continents' low-resolution maps (blank, 2 : 1) and the chosen button's material.
            MapSystem map = systems.AddComponent<MapSystem>();
            List<MapSystem.NamedSprite> maps = new List<MapSystem.NamedSprite>();
            foreach (string continent in new[] { "europe", "north-america" })
            {
                maps.Add(new MapSystem.NamedSprite { name = "map_" + continent, sprite = Sprite.Create(new Texture2D(2048, 1024), new Rect(0, 0, 2048, 1024), new Vector2(0.5f, 0.5f)) });
            }
            map.maps = maps.ToArray();
            map.selectedButtonMaterial = new Material { name = "selectedButton" };

            // The fishing view starts hidden; its rod is a chain of five parts, each holding the
            // next part first and its picture last.
            FishingSystem fishing = systems.AddComponent<FishingSystem>();
            GameObject fishingView = new GameObject("FishingView");
            fishingView.SetActive(false);
            fishing.rodBehavior = fishingView.AddComponent<RodBehaviour>();
            GameObject part = fishing.rodBehavior.rod = new GameObject("rod");
            part.transform.SetParent(fishingView.transform);
            List<GameObject> parts = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                GameObject next = new GameObject("rodPart" + i);
                next.AddComponent<RectTransform>();
                next.transform.SetParent(part.transform);
                parts.Add(part = next);
            }
            foreach (GameObject rodPart in parts)
            {
                new GameObject("rodPicture").AddComponent<Image>().transform.SetParent(rodPart.transform);
            }

            // The rod's Animator: the cast animation, played on each start and after "CastRod",
            // ends with onCastEnd. The float hangs on its slack under the sea; the lines run from
            // the rod's tip; splashes go into the waves.
            Animator animator = fishingView.AddComponent<Animator>();
            animator.enableEvents.Add("onCastEnd");
            animator.triggerEvents["CastRod"] = new List<string> { "onCastEnd" };
            RodBehaviour rod = fishing.rodBehavior;
            rod.line = ViewPart(fishingView, "line").gameObject;
            rod.straightLine = ViewPart(fishingView, "straightLine").gameObject.AddComponent<UILineRenderer>();
            rod.straightLine.Points = new Vector2[2];
            rod.target = ViewPart(fishingView, "target");
            rod.tip = ViewPart(fishingView, "tip");
            rod.lineTip = ViewPart(rod.tip.gameObject, "lineTip");
            RectTransform floatSlack = ViewPart(ViewPart(fishingView, "sea").gameObject, "floatSlack");
            rod.FloatObject = ViewPart(floatSlack.gameObject, "FloatObject").gameObject;
            rod.FloatObject.AddComponent<Animator>();
            rod.Waves = ViewPart(fishingView, "Waves");
            rod.wavePrefab = Resources.Load<GameObject>("Wave");
        }

        private static RectTransform ViewPart(GameObject parent, string name)
        {
            GameObject part = new GameObject(name);
            part.transform.SetParent(parent.transform);
            return part.AddComponent<RectTransform>();
        }

        /// <summary>
        /// The editor's repopulate step: every view under Resources whose root holds a window or
        /// a window element is listed under its type's name.
        /// </summary>
        private static void FillPrefabPaths(WindowsManager manager)
        {
            List<WindowsManager.PrefabPath> components = new List<WindowsManager.PrefabPath>();
            List<WindowsManager.PrefabPath> elements = new List<WindowsManager.PrefabPath>();
            string root = EngineLoop.ResourcesFolder;
            foreach (string file in Directory.GetFiles(root, "*.prefab", SearchOption.AllDirectories))
            {
                string path = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
                GameObject view = Resources.Load<GameObject>(path);
                WindowComponent window = view == null ? null : view.GetComponent<WindowComponent>();
                WindowElement element = view == null ? null : view.GetComponent<WindowElement>();
                if (window != null)
                {
                    components.Add(new WindowsManager.PrefabPath { Path = path, TypeString = window.GetType().ToString() });
                }
                else if (element != null)
                {
                    elements.Add(new WindowsManager.PrefabPath { Path = path, TypeString = element.GetType().ToString() });
                }
            }
            manager.WindowComponentPrefabPaths = components.ToArray();
            manager.WindowElementPrefabPaths = elements.ToArray();
        }

        internal static void Set(object target, string field, object value)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.SetValue(target, value);
        }
    }
}
