using System;
using UnityEngine;

namespace Solleren.Host
{
    /// <summary>
    /// The start: boots the game, then reads the player's input from standard input, one line each
    /// (tap | wait N | click TEXT | type TEXT | drag DX DY | Controller.Method [argument]); after each line it prints
    /// the game's log and the texts on screen. End of input ends the program.
    /// A page open in the web view sends its message to the game with `page MESSAGE` (e.g. `page back`).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var host = new GameHost();
            host.Boot();
            Console.WriteLine(host.Report());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(host.Execute(line));
            }
            // The player quits: Unity writes the preferences then.
            UnityEngine.PlayerPrefs.Save();
            return 0;
        }
    }
}
