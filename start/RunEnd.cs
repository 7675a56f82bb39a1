using UnityEngine;
using UnityEngine.UI;
using static Start.Scenes;

namespace Start
{
    // The run's end and its side roads: the bonus level and the training ground, the pause, settings,
    // revive and results pads, and the training entry.
    public static partial class Scenes
    {
        // ---- SpecialRank / Training: the run's team, HUD and pads over a road generator of their own, whose first
        // road starts 10 m behind the team; the training ground adds the thief the team chases ----
        static void SpecialRank() => RunScene(1, (mapType, character) => SpecialRoads("sewer_01_1"));
        static void Training() => RunScene(2, (mapType, character) =>
        {
            GameObject thief = Obj("MonsterThief", character);
            thief.transform.localPosition = new Vector3(0, 0, 20);
            Add<BoxCollider>(thief, b => { b.isTrigger = true; b.center = Vector3.up; b.size = new Vector3(1.5f, 2, 1.5f); });
            Add<Rigidbody>(thief, r => r.useGravity = false);
            Animator animator = Add<Animator>(thief);
            // Its entrance and taunt clips end in ChuchangEnd and TauntEnd, as the thief's animations call them.
            AnimatorAsset.Set(thief, animator, (2, "chuchang", 1f, "ChuchangEnd"), (3, "taunt", 1f, "TauntEnd"));
            Add<MonsterThief>(thief);
            SpecialRoads("training_01");
        });

        static void SpecialRoads(string firstRoad)
        {
            GameObject gen = Obj("SpecialInfiniteObjectGenerator");
            Transform roads = Obj("Roads", gen.transform).transform;
            GameObject road = Prefabs.SpecialRoad(firstRoad);
            road.transform.SetParent(roads, false);
            road.transform.localPosition = new Vector3(0, 0, 40);
            SpecialRoadScript first = road.GetComponent<SpecialRoadScript>();
            first.isFirst = true;
            first.isUse = true;
            first.inDirection = new Vector3(0, 0, -1);
            Add<SpecialInfiniteObjectGenerator>(gen, g =>
            {
                g.roadsParent = roads;
                g.currentRoad = first;
                g.itemsPoolParent = Obj("ItemsPool", gen.transform).transform;
                g.obstaclePoolParent = Obj("ObstaclePool", gen.transform).transform;
            });
        }
    }

    public static partial class Prefabs
    {
        // The bonus level's road and the training ground's (MapData rows of type 2), loaded from RoadsPrefab.
        static partial void RegisterRunEnd()
        {
            Resources.RegisterPrefab("RoadsPrefab/sewer_01_1", () => SpecialRoad("sewer_01_1"));
            Resources.RegisterPrefab("RoadsPrefab/training_01", () => SpecialRoad("training_01"));
        }

        /// <summary>A straight 10 x 100 m road of the special scenes: its PosTrigger covers it, formations lie from its start.</summary>
        public static GameObject SpecialRoad(string name)
        {
            Vector3 size = new Vector3(10, 0.2f, 100);
            GameObject go = Obj(name);
            Add<MeshFilter>(go, m => m.mesh = new Mesh { bounds = new Bounds(Vector3.zero, size) });
            Add<MeshRenderer>(go);
            Trigger(go.transform, "PosTrigger", Vector3.up, new Vector3(size.x, 2, size.z));
            Transform items = Obj("Items", go.transform).transform;
            items.localPosition = new Vector3(0, 0, -size.z / 2);
            Transform traps = Obj("Traps", go.transform).transform;
            Add<SpecialRoadScript>(go, r => { r.itemParent = items; r.trapsParent = traps; });
            return go;
        }
    }

    public static partial class Pads
    {
        // A button with an image to land on.
        static Button EndButton(Transform parent, string name, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            Add<Image>(go);
            return Add<Button>(go);
        }

        // The run's settings overlay: its button opens the panel (Setup, the game held), the panel's closes it.
        internal static void MapleStorySettings(Transform canvas)
        {
            Pad_MapleStory1 maple = Add<Pad_MapleStory1>(Obj("Pad_MapleStory1", canvas));
            maple.Set = Obj("Set", maple.transform, false);
            Pads.Btn(maple.transform, "SetupButton", maple.gameObject, "Setup");
            Pads.Btn(maple.Set.transform, "QuitButton", maple.gameObject, "SetuoQuit");
        }

        // The music and sound sliders, each under its label.
        static void VolumeSliders(Transform t)
        {
            Child<Slider>(Child<Image>(t, "Music").transform, "MusicSlider");
            Child<Slider>(Child<Image>(t, "Sound").transform, "SoundSlider");
        }

        public static void Fill(Pad_Pause pad)
        {
            VolumeSliders(pad.transform);
            EndButton(pad.transform, "ContinueButton");
            EndButton(pad.transform, "BackButton");
        }

        // The settings: volumes, close, the about and help pages with their close buttons, restore purchases.
        public static void Fill(Pad_Set pad)
        {
            Transform t = pad.transform;
            VolumeSliders(t);
            EndButton(t, "ContinueButton");
            EndButton(t, "But_About");
            EndButton(t, "But_Help");
            EndButton(t, "But_Restore");
            pad.About = Child<Image>(t, "Img_About").gameObject;
            EndButton(pad.About.transform, "about");
            pad.About.SetActive(false);
            pad.Help = Child<Image>(t, "Img_Help").gameObject;
            EndButton(pad.Help.transform, "help");
            pad.Help.SetActive(false);
        }

        // The revive offer: its diamond price, the revives left, the countdown, revive, video revive and decline.
        public static void Fill(Pad_Resurrection pad)
        {
            Transform t = pad.transform;
            Child<Text>(EndButton(t, "OKButton").transform, "Money");
            Child<Text>(Obj("Tips", t).transform, "Count");
            Child<Text>(t, "CountDownTime");
            EndButton(t, "BackButton");
            EndButton(t, "LookButton");
        }

        // The results: the run's values, the new-record badges (hidden until a record), the materials won, OK and share.
        public static void Fill(Pad_Calc pad)
        {
            Transform t = pad.transform;
            Child<Image>(t, "Title");
            foreach (string name in new[] { "Time", "Distance", "Score", "Coin", "Food" })
                Child<Text>(t, name);
            foreach (string name in new[] { "ScoreImage", "CoinImage", "DisImage", "FoodImage" })
                Child<Image>(t, name);
            Obj("NewRecord", t.Find("Distance"), false);
            Obj("NewRecord", t.Find("Score"), false);
            Obj("Things", t);
            EndButton(t, "OKButton");
            Button share = EndButton(t, "ShareButton", false);
            Obj("LayoutGroup", Child<Image>(share.transform, "ItemBackGround").transform);
        }

        // The training HUD: the Ready / 3-2-1 / Go intro (hidden), the time left and the food taken.
        public static void Fill(Pad_Traning pad)
        {
            Transform t = pad.transform;
            Transform readyGo = Obj("ReadyGo", t, false).transform;
            Child<Image>(readyGo, "Ready");
            Child<Text>(readyGo, "CD").gameObject.SetActive(false);
            Child<Image>(readyGo, "Go").gameObject.SetActive(false);
            Child<Text>(t, "PlayGameTime");
            Child<Text>(Child<Image>(t, "CoinBackGround").transform, "Value");
        }

        public static void Fill(Pad_TraningCalc pad)
        {
            Transform t = pad.transform;
            Child<Image>(t, "Title");
            EndButton(t, "BackButton");
            EndButton(t, "AgainButton");
            Child<Text>(Child<Image>(t, "CoinImage").transform, "Coin");
            Child<Text>(Child<Image>(t, "DiamondImage").transform, "Diamond");
        }

        // The training entry, which the nest's training button opens until "don't show again" is chosen: that
        // toggle with its tick, start (pays the fee) and quit.
        public static void Fill(Pad_Training pad)
        {
            Transform t = pad.transform;
            Transform choose = Obj("choose", Obj("bt", t).transform).transform;
            pad.NOdisplay = Add<Image>(choose.gameObject);
            Child<Image>(choose, "backechoose");
            pad.GameStay = Child<Image>(t, "GameStay");
            pad.Quit = Child<Image>(t, "Quit");
            pad.transform.parent.Find("Pad_Nest").GetComponent<Pad_Nest>().GoGame = pad.gameObject;
        }
    }
}
