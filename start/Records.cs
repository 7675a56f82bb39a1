using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Start.Scenes;

namespace Start
{
    // Achievements, adventure records, redeem codes, share, photo: the prefabs these pads load and what they hold.
    public static partial class Prefabs
    {
        static partial void RegisterRecords()
        {
            // One achievement row: the claim button calls the row's handler, the claimed mark is a plain object.
            Resources.RegisterPrefab("UIPrefabs/achievement", () =>
            {
                GameObject go = Obj("achievement");
                achieItem row = Add<achieItem>(go);
                row.btnReceive = Pads.Btn(go.transform, "btnReceive", go, "btnCompleteOnClick").gameObject;
                row.btnComplete = Obj("btnComplete", go.transform);
                return go;
            });
            // One record row: rank, the team's heads with their levels, the score or distance.
            Resources.RegisterPrefab("UIPrefabs/AdventrueRecordm", () =>
            {
                GameObject go = Obj("AdventrueRecordm");
                Add<AdventrueRecordm>(go);
                Child<Text>(go.transform, "Rank");
                for (int i = 0; i < 3; i++) Child<Text>(Child<Image>(go.transform, "Hero" + i).transform, "Level");
                Child<Text>(go.transform, "Record");
                return go;
            });
            Resources.RegisterPrefab("UIPrefabs/Pad_Share", () =>
            {
                GameObject go = Obj("Pad_Share");
                Pads.Fill(Add<Pad_Share>(go));
                return go;
            });
        }
    }

    public static partial class Pads
    {
        // The list's content and the close button (its persistent call hides the pad).
        public static void Fill(Pad_achievement pad)
        {
            Transform panel = Obj("Panel", pad.transform).transform;
            Obj("achiList", panel);
            Child<Button>(panel, "Close").onClick.AddListener(() => pad.Quit(pad.gameObject));
        }

        // The two tabs, the close button and the list's content; the buttons are matched by name.
        public static void Fill(Pad_AdventrueRecorda pad)
        {
            foreach (string name in new[] { "ScoreButton", "DistanceButton", "CancalButton" })
                Add<Button>(Child<Image>(pad.transform, name).gameObject);
            Obj("Content", Obj("Viewport", Obj("ScrollView", pad.transform).transform).transform);
        }

        // The code entry window and the success window with its five reward slots.
        public static void Fill(Pad_RedeemCode pad)
        {
            Transform main = (pad.mainWindow = Obj("mainWindow", pad.transform)).transform;
            pad.keyInput = Child<InputField>(main, "keyInput");
            pad.tips = Child<Text>(main, "tips");
            pad.btn_Sure = Child<Button>(main, "btn_Sure");
            pad.btn_Cancel = Child<Button>(main, "btn_Cancel");
            pad.btn_Close = Child<Button>(main, "btn_Close");
            Transform success = (pad.successWindow = Obj("successWindow", pad.transform)).transform;
            pad.itemList = Children<ItemTemplate>(success, "Item", 5);
            pad.btn_SucSure = Child<Button>(success, "btn_SucSure");
        }

        // The share buttons, named as the pad's click handler tells them apart, and its three message windows.
        public static void Fill(Pad_Share pad)
        {
            Transform t = pad.transform;
            pad.shareToFriend = Child<Button>(t, "ToFriends");
            pad.shareToFriendCircle = Child<Button>(t, "ToFriendCircle");
            pad.shareCancal = Child<Button>(t, "Close");
            pad.itemNode = Obj("itemNode", t);
            pad.WeChatObj = Obj("WeChatObj", t, false);
            pad.installWeChat = Child<Button>(pad.WeChatObj.transform, "HasNoOk");
            pad.ShareSuccessObj = Obj("ShareSuccessObj", t, false);
            pad.shareOK = Child<Button>(pad.ShareSuccessObj.transform, "OKButton");
            pad.ShareSuccessObj1 = Obj("ShareSuccessObj1", t, false);
            pad.shareOK1 = Child<Button>(pad.ShareSuccessObj1.transform, "OKButton");
        }

        // The camera view and the background toggle the buttons on a tap; the model stands under modelParent.
        public static void Fill(Pad_TakePhoto pad)
        {
            Transform t = pad.transform;
            pad.bg = Child<RawImage>(t, "bg");
            Add<Button>(pad.bg.gameObject);
            pad.cameraImage = Child<RawImage>(t, "cameraImage");
            Add<Button>(pad.cameraImage.gameObject);
            pad.modelParent = Obj("modelParent", t).transform;
            pad.btn_TakePhoto = Child<Button>(t, "btn_TakePhoto");
            pad.btn_Close = Child<Button>(t, "btn_Close");
            pad.btn_Save = Child<Button>(t, "btn_Save");
            pad.Btn_Rephoto = Child<Button>(t, "Btn_Rephoto");
            pad.LogoImage = Child<Image>(t, "LogoImage");
        }
    }
}
