// Stand-in for the game's Unity level scenes: one layout for every level, plus the tutorial and intro-camera parts.
using Assets.Scripts.Audio;
using Assets.Scripts.Objects;
using Assets.Scripts.Player;
using Assets.Scripts.Tutorials;
using Assets.Scripts.UI;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StandIn
{
    /// <summary>
    /// The level scenes.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Builds a level: the ball spawns at the origin on a floor spanning x -30..30, z -30..20;
        /// rolling "forward" (Vertical) goes to -x, "right" (Horizontal) to +z.
        /// </summary>
        private static void Level(string scene)
        {
            var canvas = CanvasWithEvents();
            Txt("Text", Ui("ScorePanel", canvas).transform, "0", false);
            Txt("Text", Ui("TimePanel", canvas).transform, "0", false);
            var controls = Ui("Controlls", canvas).transform;
            Ui("Joystick", controls, typeof(Image));
            Ui("JoystickButton", controls, typeof(Image));
            Ui("JumpButton", controls, typeof(Image), typeof(EventTrigger));

            var pause = Ui("PauseMenu", canvas).AddComponent<PauseMenu>();
            Set(pause, "clickClip", Clip("Click", 0.1f));
            Set(pause, "openClip", Clip("Open", 0.1f));
            Btn("MenuBtn", canvas, pause, "OpenMenuPanel", true);
            var pauseMain = Panel("MainMenuPanel", pause.transform);
            Btn("Continue", pauseMain, pause, "Continue");
            Btn("Settings", pauseMain, pause, "ShowSettings", true);
            Btn("Restart", pauseMain, pause, "ReloadLevel");
            Btn("Exit", pauseMain, pause, "OpenQuestWindow", true);
            var settings = Panel("SettingsPanel", pause.transform);
            Sld("SvfValue", settings, false);
            Sld("MusicVolume", settings, false);
            Btn("Save", settings, pause, "SaveSettings");
            Btn("Back", settings, pause, "ShowSettings", false);
            var quest = Panel("WindowQuest", pause.transform);
            Txt("MenuQuestion", quest, "", true);
            Btn("Yes", quest, pause, "LoadLevel", 0);
            Btn("No", quest, pause, "OpenQuestWindow", false);

            var next = Panel("NextLevelPanel", canvas);
            Btn("Next", next);
            Btn("Main", next);
            Btn("Restart", next);
            Txt("Score", next, "0", false);
            Txt("Time", next, "0", false);
            Sld("ProgressTime", next, false);
            var vote = Panel("PleaseVotePanel", canvas).gameObject.AddComponent<VotePanel>();
            Txt("VoteText", vote.transform, "", true);
            Btn("Vote", vote.transform, vote, "Vote");
            Btn("Later", vote.transform, vote, "Later");

            var banner = Ui("LevelPanel", canvas, typeof(Image));
            Txt("Text", banner.transform, "", false);
            banner.AddComponent<LevelPanel>();
            var show = AnimClip("LevelPanelShow", "", "localPosition.y", WrapMode.Once, new Keyframe(0f, 300f), new Keyframe(2f, 400f));
            show.AddEvent(new AnimationEvent { time = 2f, functionName = "AnimationEnd" });
            Anim(banner, show, true);

            var player = new GameObject("Player").transform;
            player.position = new Vector3(0f, 0.5f, 0f);
            var jellyMain = Go("JelleMainBody", player).transform;
            var jellyAttached = Go("JelleAtachedBody", player).transform;
            var render = Go("RenderBall", player).transform;
            // Unity's Material has no parameterless constructor; it needs a Shader or another
            // Material to copy. Here a Material is built without either.
            Go("Sphere", render, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material();
            var ballObject = Go("Ball", player, typeof(SphereCollider), typeof(Rigidbody));
            ballObject.tag = "Player";
            ballObject.layer = 10;
            var sound = ballObject.AddComponent<BallSound>();
            sound.CollisionSoundsPath = "Sounds/Collision";
            sound.RespawnClip = sound.ItemClip = sound.HurtClip = Clip("Blank", 0.2f);
            var ball = ballObject.AddComponent<Ball>();
            ball.JelleMainBody = jellyMain;
            ball.JelleAtachedBody = jellyAttached;
            ball.RenderBallObject = render;

            Box("Floor", new Vector3(0f, -0.5f, -5f), new Vector3(60f, 1f, 50f), false);
            Box("FallArea", new Vector3(0f, -20f, 0f), new Vector3(200f, 1f, 200f), true).tag = "FallArea";
            Box("Finish", new Vector3(25f, 0.5f, 0f), new Vector3(2f, 2f, 2f), true).tag = "Finish";
            Pickup("Point", "Point", new Vector3(-4f, 0.5f, 0f));
            Pickup("Point2", "Point", new Vector3(-6f, 0.5f, 0f));
            Pickup("Time", "Time", new Vector3(0f, 0.5f, -5f));

            // Past the floor's edge at z 20: the ball rolls onto it from the floor.
            var platform = Box("Platform", new Vector3(0f, -0.45f, 22f), new Vector3(4f, 1f, 4f), false);
            platform.tag = "Platform";
            platform.AddComponent<Platform>();
            Anim(platform, AnimClip("PlatformMove", "", "localPosition.x", WrapMode.Loop,
                new Keyframe(0f, 0f), new Keyframe(2f, 3f), new Keyframe(6f, -3f), new Keyframe(8f, 0f)), true);

            var turretObject = new GameObject("Turrel");
            turretObject.transform.position = new Vector3(15f, 0f, -15f);
            var turret = turretObject.AddComponent<Turrel>();
            var tower = Go("Turel tower", turretObject.transform).transform;
            tower.localPosition = new Vector3(0f, 0.5f, 0f);
            var beam = Go("Beam", tower, typeof(LineRenderer), typeof(AudioSource));
            beam.tag = "Gun";
            beam.layer = 2;
            beam.GetComponent<AudioSource>().clip = Clip("Laser", 1f);
            beam.GetComponent<AudioSource>().loop = true;
            var beamCollider = beam.AddComponent<CapsuleCollider>();
            beamCollider.isTrigger = true;
            beamCollider.radius = 0.2f;
            var zone = Go("Trigger", turretObject.transform, typeof(MeshCollider));
            zone.layer = 2;
            zone.transform.localScale = new Vector3(16f, 4f, 16f);
            zone.GetComponent<MeshCollider>().isTrigger = true;
            var relay = zone.AddComponent<Trigger>();
            relay.OnTriggerEnterAction = Relay(turret, "OnTriggerEnter");
            relay.OnTriggerExitAction = Relay(turret, "OnTriggerExit");
            relay.OnTriggerStayAction = Relay(turret, "OnTriggerStay");

            var mine = Box("Mine", new Vector3(-10f, 0.25f, 0f), new Vector3(1f, 0.5f, 1f), false);
            var explosion = mine.AddComponent<AudioSource>();
            explosion.clip = Clip("Explosion", 1f);
            explosion.playOnAwake = false;
            Go("Body", mine.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().materials = new[] { new Material(), new Material() };
            Go("Effect", mine.transform).SetActive(false);
            var mineTrigger = mine.AddComponent<SphereCollider>();
            mineTrigger.isTrigger = true;
            mineTrigger.radius = 1.5f;
            mine.AddComponent<Mine>();

            var wind = Box("Wind", new Vector3(10f, 1f, 10f), new Vector3(4f, 2f, 4f), true);
            wind.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            // In Unity, ParticleSystem.duration is read-only and cannot be assigned; the length is
            // set through the main module. Here it is assigned directly.
            wind.AddComponent<ParticleSystem>().duration = 2f;
            wind.AddComponent<AudioSource>().clip = Clip("Gust", 3f);
            wind.AddComponent<Wind>();

            // Also past the floor's edge: when it falls, so does the ball on it.
            var cube = Box("FallingCube", new Vector3(-10f, -0.45f, 21.5f), new Vector3(3f, 1f, 3f), false);
            var top = cube.AddComponent<BoxCollider>();
            top.isTrigger = true;
            top.center = new Vector3(0f, 0.75f, 0f);
            top.size = new Vector3(3f, 0.5f, 3f);
            Go("Cube", cube.transform, typeof(MeshRenderer)).GetComponent<MeshRenderer>().material = new Material();
            cube.AddComponent<FallingCube>();

            var tv = new GameObject("TV");
            tv.transform.position = new Vector3(5f, 2f, 8f);
            Go("Score", tv.transform, typeof(TextMesh));
            tv.AddComponent<TV>();
            new GameObject("BackgroundAudio").AddComponent<BackgroundAudio>().Clips = new[] { Clip("Ambience", 5f) };
            var ambient = new GameObject("DefaultSound").AddComponent<DefaultSoundPlay>();
            ambient.value = 0.5f;
            ambient.GetComponent<AudioSource>().clip = Clip("Water", 4f);
            ambient.GetComponent<AudioSource>().loop = true;

            // Built last, so that its AnimationCamera's Update comes after PauseMenu's and hides the
            // controls that PauseMenu shows each frame.
            var camera = Cam(new Vector3(10f, 10.5f, 0f));
            if (scene == "0-1")
            {
                TimeTutorialPart(canvas, player);
            }
            else if (scene == "0-2")
            {
                TutorialPart(canvas, pauseMain.gameObject);
            }
            else if (scene == "1-1")
            {
                Anim(camera, AnimClip("CameraLevel_1-1", "", "localPosition.y", WrapMode.Once, new Keyframe(0f, 25f), new Keyframe(3f, 10.5f)), false);
                camera.AddComponent<AnimationCamera>();
            }
        }

        private static void TimeTutorialPart(Transform canvas, Transform lookAt)
        {
            var view = Ui("TimeTutorial", canvas);
            var tutorial = view.AddComponent<TimeTutorial>();
            Ui("Hand", view.transform, typeof(Image));
            tutorial.TutorialText = Txt("TimeTutorialText", view.transform, "", false);
            var arrow = Ui("Arrow", view.transform, typeof(Image));
            tutorial.ArrowAnim = Anim(arrow, AnimClip("ArrowMove", "", "localPosition.y", WrapMode.Loop, new Keyframe(0f, 0f), new Keyframe(1f, 20f)), true);
            tutorial.actionClips = new AnimationClip[3];
            for (var i = 0; i < 3; i++)
            {
                tutorial.actionClips[i] = AnimClip("Action" + i, "Hand", "localPosition.x", WrapMode.Once, new Keyframe(0f, 0f), new Keyframe(2f, 100f * (i + 1)));
            }

            tutorial.Shift = new Vector3(-6f, -6f, 0f);
            tutorial.LookTransform = lookAt;
            Btn("Next", view.transform, tutorial, "Next");
        }

        /// <summary>
        /// The tagged object's child 0 holds the panel: PauseMenu shows and hides child 0 with the
        /// pause menu, Tutorial opens and closes the panel inside it.
        /// </summary>
        private static void TutorialPart(Transform canvas, GameObject menuPanel)
        {
            var tagged = Ui("Tutorial", canvas);
            tagged.tag = "Tutorial";
            var panel = Panel("TutorialPanel", Ui("TutorialView", tagged.transform).transform);
            var tutorial = tagged.AddComponent<Tutorial>();
            tutorial.menuPanel = menuPanel;
            tutorial.tutorialPanel = panel.gameObject;
            var open = AnimClip("TutorialOpen", "", "localPosition.y", WrapMode.Once, new Keyframe(0f, -200f), new Keyframe(0.5f, 0f));
            var close = AnimClip("TutorialClose", "", "localPosition.y", WrapMode.Once, new Keyframe(0f, 0f), new Keyframe(0.5f, -200f));
            Anim(panel.gameObject, open, true).AddClip(close, close.name);
            Set(tutorial, "openClip", open);
            Set(tutorial, "closeClip", close);
            Set(tutorial, "soundClip", Clip("Tip", 0.3f));
            Txt("TutorialText", panel, "", true);
            Btn("Close", panel, tutorial, "ClosePanel");

            var trigger = Box("TriggerTutorial", new Vector3(-2f, 0.5f, 0f), new Vector3(1f, 2f, 6f), true).AddComponent<TriggerTutorial>();
            Set(trigger, "tutorialPanel", tagged);
            trigger.FunctionName = "OpenPanel";
            trigger.OneShoot = true;
        }

        private static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
        {
            var box = new GameObject(name, typeof(BoxCollider));
            box.transform.position = position;
            var collider = box.GetComponent<BoxCollider>();
            collider.size = size;
            collider.isTrigger = trigger;
            return box;
        }

        private static void Pickup(string name, string tag, Vector3 position)
        {
            var pickup = new GameObject(name, typeof(SphereCollider));
            pickup.tag = tag;
            pickup.transform.position = position;
            pickup.GetComponent<SphereCollider>().isTrigger = true;
        }

        private static UnityEvent Relay(Object target, string method)
        {
            var relay = new UnityEvent();
            // Unity's UnityEvent has no public AddPersistentListener that takes an object and a
            // method name. In Unity, persistent listeners are added through UnityEventTools in the
            // editor, which takes a UnityAction rather than a method name.
            relay.AddPersistentListener(target, method);
            return relay;
        }
    }
}
