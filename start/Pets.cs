using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Start.Scenes;

namespace Start
{
    // Pets and the nest: the pet list's card, the pet models and effects, and the two pads' scene objects.
    public static partial class Prefabs
    {
        static partial void RegisterPets()
        {
            Resources.RegisterPrefab("UIPrefabs/petItem", PetItem);
            // Pad_Pet's preview lowers the model's first child onto the stand.
            Resources.RegisterPrefabs("PetPrefabs", name =>
            {
                GameObject go = Obj(name);
                Add<Animator>(Obj("model", go.transform));
                return go;
            });
            Resources.RegisterPrefabs("UIEffectPrefabs", name => { GameObject go = Obj(name); Add<ParticleSystem>(go); return go; });
        }

        // One card of Pad_Pet's list: its button calls petItem.OnClick.
        static GameObject PetItem()
        {
            GameObject go = Obj("petItem");
            Add<Image>(go);
            Add<Button>(go);
            Add<ButtonCall>(go, c => { c.target = go; c.method = "OnClick"; });
            Add<petItem>(go, p =>
            {
                p.icon = Child<Image>(go.transform, "icon");
                p.Lv = Child<Text>(go.transform, "Lv");
                p.SelectedImg = Obj("SelectedImg", go.transform);
                p.UnselectedImg = Obj("UnselectedImg", go.transform);
                p.UnlockTx = Obj("UnlockTx", go.transform, false);
            });
            return go;
        }
    }

    public static partial class Pads
    {
        // A button under parent, with an image to land on, calling onClick.
        static Button PetButton(Transform parent, string name, UnityAction onClick)
        {
            GameObject go = Obj(name, parent);
            Add<Image>(go);
            Button b = Add<Button>(go);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static void Fill(Pad_Pet pad)
        {
            Transform t = pad.transform;
            pad.Game = t.parent.Find("Pad_GameStart").gameObject;
            PetButton(t, "Btn_Close", () => pad.QuitUIs(pad.gameObject));
            pad.ListParentTras = (RectTransform)Obj("ListParent", t).transform;
            pad.PetModelParent = Obj("PetModelParent", t);
            // The second skill's line hides with its frame.
            pad.Skilldescription1 = Child<Text>(Obj("Skill1", t).transform, "Skilldescription1");
            pad.Skilldescription2 = Child<Text>(Obj("Skill2", t).transform, "Skilldescription2");
            Button lockBtn = PetButton(t, "LockBtn", pad.LockBtnOnClick);
            pad.LockBtn = lockBtn.gameObject;
            pad.lockImg = Child<Image>(lockBtn.transform, "lockImg");
            pad.lockChipImg = Child<Image>(lockBtn.transform, "lockChipImg");
            pad.lockChipNum = Child<Text>(lockBtn.transform, "lockChipNum");
            // The pet cards: each one's button fills it with its pet.
            Transform cards = Obj("Petselections", t).transform;
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                Button card = PetButton(cards, "Petselection" + i, null);
                Petselection p = Add<Petselection>(card.gameObject);
                card.onClick.AddListener(() => p.Init(DataBase.Instance.PetDatas[n].pet_index));
            }
        }

        public static void Fill(Pad_Nest pad)
        {
            Transform t = pad.transform, menu = t.parent;
            pad.Game = menu.Find("Pad_GameStart").gameObject;
            pad.shop = menu.Find("Pad_Shop").gameObject;
            pad.Pre = menu.Find("Pad_Prewarprops").gameObject;
            PetButton(t, "Btn_Close", () => pad.QuitUIs(pad.gameObject));
            PetButton(t, "Btn_Right", pad.SwitchRoles_Right);
            PetButton(t, "Btn_Left", pad.SwitchRoles_Left);
            // Start adds these two buttons' listeners.
            pad.Xunlian = PetButton(t, "Xunlian", null);
            pad.btn_TakePhoto = PetButton(t, "btn_TakePhoto", null);

            // A hatched hero's feed button, an egg's hatch panel (by food or by purchase).
            pad.ShowProp1 = Obj("ShowProp1", t);
            pad.feed = PetButton(pad.ShowProp1.transform, "Btn_Feed", pad.LackSau).gameObject;
            pad.FeedNumb = Child<Text>(pad.feed.transform, "Tex_Sausage");
            pad.hatch = Obj("hatch", t);
            pad.hatchnumb = Child<Text>(pad.hatch.transform, "hatchnumb");
            pad.Fuhua_Feed = PetButton(pad.hatch.transform, "Fuhua_Feed", pad.OnFuhua_Feed).gameObject;
            PetButton(pad.hatch.transform, "Btn_Uphatch", pad.OnUphatch);

            // The costume strip: a slot for each of the hero's costumes.
            pad.Img_Facelift = (RectTransform)Obj("Img_Facelift", t).transform;
            pad.Icon_1 = Enumerable.Range(0, 3).Select(i =>
            {
                Button icon = PetButton(pad.Img_Facelift, "Icon_" + i, null);
                Child<Image>(icon.transform, "Background");
                Obj("Have", icon.transform, false);
                Obj("Checkmark", icon.transform, false);
                icon.onClick.AddListener(() => pad.OnClickIcon(icon.gameObject));
                return (RectTransform)icon.transform;
            }).ToArray();

            // The unlock panel of a locked costume: its preview (turned by a drag) and its two ways to get it.
            pad.Pan_Dress = Obj("Pan_Dress", t, false);
            Transform d = pad.Pan_Dress.transform;
            pad.DressModel = Obj("DressModel", d);
            Add<Nest_ModelMove>(Obj("ModelMove", d));
            pad.Des_Nest1 = Obj("Des_Nest1", d);
            pad.Acquisitionmode1 = Child<Text>(pad.Des_Nest1.transform, "Acquisitionmode1");
            pad.AcquisitionmodeImage = Child<Image>(pad.Des_Nest1.transform, "AcquisitionmodeImage");
            pad.get1 = PetButton(pad.Des_Nest1.transform, "get1", pad.OnlockFashi1).gameObject;
            pad.get_1 = PetButton(pad.Des_Nest1.transform, "get_1", pad.OnlockFashi1).gameObject;
            pad.Des_Nest2 = Obj("Des_Nest2", d);
            pad.Acquisitionmode2 = Child<Text>(pad.Des_Nest2.transform, "Acquisitionmode2");
            pad.get2 = PetButton(pad.Des_Nest2.transform, "get2", pad.OnlockFashi2).gameObject;
            pad.get_2 = PetButton(pad.Des_Nest2.transform, "get_2", pad.OnlockFashi2).gameObject;
            PetButton(d, "Btn_CloseDress", pad.OnColseDress);
        }
    }
}
