using System.Linq;
using PathologicalGames;
using UISpriteAnimationOthers;
using UnityEngine;
using UnityEngine.UI;
using static Start.Scenes;

namespace Start
{
    // The adventure run: the run scenes, the road, item, obstacle, enemy and bullet prefabs, the HUD pads.
    public static partial class Scenes
    {
        // ---- Running / RunningGarden: the team and its camera, the road generator with the map's first road, the
        // combat mount point, the bullet and effect pools, and the play canvas with the HUD and the run's pads ----
        static void Running() => RunScene(1, RoadGenerator);
        static void RunningGarden() => RunScene(3, RoadGenerator);

        // roads lays the scene's roads (the bonus level and the training ground have their own, RunEnd.cs).
        static void RunScene(int mapType, System.Action<int, Transform> roads)
        {
            GameObject character = Obj("Character");
            GameObject player = Obj("Player", character.transform);
            Add<CharacterController>(player);
            Obj("ShieldTarget", player.transform);
            GameObject rig = Obj("Camera", character.transform);
            rig.transform.localPosition = new Vector3(0, 7, -11);
            rig.transform.localRotation = Quaternion.Euler(20, 0, 0);
            Transform axis = Obj("CamHorizontalAxis", rig.transform).transform;
            GameObject cam = Obj("Main Camera", axis);
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            CameraFollower follower = Add<CameraFollower>(rig, f => { f.target = player.transform; f.CamHorizontalAxis = axis; });
            Add<PlayerManager>(player, p => { p.camFollower = follower; p.lookTarget = Obj("LookTarget", player.transform).transform; });

            roads(mapType, character.transform);

            Add<GameMountPoint>(Obj("GameMountPoint"));
            Add<SpawnPool>(Obj(GlobalData.BulletPoolName), p => p.prefabs = DataBase.Instance.BulletDatas
                .SelectMany(b => new[] { b.bullet_model, b.bullet_boom_model }).Where(n => n != "0").Distinct()
                .Select(n => Engine.BuildAsset(() => Prefabs.Bullet(n))).ToList());
            Add<SpawnPool>(Obj(GlobalData.EffectPoolName));

            GameObject playCanvas = Obj("PlayCanvas");
            UiRoot(playCanvas);
            Add<PlayCanvas>(playCanvas);

            GameObject canvas = Obj("Canvas");
            UiRoot(canvas);
            Transform ct = canvas.transform;
            UIManager ui = Add<UIManager>(canvas);
            // Taps and drags anywhere on the screen behind the HUD reach the team.
            GameObject touch = Child<Image>(ct, "TouchController").gameObject;
            ((RectTransform)touch.transform).sizeDelta = new Vector2(1080, 1920);
            Add<TouchController>(touch);
            Pad_GamePlay play = RunPad<Pad_GamePlay>(ui, ct, true);
            RunPad<Pad_GameBuff>(ui, ct, true);
            RunPad<Pad_BossUI>(ui, ct, true);
            play.UI_Pause = RunPad<Pad_Pause>(ui, ct, false);
            play.UI_Resurrection = RunPad<Pad_Resurrection>(ui, ct, false);
            play.UI_BuySausage = RunPad<Pad_BuySausage>(ui, ct, false);
            play.UI_Calc = RunPad<Pad_Calc>(ui, ct, false);
            play.UI_Traning = RunPad<Pad_Traning>(ui, ct, mapType == 2);
            play.UI_TraningCalc = RunPad<Pad_TraningCalc>(ui, ct, false);
            play.UI_Shop = RunPad<Pad_Shop>(ui, ct, false);
            play.UI_Package = RunPad<Pad_Package>(ui, ct, false);
            RunPad<Pad_ConfirmDialog>(ui, ct, false);
            Pads.MapleStorySettings(ct);
        }

        // The generator is kept across the run's scene jumps: the roads live under it. The map's first road lies
        // where GeneratNewMap puts one; the fighting tutorial's two roads replace it, the first starting at the team
        // (its mushrooms stand 95 m along it, before the second, whose entry opens the tutorial's step 25).
        static void RoadGenerator(int mapType, Transform character)
        {
            GameObject gen = Obj("InfiniteObjectGenerator");
            Transform roads = Obj("Roads", gen.transform).transform;
            MapData first = DataBase.Instance.GetMapDatasByMapType(mapType)[0];
            RoadScript firstRoad = SceneRoad(first.mapName, roads, -40, true);
            RoadScript teach0 = SceneRoad("sewer_01", roads, 50, false);
            RoadScript teach1 = SceneRoad("sewer_03", roads, 150, false);
            teach0.nextRoads.Add(teach1);
            teach1.previousRoad = teach0;
            Add<InfiniteObjectGenerator>(gen, g =>
            {
                g.roadsParent = roads;
                g.firstRoad = firstRoad;
                g.teachRoads = new[] { teach0, teach1 };
                g.itemsPoolParent = Obj("ItemsPool", gen.transform).transform;
                g.obstaclePoolParent = Obj("ObstaclePool", gen.transform).transform;
            });
        }

        // A road of the scene, as its prefab: entered from behind (-z).
        static RoadScript SceneRoad(string name, Transform roads, float z, bool active)
        {
            GameObject go = Prefabs.Road(name);
            go.transform.SetParent(roads, false);
            go.transform.localPosition = new Vector3(0, 0, z);
            go.SetActive(active);
            RoadScript road = go.GetComponent<RoadScript>();
            road.inDirection = new Vector3(0, 0, -1);
            return road;
        }

        static T RunPad<T>(UIManager ui, Transform canvas, bool active) where T : PadBase
        {
            T pad = Add<T>(Obj(typeof(T).Name, canvas, active));
            Pads.Fill(pad);
            ui.padList.Add(pad);
            return pad;
        }
    }

    public static partial class Prefabs
    {
        static partial void RegisterRun()
        {
            Resources.RegisterPrefabs("RoadsPrefab", RoadsPrefab);
            Resources.RegisterPrefabs("MonsterPrefabs", Monster);
            // A buff's icon in Pad_GameBuff's column.
            Resources.RegisterPrefab("UIPrefabs/Buff", () =>
            {
                GameObject go = Obj("Buff");
                Add<Image>(Obj("Icon", go.transform));
                Add<Text>(Obj("Time", go.transform));
                Add<Text>(Obj("Per", go.transform));
                return go;
            });
            // A material won in the run, as the results list it.
            Resources.RegisterPrefab("UIPrefabs/MaterialProps", () =>
            {
                GameObject go = Obj("MaterialProps");
                Add<Image>(go);
                Add<Text>(Obj("Text", go.transform));
                return go;
            });
        }

        // What the generator loads from RoadsPrefab: a road (MapData), an obstacle (ObstacleData) or an item (ItemData).
        static GameObject RoadsPrefab(string name)
        {
            DataBase db = DataBase.Instance;
            MapData map = db.MapDatas.FirstOrDefault(m => m.mapName == name);
            if (map != null && map.mapType != 2) return Road(name);
            ObstacleData obstacle = db.ObstacleDatas.FirstOrDefault(o => o.modelName == name);
            if (obstacle != null) return Obstacle(name, (ObstacleType)obstacle.entry_type);
            if (db.ItemDatas.Any(i => i.modelAssetsName == name)) return Item(name);
            return Obj(name);
        }

        /// <summary>A road piece: a straight 10 x 100 m, or a 32 x 32 m crossing with its turn line at the entry. Its
        /// PosTrigger covers it (entering makes the roads ahead, leaving clears it); formations lie from its start.</summary>
        public static GameObject Road(string name)
        {
            bool crossing = DataBase.Instance.GetMapDataByName(name).curveType == (int)MapCurveEnum.Middle_Curve;
            Vector3 size = crossing ? new Vector3(32, 0.2f, 32) : new Vector3(10, 0.2f, 100);
            GameObject go = Obj(name);
            Add<MeshFilter>(go, m => m.mesh = new Mesh { bounds = new Bounds(Vector3.zero, size) });
            Add<MeshRenderer>(go);
            Trigger(go.transform, "PosTrigger", Vector3.up, new Vector3(size.x, 2, size.z));
            if (crossing) Trigger(go.transform, "TurnTrigger", new Vector3(0, 1, 2 - size.z / 2), new Vector3(size.x, 2, 2));
            Transform items = Obj("Items", go.transform).transform;
            if (!crossing) items.localPosition = new Vector3(0, 0, -size.z / 2);
            Transform traps = Obj("Traps", go.transform).transform;
            Add<RoadScript>(go, r => { r.itemParent = items; r.trapsParent = traps; });
            Add<PrefabLightmapData>(go);
            return go;
        }

        static GameObject Trigger(Transform parent, string tag, Vector3 center, Vector3 size)
        {
            GameObject go = Obj(tag, parent);
            go.tag = tag;
            Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = center; b.size = size; });
            return go;
        }

        // A pickup floating over the road; a portal, floating 2 m higher, reaches down to the road.
        static GameObject Item(string name)
        {
            GameObject go = Obj(name);
            go.tag = "Item";
            Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = name.Contains("chuansong") ? new Vector3(1.2f, 6, 1.2f) : new Vector3(1.2f, 1.2f, 1.2f); });
            Add<MeshRenderer>(go);
            Add<ItemScript>(go);
            return go;
        }

        // An obstacle: its class, and the tagged part the team runs into (PlayerTrigger finds the class above it).
        static GameObject Obstacle(string name, ObstacleType kind)
        {
            GameObject go = Obj(name);
            GameObject Part(string partName, string tag, bool active = true)
            {
                GameObject part = Trigger(go.transform, tag, Vector3.up, new Vector3(1.6f, 2, 1));
                part.name = partName;
                part.SetActive(active);
                return part;
            }
            switch (kind)
            {
                case ObstacleType.Cast:
                    Add<Obstacle_Cast>(go, o => { o.noBroken = Part("noBroken", "Cast"); o.boomAnima = Clip(go.transform, "boomAnima", 0.5f); });
                    break;
                case ObstacleType.DropRock:
                    Add<Obstacle_DropRock>(go, o => o.rockObj = Part("rockObj", "Rock", false));
                    break;
                case ObstacleType.Fire:
                    Part("fire", "Fire");
                    Add<Obstacle_Fire>(go);
                    break;
                case ObstacleType.Barrier:
                    Part("barrier", "Barrier");
                    Add<Obstacle_Barrier>(go, o => o.anima = Add<Animator>(Obj("anima", go.transform)));
                    break;
                case ObstacleType.Garden_Barrier:
                    Add<Obstacle_GardenBarrier>(go, o => { o.noBroken = Part("noBroken", "GardenBarrier"); o.boomAnima = Clip(go.transform, "boomAnima", 0.5f); });
                    break;
                case ObstacleType.Mushroom:
                    Part("mushroom", "Mushroom");
                    Add<Obstacle_Mushroom>(go, o => o.defaultAnima = Clip(go.transform, "defaultAnima", 1f));
                    break;
                case ObstacleType.Can:
                    Part("can", "Can");
                    Add<Obstacle_Can>(go);
                    break;
                case ObstacleType.Barricade:
                    Part("barricade", "Barricade");
                    Add<Obstacle_Barricade>(go);
                    break;
            }
            return go;
        }

        // A legacy animation with one clip of the given length.
        static Animation Clip(Transform parent, string name, float length) =>
            Add<Animation>(Obj(name, parent), a => a.clip = new AnimationClip { name = name, length = length });

        // An enemy of EnemyData (model_name): its hit box on the root, its model (with the Animator) as a child,
        // and the hp bar. Another model name (a boss's) is a blank model.
        static GameObject Monster(string name)
        {
            GameObject go = Obj(name);
            if (!DataBase.Instance.EnemyDatas.Any(e => e.model_name == name)) return go;
            go.tag = GlobalData.EnemyTagName;
            Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = Vector3.up; b.size = new Vector3(1.5f, 2, 1.5f); });
            GameObject model = Obj("model", go.transform);
            Add<Animator>(model);
            Add<SkinnedMeshRenderer>(model);
            Add<Enemy>(go, e => e.m_hpBar = Child<Image>(go.transform, "HpBar"));
            return go;
        }

        // A bullet of the bullet pool: what it hits is caught by its BulletCollision.
        public static GameObject Bullet(string name)
        {
            GameObject go = Obj(name);
            Add<Rigidbody>(go, r => r.useGravity = false);
            // Its hit ball grows with its row's size (ten-thousandths): a boss's big shot reaches down from the boss's height.
            float size = DataBase.Instance.BulletDatas.Where(b => b.bullet_model == name).Select(b => b.bullet_size / 10000f).DefaultIfEmpty(1).First();
            Add<SphereCollider>(go, s => { s.isTrigger = true; s.radius = 0.65f * size; });
            Add<BulletCollision>(go);
            return go;
        }

        // What a hero's or an egg's animator controller and camera animations hold: the clip each "State" value
        // plays and the animation event at its end (JumpEnd, TurnLeftEnd ...), the skill and death camera clips.
        static void RunModel(GameObject go, bool egg)
        {
            Animator animator = go.GetComponent<Animator>();
            if (egg)
            {
                AnimatorAsset.Set(go, animator, (10, "Jump", 0.8f, "eggJumpEnd"), (7, "Dead", 1.5f, ""));
                go.GetComponent<EggModelControler>().cameraAnima_Death = Clip(go.transform, "cameraAnima_Death", 2f);
                go.GetComponent<EggModelControler>().deathCamera = Add<Camera>(Obj("deathCamera", go.transform, false));
                return;
            }
            AnimatorAsset.Set(go, animator, ((int)UnityAnim.JUMP, "jump", 0.8f, "JumpEnd"), ((int)UnityAnim.TURN_SIDE_LEFT, "turn_L", 1f, "TurnLeftEnd"),
                ((int)UnityAnim.TURN_SIDE_RIGHT, "turn_R", 1f, "TurnRightEnd"), ((int)UnityAnim.SKILL_11, "skill", 1.5f, "SkillEnd"),
                ((int)UnityAnim.DEATH_Ex1, "death", 1.5f, "DeadEnd"), ((int)UnityAnim.COLLECT, "eat", 1f, "EatEnd"));
            AnimatorController_Character c = go.GetComponent<AnimatorController_Character>();
            c.animator = animator;
            c.cameraAnima = Clip(go.transform, "cameraAnima", 2f);
            // The death camera hands back the main camera at 80 %, before DeadEnd hides the model.
            c.cameraAnima_Death = Clip(go.transform, "cameraAnima_Death", 1.5f);
            c.skillCamera = Add<Camera>(Obj("skillCamera", go.transform, false));
        }
    }

    /// <summary>Stands in for a model's animator controller asset: which clip each value of the "State" parameter
    /// plays, and the animation event the clip sends at its end, as the game's clips call JumpEnd, TurnLeftEnd ...</summary>
    public class AnimatorAsset : MonoBehaviour
    {
        public Animator animator;
        public int[] states = new int[0];
        public string[] clips = new string[0];
        public string[] endEvents = new string[0];
        int m_state = int.MinValue;
        int m_playing = -1;
        float m_time;

        public static void Set(GameObject go, Animator animator, params (int state, string clip, float length, string endEvent)[] states)
        {
            animator.runtimeAnimatorController = new RuntimeAnimatorController
            {
                animationClips = states.Select(s => new AnimationClip { name = s.clip, length = s.length }).ToArray()
            };
            AnimatorAsset a = go.AddComponent<AnimatorAsset>();
            a.animator = animator;
            a.states = states.Select(s => s.state).ToArray();
            a.clips = states.Select(s => s.clip).ToArray();
            a.endEvents = states.Select(s => s.endEvent).ToArray();
        }

        void Update()
        {
            int state = animator.GetInteger("State");
            if (state != m_state)
            {
                m_state = state;
                m_playing = System.Array.IndexOf(states, state);
                m_time = 0;
                if (m_playing >= 0) animator.Play(clips[m_playing], 0, 0);
                return;
            }
            if (m_playing < 0) return;
            m_time += Time.deltaTime * animator.speed;
            if (m_time < animator.runtimeAnimatorController.animationClips[m_playing].length) return;
            string end = endEvents[m_playing];
            m_playing = -1;
            if (end != "") SendMessage(end);
        }
    }

    public static partial class Pads
    {
        // The run's HUD: the distance ruler, the coin, food and score counters, the heads with their hp and skill
        // cool-down, the high score and distance marks.
        public static void Fill(Pad_GamePlay pad)
        {
            Transform t = pad.transform;
            Child<Text>(t, "CoolDown");
            Child<Image>(t, "InjuredRed");
            Child<Image>(t, "PauseButton").gameObject.AddComponent<Button>();
            Transform icons = Obj("IconList", t).transform;
            for (int i = 0; i < 3; i++)
            {
                Transform icon = Obj("Icon" + i, icons).transform;
                Child<Text>(icon, "Value");
                Child<Text>(icon, "Per");
            }
            Transform heads = Obj("PlayerHeadList", t).transform;
            for (int i = 1; i <= 3; i++)
            {
                Transform head = Child<Image>(heads, "Head" + i).transform;
                head.gameObject.AddComponent<Button>();
                Child<Image>(head, "Icon");
                Child<Text>(Child<Image>(head, "NarmalProgress").transform, "Time");
                Slider hp = Child<Slider>(head, "Hp");
                hp.maxValue = 100;
                Child<Image>(hp.transform, "Fill");
                Child<UISpriteAnimation>(head, "CoolDownFinish").gameObject.AddComponent<Image>();
            }
            Transform ruler = Obj("Distance", t).transform;
            for (int i = 1; i <= 5; i++)
                Child<Text>(Child<Image>(ruler, "DistanveImg" + i).transform, "Text");
            pad.highScoreText = new[] { Child<Text>(t, "HighScore"), Child<Text>(t, "HighScoreValue") };
            pad.highDistanceText = new[] { Child<Text>(t, "HighDistance"), Child<Text>(t, "HighDistanceValue") };
        }

        // The boss bar: the threat track with its icon, the warning, the two boss heads (hidden until a boss comes).
        public static void Fill(Pad_BossUI pad)
        {
            Transform t = pad.transform;
            pad.m_findBossUI = Obj("FindBoss", t);
            pad.m_findBossIcon = Child<Image>(pad.m_findBossUI.transform, "Icon");
            pad.m_warningObj = Obj("Warning", t, false);
            pad.m_blood_one = BossBlood(t, "BloodOne");
            pad.m_blood_two = BossBlood(t, "BloodTwo");
        }

        static GameObject BossBlood(Transform parent, string name)
        {
            GameObject go = Child<Image>(parent, name).gameObject;
            Child<Image>(go.transform, "Head");
            Child<Image>(go.transform, "DeadBg");
            Child<Image>(go.transform, "Hp");
            Child<Text>(go.transform, "FuHuoCD");
            go.SetActive(false);
            return go;
        }
    }
}
