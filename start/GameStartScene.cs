/*
 * Builds the GameStart scene: a camera, a canvas with a UIManager, the title's scripts with the
 * enter button and start images, then the main menu's pads. Each pad goes through MenuPad, which
 * names an object after the pad type, adds the pad, fills it through Pads.Fill and adds it to the
 * UIManager's padList. The pads are created in order under the same canvas.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        // ---- GameStart: the title screen over the main menu, with the menu's pads ----
        static void GameStart()
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            cam.transform.position = new Vector3(0, 1, -10);

            GameObject canvas = Obj("Canvas");
            UiRoot(canvas);
            Transform ct = canvas.transform;
            UIManager ui = Add<UIManager>(canvas);
            // On its own object: a return to the menu hides that object (not the canvas) to skip the title.
            GameStartScripts gs = Add<GameStartScripts>(Obj("GameStartScripts", ct));
            gs.canvasGameobject = ct;
            gs.mainUIEffect = Add<MainUIEffect>(Obj("MainUIEffect", ct));
            Transform enter = Obj("EnterGame", ct).transform;
            Add<Button>(Child<Image>(enter, "GameStartButton").gameObject);
            gs.start_image_array = Children<Image>(enter, "StartImage", 4);
            Add<SpriteRenderer>(Obj("MainBackground"));

            // Pad_GameStart is made first because later pads' Fill find it under the canvas;
            // Pad_Nest also finds Pad_Shop and Pad_Prewarprops, which come before it in MenuPads.
            MenuPad<Pad_GameStart>(ui, ct, true);
            MenuPad<Pad_Buy>(ui, ct, true);
            foreach (System.Type pad in MenuPads) MenuPad(ui, ct, pad);
        }

        /// <summary>The pads the main menu's canvas holds, hidden until opened.</summary>
        static readonly System.Type[] MenuPads =
        {
            typeof(Pad_ConfirmDialog), typeof(Pad_Package), typeof(Pad_VersionUpdate), typeof(Pad_Set), typeof(Pad_Shop),
            typeof(Pad_achievement), typeof(Pad_AdventrueRecorda), typeof(Pad_Prewarprops), typeof(Pad_Nest), typeof(Pad_Pet),
            typeof(Pad_RedeemCode), typeof(Pad_TakePhoto), typeof(Pad_Training), typeof(Pad_Share), typeof(Pad_AcquiredItem),
            typeof(Pad_BuySausage), typeof(Pad_Sau), typeof(Psd_gameStart),
        };

        static T MenuPad<T>(UIManager ui, Transform canvas, bool active) where T : PadBase => (T)MenuPad(ui, canvas, typeof(T), active);
        /// <summary>
        /// The object is named after the type, and sibling pads find each other by that name.
        /// </summary>
        static PadBase MenuPad(UIManager ui, Transform canvas, System.Type type, bool active = false)
        {
            GameObject go = Obj(type.Name, canvas, active);
            PadBase pad = (PadBase)go.AddComponent(type);
            // Pads.Fill calls the Fill overload for this pad's exact type through reflection.
            Pads.Fill(pad);
            ui.padList.Add(pad);
            return pad;
        }
    }
}
