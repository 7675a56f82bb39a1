using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Start
{
    public static class Program
    {
        /// <summary>dotnet run --project start -- [seconds] [save folder]: runs until the game quits or the time has passed.</summary>
        public static int Main(string[] args)
        {
            float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.PositiveInfinity;
            string save = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");
            using (Servers servers = Servers.Start())
            {
                Host.Setup(save);
                Host.Boot();
                // Frames of 1/30 s, kept to the clock as a player's device would.
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                for (int frame = 1; !Engine.QuitRequested && frame / 30f <= seconds; frame++)
                {
                    Engine.Tick(1f / 30);
                    int wait = (int)(frame * 1000 / 30 - clock.ElapsedMilliseconds);
                    if (wait > 0) System.Threading.Thread.Sleep(wait);
                }
                Console.WriteLine("[start] stopped at " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s of game time, scene " +
                    UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + (Engine.QuitRequested ? " (the game quit)" : ""));
            }
            return 0;
        }
    }
}
