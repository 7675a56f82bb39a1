using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>The stand-in servers the game talks to, on this machine.</summary>
    public sealed class Servers : IDisposable
    {
        public const string Host = "127.0.0.1";
        public readonly GameServer Game = new GameServer(6071);
        public readonly IpLocationServer Location = new IpLocationServer(6072);
        public readonly FaceDetectServer Face = new FaceDetectServer(6073);
        public string LocationUrl => "http://" + Host + ":" + Location.Port + "/location/ip?ak=YOUR_BAIDU_AK&coor=bd09ll";
        public string FaceUrl => "http://" + Host + ":" + Face.Port + "/facepp/v3/detect";
        public static Servers Current { get; private set; }

        public Servers()
        {
            // The server's package index for each province code; any other province gets the client's default.
            Game.PackageIndexByDivcode["11"] = 0;
            Game.PackageIndexByDivcode["31"] = 1;
            Game.PackageIndexByDivcode["44"] = 2;
        }

        public static Servers Start() => Current = new Servers();
        public void Dispose() { Game.Dispose(); Location.Dispose(); Face.Dispose(); if (Current == this) Current = null; }
    }

    /// <summary>What the Unity player would do before the first scene: settings, scenes, prefabs.</summary>
    public static class Host
    {
        public const string FirstScene = "Boot";

        /// <summary>The repository's Resources folder, found above the program.</summary>
        public static string ResourcesPath
        {
            get
            {
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return Path.Combine(d.FullName, "Resources");
                return "Resources";
            }
        }

        /// <summary>A fresh process: the engine's world and the game's static state reset, saves read from the folder.</summary>
        public static void Setup(string saveFolder)
        {
            Engine.Reset();
            ResetGameStatics();
            Application.persistentDataPath = saveFolder;
            Application.version = "1.0";
            Resources.RootPath = ResourcesPath;
            if (Servers.Current != null) HttpTools.detectUrl = Servers.Current.FaceUrl;
            Scenes.Register();
            Prefabs.Register();
        }

        public static void Boot() => SceneManager.LoadScene(FirstScene);

        /// <summary>Quits and starts again on the same saves, as a player restarting the app.</summary>
        public static void Restart()
        {
            Application.Quit();
            Setup(Application.persistentDataPath);
            Boot();
        }

        // A new process starts with the game's static fields at their initial values: they are read once,
        // before any game code runs, and put back (collections as fresh copies) at each setup.
        static Dictionary<FieldInfo, object> s_initial;
        static void ResetGameStatics()
        {
            if (s_initial == null)
            {
                s_initial = new Dictionary<FieldInfo, object>();
                foreach (Type t in typeof(GameManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
                {
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) s_initial[f] = Copy(f.GetValue(null));
                }
                return;
            }
            foreach (var pair in s_initial) pair.Key.SetValue(null, Copy(pair.Value));
        }
        static object Copy(object v) =>
            v is Array a ? a.Clone() : v is ICollection && v.GetType().IsGenericType ? Activator.CreateInstance(v.GetType(), v) : v;
    }
}
