using System;
using System.Reflection;
using UnityEngine;
using static Start.Scenes;

namespace Start
{
    /// <summary>The prefabs the code loads from Resources, registered by path.</summary>
    public static partial class Prefabs
    {
        public static void Register()
        {
            Resources.RegisterFolder("EggMaterials", typeof(Material));
            Resources.RegisterPrefabs("RolePrefabs", Role);
            RegisterMenu();
            RegisterRun();
            RegisterShop();
            RegisterPets();
            RegisterRecords();
            RegisterCombat();
            RegisterRunEnd();
        }
        // Each area's prefabs, in that area's file.
        static partial void RegisterMenu();
        static partial void RegisterRun();
        static partial void RegisterShop();
        static partial void RegisterPets();
        static partial void RegisterRecords();
        static partial void RegisterCombat();
        static partial void RegisterRunEnd();

        // A hero model (an egg when its name says so): the trigger the run's hits go through, and its controller.
        static GameObject Role(string name)
        {
            GameObject go = Obj(name);
            go.tag = GlobalData.PlayerTagName;
            Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(1, 2, 1); });
            Add<PlayerTrigger>(go);
            if (name.Contains("egg"))
            {
                Add<MeshRenderer>(Obj("model_egg_xiaohuang", go.transform));
                Add<Animator>(go);
                Add<EggModelControler>(go);
            }
            else
            {
                Add<Animator>(go);
                Add<AnimatorController_Character>(go);
            }
            RunModel(go, name.Contains("egg"));
            return go;
        }
    }

    /// <summary>What each pad's scene object holds beyond placeholders (the arrays its code indexes): a
    /// Fill overload for the pad's type, in the file of its area.</summary>
    public static partial class Pads
    {
        public static void Fill(PadBase pad)
        {
            MethodInfo m = typeof(Pads).GetMethod("Fill", new[] { pad.GetType() });
            if (m.GetParameters()[0].ParameterType == pad.GetType()) m.Invoke(null, new object[] { pad });
        }
    }
}
