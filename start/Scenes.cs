/*
 * Builds every scene in code: Register binds each scene name to a builder, and when that scene
 * loads, its builder creates the root objects with Obj, Add and Child and wires their fields.
 * Boot, bound to the first scene, makes the manager object with its network, data, attribute and
 * audio components, then the tutorial guide, the error and FPS display and the login canvas. The
 * DataBase gets its text tables through SetTables, which loads them from the DataBase folder of
 * Resources. The run scenes in RunScenes.cs and RunEnd.cs reuse the same helpers.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The scenes the code loads: each builder makes the scene's root objects and sets what a scene would hold.</summary>
    public static partial class Scenes
    {
        /// <summary>Where the game server is looked for (NetManager.serverIP).</summary>
        public static string ServerHost = Servers.Host;
        /// <summary>Whether the tutorial is passed (NoviceGuide.isPassTeach, a setting of the guide's scene object).</summary>
        public static bool PassTutorial;

        public static void Register()
        {
            SceneManager.RegisterScene(Host.FirstScene, Boot);
            SceneManager.RegisterScene("GameStart", GameStart);
            SceneManager.RegisterScene("GameLoading", GameLoading);
            SceneManager.RegisterScene("Running", Running);
            SceneManager.RegisterScene("RunningGarden", RunningGarden);
            SceneManager.RegisterScene("SpecialRank", SpecialRank);
            SceneManager.RegisterScene("Training", Training);
        }

        // ---- small builders ----
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            // Parenting with worldPositionStays false keeps the new object's local position,
            // rotation and scale at their defaults relative to the parent, which the callers'
            // localPosition settings build on.
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }
        public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            // On an active object Unity runs the component's Awake inside AddComponent, before set
            // assigns its fields, so values set here are seen from Start on, not in Awake.
            T c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }
        /// <summary>A child object holding one T, for the arrays a scene fills.</summary>
        public static T Child<T>(Transform parent, string name) where T : Component => Add<T>(Obj(name, parent));
        /// <summary>
        /// Names run from the prefix plus 0: prefix "Slot" with count 3 gives Slot0, Slot1 and
        /// Slot2.
        /// </summary>
        public static T[] Children<T>(Transform parent, string prefix, int count) where T : Component =>
            Enumerable.Range(0, count).Select(i => Child<T>(parent, prefix + i)).ToArray();
        public static TextAsset Table(string name) => Resources.Load<TextAsset>("DataBase/" + name);

        static void UiRoot(GameObject canvas)
        {
            // The GraphicRaycaster lets the canvas's UI receive the pointer events that Boot's
            // EventSystem dispatches.
            Add<Canvas>(canvas);
            Add<GraphicRaycaster>(canvas);
        }

        // ---- Boot: the persistent managers, then the login pad that goes on to GameStart ----
        static void Boot()
        {
            GameObject root = Obj("GameManager");
            // ServerHost is read here, so a different host must be assigned before the boot scene
            // is built.
            Add<NetManager>(root, n => n.serverIP = ServerHost);
            GameManager gm = Add<GameManager>(root);
            Add<DataBase>(root, SetTables);
            GameAttribute ga = Add<GameAttribute>(root);
            // With no current server, the url is left as GetAddress has it.
            ga.getAddress = Add<GetAddress>(root, g => { if (Servers.Current != null) g.url = Servers.Current.LocationUrl; });
            gm.gameAttribute = ga;
            Add<AudioManager>(root);
            Add<TalkingDataManager>(root);
            Add<PhysicalStrengthTimer>(root);
            Add<EventSystem>(Obj("EventSystem", root.transform));

            GameObject guide = Obj("NoviceGuide");
            UiRoot(guide);
            Add<NoviceGuide>(guide, n => { n.isPassTeach = PassTutorial; Guide(n); });

            GameObject errors = Obj("ErrorDisplay");
            Add<ErrorDisplay>(errors);
            GameObject fps = Obj("ShowFps", errors.transform);
            Add<Text>(fps);
            Add<ShowFps>(fps);

            GameObject login = Obj("Canvas");
            UiRoot(login);
            Add<Pad_Login>(Obj("Pad_Login", login.transform));
        }

        static void SetTables(DataBase db)
        {
            db.MapDataAsset = Table("MapData");
            db.HeroDataAsset = Table("HeroData");
            db.AttributeDataAsset = Table("AttributeData");
            db.BulletDataAsset = Table("BulletData");
            db.ItemDataAsset = Table("ItemData");
            db.EnemyDataAsset = Table("EnemyData");
            db.DropDataAsset = Table("DropData");
            // Sorting by name length first keeps numbered tables in numeric order (FormationData,
            // FormationData2, FormationData10), where a plain name sort would put 10 before 2.
            db.FormationAssets = Directory.GetFiles(Path.Combine(Resources.RootPath, "DataBase"), "FormationData*.txt")
                .Select(Path.GetFileNameWithoutExtension).OrderBy(n => n.Length).ThenBy(n => n).Select(Table).ToArray();
            db.LevelUpAssets = Table("LevelUpData");
            db.FashionAssets = Table("FashionData");
            db.SkillAssets = Table("SkillData");
            db.MapDifficultAssets = Table("MapDifficultData");
            db.PetDataAssets = Table("PetData");
            db.ShopDataAssets = Table("ShopData");
            db.ObstacleDataAssets = Table("ObstacleData");
            db.AchievementDataAssets = Table("AchievementData");
            db.TipsDataAssets = Table("TipsData");
            db.TeachDataAssets = Table("TeachData");
            db.GameParamsDataAssets = Table("GameParamsData");
            db.BossDataAssets = Table("BossData");
            db.BossSkillDataAssets = Table("BossSkillData");
            db.ProvinceDataAssets = Table("ProvinceData");
            db.RedeemCodeDataAssets = Table("RedeemCodeData");
        }
    }
}
