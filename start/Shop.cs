using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Start.Scenes;

namespace Start
{
    // Shop and gift packs: the prefabs the shop loads and what its pads hold.
    public static partial class Prefabs
    {
        static partial void RegisterShop()
        {
            Resources.RegisterPrefab("UIPrefabs/Shop_type", () =>
            {
                GameObject go = Obj("Shop_type");
                Shoptype row = Add<Shoptype>(go);
                row.btnBuy = Pads.Btn(go.transform, "btnBuy", go, "Buy").gameObject;
                return go;
            });
            Resources.RegisterPrefab("UIPrefabs/PackageShop", () =>
            {
                GameObject go = Obj("PackageShop");
                Add<Packageshop>(go);
                Pads.Btn(go.transform, "BuyButton", go, "Buy");
                return go;
            });
            Resources.RegisterPrefab("UIPrefabs/Pad_ConfirmDialog", () => ShopPad<Pad_ConfirmDialog>());
            Resources.RegisterPrefab("UIPrefabs/Pad_Shop", () => ShopPad<Pad_Shop>());
            Resources.RegisterPrefab("UIPrefabs/Pad_AcquiredItem", () => ShopPad<Pad_AcquiredItem>());
            Resources.RegisterPrefab("UIPrefabs/Item", () =>
            {
                GameObject go = Obj("Item");
                Add<ItemTemplate>(go);
                return go;
            });
        }

        // A pad as a prefab holds it: the same content as the scene's.
        static GameObject ShopPad<T>() where T : PadBase
        {
            GameObject go = Obj(typeof(T).Name);
            Pads.Fill(Add<T>(go));
            return go;
        }
    }

    public static partial class Pads
    {
        // Tabs: coins' goods, diamonds' goods, money for diamonds, gift packs.
        public static void Fill(Pad_Shop pad)
        {
            Transform t = pad.transform;
            pad.m_buttonObj = new[] { "CoinButton", "DiamondButton", "RMBButton", "PackageButton" }.Select(name =>
            {
                GameObject tab = Obj(name, t);
                Add<Image>(tab);
                Obj("Buy_Image", tab.transform);
                return tab;
            }).ToArray();
            pad.m_ShopList = Enumerable.Range(0, 4).Select(i => (RectTransform)Obj("ShopList" + i, t).transform).ToArray();
            pad.targetObj = Obj("targetObj", pad.m_ShopList[0]);
            pad.DimaObj = Obj("DimaObj", pad.m_ShopList[1]);
            pad.RMBObj = Obj("RMBObj", pad.m_ShopList[2]);
            pad.PackageType = Obj("PackageType", pad.m_ShopList[3]);
            pad.PackageR = Btn(pad.m_ShopList[3], "PackageR", pad.gameObject, "PackageRR");
            pad.PackageL = Btn(pad.m_ShopList[3], "PackageL", pad.gameObject, "PackageLL");
            Btn(t, "QuitButton", pad.gameObject, "Quit", pad.gameObject);
        }

        // Item slots for packs of 2, 3, 4 and 5 goods; the pack names of each package index, one per pack type.
        public static void Fill(Pad_Package pad)
        {
            Transform t = pad.transform;
            Transform packs = Obj("Packages", t).transform;
            Transform[] packages = Enumerable.Range(0, 4).Select(i =>
            {
                Transform p = Obj("package" + i, packs).transform;
                Children<ItemTemplate>(p, "Item", i + 2);
                return p;
            }).ToArray();
            (pad.package0, pad.package1, pad.package2, pad.package3) = (packages[0], packages[1], packages[2], packages[3]);
            var names = Enumerable.Range(0, 4).Select(i => Children<Text>(Obj("Names" + i, t).transform, "Name", 6).ToList()).ToArray();
            (pad.textList0, pad.textList1, pad.textList2, pad.textList3) = (names[0], names[1], names[2], names[3]);
            pad.btn_PriceNow = Add<Button>(Child<Text>(Obj("btn_PriceNow", t).transform, "Text").transform.parent.gameObject);
            pad.btn_PriceOld = Add<Button>(Child<Text>(Obj("btn_PriceOld", t).transform, "Text").transform.parent.gameObject);
        }

        public static void Fill(Pad_ConfirmDialog pad)
        {
            pad.SureBtn = Btn(pad.transform, "SureBtn", pad.gameObject, "OnConfirm").gameObject;
            pad.CancelBtn = Btn(pad.transform, "CancelBtn", pad.gameObject, "OnCancel").gameObject;
        }

        public static void Fill(Pad_AcquiredItem pad)
        {
            Add<Image>(pad.gameObject);
            Child<Text>(pad.transform, "Num");
        }

        public static void Fill(Pad_BuySausage pad)
        {
            Child<Button>(pad.transform, "OKButton");
            Child<Button>(pad.transform, "BackButton");
        }

        /// <summary>A button whose click calls a method of the target, as its persistent call in a scene or prefab does.</summary>
        public static Button Btn(Transform parent, string name, GameObject target, string method, GameObject argument = null)
        {
            GameObject go = Obj(name, parent);
            Add<Image>(go);
            Button b = Add<Button>(go);
            Add<ButtonCall>(go, c => { c.target = target; c.method = method; c.argument = argument; });
            return b;
        }
    }

    /// <summary>A button's persistent call (kept through Instantiate, unlike listeners added by code): a click sends
    /// the method to the target, with the argument if one is set.</summary>
    public class ButtonCall : MonoBehaviour
    {
        public GameObject target;
        public string method;
        [HideInInspector] public GameObject argument;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method, argument));
        }
    }
}
