using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs typed commands through the start, as a person would, and gives back what the players
/// printed.
/// </summary>
static class Play
{
    public static List<string> Run(string script, params string[] players)
    {
        List<string> lines = new List<string>();
        Start.Run(players.Length > 0 ? players : new[] { "a" }, new StringReader(script), lines.Add);
        return lines;
    }

    /// <summary>
    /// The value a "show OBJECT COMPONENT" printed for a field, the last time.
    /// </summary>
    public static string Field(this List<string> lines, string player, string field)
    {
        string prefix = player + ": " + field + " = ";
        return lines.Last(l => l.StartsWith(prefix)).Substring(prefix.Length);
    }

    /// <summary>
    /// Types the e-mail and password and presses the login button.
    /// </summary>
    public static string Login(string player, string email, string password = "x")
    {
        return string.Format("{0} type Email {1}\n{0} type Password {2}\n{0} click \"Login Button\" LoginButton\nframes 3\n", player, email, password);
    }

    /// <summary>
    /// Logs in, goes to Main and joins the lobby.
    /// </summary>
    public static string Join(string player, string email, string password = "x")
    {
        return Login(player, email, password) + string.Format("{0} click Client Be_Clinet\nframes 4\n{0} click Join JoinRoom\nframes 6\n", player);
    }

    /// <summary>
    /// Walks from the lobby's spawn point through the Exhibit door, then to booth 1's door.
    /// </summary>
    public static string ToBooth(string player)
    {
        return string.Format("{0} axis Vertical 1\nframes 65\n{0} axis Vertical 0\nframes 8\n{0} axis Vertical 1\nframes 115\n{0} axis Vertical 0\nframes 8\n", player);
    }

    /// <summary>
    /// Runs a web service call of the game to its end; the requests finish as they are sent.
    /// </summary>
    public static void Drive(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
        }
    }
}
