using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Start.Scenes;

namespace Start
{
    // Main menu, loading and pre-battle: the menu's prefabs, what its pads hold, the GameLoading scene.
    public static partial class Prefabs
    {
        static partial void RegisterMenu()
        {
            // The overlay shown while a rewarded video gets ready.
            Resources.RegisterPrefab("UIPrefabs/UI_Wait", () =>
            {
                GameObject go = Obj("UI_Wait");
                Add<Image>(go);
                return go;
            });
            // One pet row of the pre-battle pet choice.
            Resources.RegisterPrefab("UIPrefabs/petChooseItem", () =>
            {
                GameObject go = Obj("petChooseItem");
                Add<Image>(go);
                Add<ChoosePetItem>(go, p =>
                {
                    p.icon = Child<Image>(go.transform, "icon");
                    p.Lv = Child<Text>(go.transform, "Lv");
                    p.chosenBtn = Obj("chosenBtn", go.transform, false);
                });
                return go;
            });
        }
    }

    public static partial class Scenes
    {
        // ---- GameLoading: the loading pad, which loads Pad_Loading.s_SceneName and fills the enemy pools for a run ----
        static void GameLoading()
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);

            GameObject canvas = Obj("Canvas");
            UiRoot(canvas);
            GameObject go = Obj("Pad_Loading", canvas.transform);
            Transform t = go.transform;
            Child<Image>(t, "BackGround");
            Child<Slider>(t, "Loading").maxValue = 100;
            Child<Text>(t, "Num");
            Child<Text>(t, "Tips");
            Child<Image>(t, "WoNiu");
            Child<Image>(t, "CaiHong");
            // The enemies' model prefabs, one pool each.
            Add<Pad_Loading>(go, p => p.EnemyPrefabs = DataBase.Instance.EnemyDatas.Select(e => e.model_name).Distinct()
                .Select(n => Resources.Load<GameObject>(GlobalData.s_monsterPath + n)).ToArray());
        }
    }

    public static partial class Pads
    {
        // The menu: its icons (named as GameStartScripts slides them), the three team slots with their models'
        // drag colliders, the role picker and the "team not full" notice.
        public static void Fill(Pad_GameStart pad)
        {
            Transform t = pad.transform;
            pad.Set = Child<Image>(t, "Set");
            pad.FreeDiamond = Child<Image>(t, "FreeDiamond");
            pad.btn_Package = Child<Image>(t, "Icon_Package");
            pad.Shop = Child<Image>(t, "Icon_Shop");
            pad.Achie = Child<Image>(t, "Icon_Achievement");
            pad.Adventrue = Child<Image>(t, "Icon_Record");
            pad.btn_RedeemCode = Child<Image>(t, "Icon_RedeemCode");
            pad.MapleStory = Child<Image>(t, "Icon_Play");
            pad.InsectNest = Child<Image>(t, "Icon_Nest");
            pad.HandBook = Child<Image>(t, "Icon_HandBook");

            Transform slots = Obj("RoleSlots", t).transform;
            pad.AddCharacter = new Image[3];
            pad.QuitCharacter = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                Transform slot = Obj("RoleSlot" + i, slots).transform;
                pad.AddCharacter[i] = Child<Image>(slot, "AddCharacter");
                pad.QuitCharacter[i] = Child<Image>(slot, "QuitCharacter");
            }
            Transform models = Obj("ModelParent", t).transform;
            pad.RoleParentObj = Enumerable.Range(0, 3).Select(i =>
            {
                GameObject holder = Obj("Proj_Role(" + i + ")", models);
                GameObject slot = Obj("RoleModle" + (i + 1), holder.transform);
                Add<BoxCollider>(slot, b => b.size = new Vector3(1, 2, 1));
                Add<Pad_ModleMove>(slot, m => m.roleParentIndexs = i);
                slot.transform.localPosition = new Vector3(-2 + 2 * i, 0, 0);
                return holder;
            }).ToArray();
            // The model viewer beside them: a hero's model, turned by a drag.
            Add<ShowModle>(Obj("ShowModle", models), m => m.tagerModel = Resources.Load<GameObject>("RolePrefabs/model_xiaohong"));

            // The role picker along the bottom, slid in with the play icon.
            pad.roleSelecting = (RectTransform)Obj("RolePlay", t).transform;
            pad.roleSelecting.sizeDelta = new Vector2(1080, 300);
            pad.roleIcon = Enumerable.Range(0, 5).Select(i =>
            {
                Transform icon = Child<Image>(pad.roleSelecting, "RoleIcon" + i).transform;
                Child<Image>(icon, "Background");
                Child<Text>(icon, "level");
                Obj("Checkmark", icon, false);
                return icon.gameObject;
            }).ToList();

            pad.shortbattle = Obj("shortbattle", t, false);
            MenuButton(pad.shortbattle.transform, "SureButton", pad.Onsure);
            pad.text_netInfo = Child<Text>(t, "text_netInfo");
            pad.text_netInfo.gameObject.SetActive(false);
        }

        // Pre-battle: a props tab (three PreItem rows) and a pets tab (three pet slots), the team's heads,
        // the pet chooser, and the button that starts the adventure (Pad_GameStart.GameStart1).
        public static void Fill(Pad_Prewarprops pad)
        {
            Transform t = pad.transform;
            string[] tabs = { "Prop", "Pet" };
            pad.m_buttonObj = tabs.Select(name =>
            {
                GameObject tab = Child<Image>(t, name + "Button").gameObject;
                Obj("Buy_Image", tab.transform, name == "Prop");
                return tab;
            }).ToArray();
            pad.buttonobj = tabs.Select(name => Obj(name + "Page", t, name == "Prop")).ToArray();

            pad.items = Enumerable.Range(0, 3).Select(i =>
            {
                PreItem item = Add<PreItem>(Obj("PreItem" + i, pad.buttonobj[0].transform));
                Fill(item);
                return item;
            }).ToArray();

            pad.nest = Enumerable.Range(0, 3).Select(i =>
            {
                Transform head = Obj("Role" + i, t).transform;
                Child<Image>(head, "Nest");
                Child<Text>(head, "numb");
                return (RectTransform)head;
            }).ToArray();
            pad.PetChooseBtn_Bg = new Image[3];
            pad.PetChooseBtn_avatar = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                int pos = i;
                Button add = MenuButton(pad.buttonobj[1].transform, "PetChooseBtn" + i, () => pad.OnClikeAddPet(pos));
                pad.PetChooseBtn_Bg[i] = add.GetComponent<Image>();
                pad.PetChooseBtn_avatar[i] = Child<Image>(add.transform, "avatar");
            }

            pad.PetchooseView = Obj("PetchooseView", t, false);
            pad.contentTrans = (RectTransform)Obj("Content", pad.PetchooseView.transform).transform;
            MenuButton(pad.PetchooseView.transform, "SureButton", pad.SureFeed);
            MenuButton(pad.PetchooseView.transform, "CancelButton", pad.CancelFeed);

            // The prop panel, slid aside by its button.
            Pad_Prop prop = Add<Pad_Prop>(Obj("Pad_Prop", t), p => p.rt = (RectTransform)p.transform);
            MenuButton(prop.transform, "Button", prop.OnClick1);

            Pad_GameStart start = t.parent.GetComponentInChildren<Pad_GameStart>(true);
            MenuButton(t, "StartButton", start.GameStart1);
            MenuButton(t, "QuitButton", () => pad.Quit(pad.gameObject));
        }

        // A prop row: the buy button, a click on the icon to choose the prop, the purchase's particles.
        public static void Fill(PreItem item)
        {
            Transform t = item.transform;
            item.itemIcon = MenuButton(t, "itemIcon", item.ItemChoose).GetComponent<Image>();
            item.btnBuy = MenuButton(t, "btnBuy", item.Buy).gameObject;
            item.AddSpecial = Obj("AddSpecial", t, false);
            Add<ParticleSystem>(item.AddSpecial);
        }

        public static void Fill(Psd_gameStart pad)
        {
            pad.Icon_2 = Enumerable.Range(0, 3).Select(i => (RectTransform)Child<Image>(pad.transform, "Icon" + i).transform).ToArray();
        }

        /// <summary>A scene button: an image whose click runs the call the scene wires to it.</summary>
        static Button MenuButton(Transform parent, string name, UnityAction onClick)
        {
            GameObject go = Obj(name, parent);
            Add<Image>(go);
            Button b = Add<Button>(go);
            b.onClick.AddListener(onClick);
            return b;
        }
    }
}
