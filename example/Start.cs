using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// The start: runs each player named on the command line in its own context, all in step, and
/// reads commands from standard input. "frames N" runs N frames for every player; "NAME COMMAND"
/// gives one player a command (with one player the name may be left out).
/// </summary>
public static class Start
{
    #region Start

    static int Main(string[] args)
    {
        Run(args.Length > 0 ? args : new[] { "a" }, Console.In, Console.WriteLine);
        return 0;
    }

    /// <summary>
    /// Starts the players, then carries out the commands read until the end of the input or
    /// "quit".
    /// </summary>
    public static void Run(string[] names, TextReader input, Action<string> output)
    {
        PhotonServer.Relay.Reset();
        Dictionary<string, Action<string>> players = names.ToDictionary(n => n, n => Load(n, output));
        string line;
        while ((line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "" || words[0].StartsWith("#"))
            {
                continue;
            }
            if (words[0] == "frames")
            {
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    foreach (Action<string> player in players.Values)
                    {
                        player("frame");
                    }
                }
            }
            else if (players.ContainsKey(words[0]) && words.Length > 1)
            {
                players[words[0]](words[1]);
            }
            else if (players.Count == 1)
            {
                players.Values.First()(line.Trim());
            }
            else
            {
                output("which player? " + line);
            }
        }
    }

    /// <summary>
    /// Loads the engine, the game and this host again in a context of the player's own, so that
    /// each player has its own statics; the Photon relay is shared from the default context.
    /// </summary>
    static Action<string> Load(string name, Action<string> output)
    {
        AssemblyLoadContext context = new PlayerContext(name);
        Assembly host = context.LoadFromAssemblyName(new AssemblyName("Example"));
        return (Action<string>)host.GetType("Player").GetMethod("Start").Invoke(null, new object[] { name, output });
    }

    class PlayerContext : AssemblyLoadContext
    {
        static readonly string[] own = { "Example", "UnityEngine", "Assembly-CSharp", "Assembly-CSharp-firstpass" };

        public PlayerContext(string name) : base(name) { }

        protected override Assembly Load(AssemblyName assemblyName)
        {
            return own.Contains(assemblyName.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, assemblyName.Name + ".dll")) : null;
        }
    }

    #endregion
}
