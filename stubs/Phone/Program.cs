// The Phone's console: starts the app (or one activity by class name, with Intent extras), then
// reads one command a line and prints what happened and the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Views;

namespace Phone
{
    static class Program
    {
        const string Help = @"commands (a view is named by its path on the screen; x y are local to it, default its centre):
  screen                      print the screen
  tap PATH [X Y]              tap
  hold PATH [X Y]             long press
  drag PATH X1 Y1 X2 Y2       drag a finger from one point to another
  swipe PATH left|right|up|down
  pinch PATH SCALE            two fingers apart (SCALE > 1) or together (< 1)
  back                        the back key
  press TEXT                  press the button TEXT of the dialog shown
  wait MILLIS                 let the clock run
  start ACTIVITY [KEY=VALUE ...]
  help, quit";

        static int Main(string[] args)
        {
            var list = args.ToList();
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RenteTo.Phone");
            int at = list.IndexOf("--data");
            if (at >= 0 && at + 1 < list.Count)
            {
                data = list[at + 1];
                list.RemoveRange(at, 2);
            }
            var device = new Device(data);
            Console.WriteLine("data folder: " + device.DataDir);
            int shown = 0;
            void Run(Action action)
            {
                try
                {
                    action();
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException)
                {
                    Console.WriteLine("error: " + e.Message);
                }
                foreach (var line in device.Log.Skip(shown))
                    Console.WriteLine(line);
                shown = device.Log.Count;
                Console.Write(device.Screen());
            }
            Run(() => device.Start(list.FirstOrDefault(), Extras(list.Skip(1))));
            string command;
            while (device.Top != null && (command = Console.ReadLine()) != null)
            {
                var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                if (words[0] == "help")
                {
                    Console.WriteLine(Help);
                    continue;
                }
                Run(() => Execute(device, words));
            }
            return 0;
        }

        static Dictionary<string, object> Extras(IEnumerable<string> words) =>
            words.Select(w => w.Split('=', 2)).ToDictionary(
                kv => kv[0],
                kv => kv.Length < 2 ? "" : int.TryParse(kv[1], out var i) ? i : (object)kv[1]);

        static float N(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        static void Execute(Device device, string[] w)
        {
            View View() => device.Find(w.Length > 1 ? w[1] : throw new ArgumentException("Name the view by its path"));
            float? At(int i) => w.Length > i ? N(w[i]) : null;
            switch (w[0])
            {
                case "screen": break;
                case "tap": device.Tap(View(), At(2), At(3)); break;
                case "hold": device.Hold(View(), At(2), At(3)); break;
                case "drag":
                    if (w.Length < 6)
                        throw new ArgumentException("drag PATH X1 Y1 X2 Y2");
                    device.Drag(View(), N(w[2]), N(w[3]), N(w[4]), N(w[5]));
                    break;
                case "swipe": device.Swipe(View(), w.Length > 2 ? w[2] : ""); break;
                case "pinch": device.Pinch(View(), w.Length > 2 ? N(w[2]) : 2f); break;
                case "back": device.Back(); break;
                case "press": device.Press(string.Join(" ", w.Skip(1))); break;
                case "wait": device.Wait((long)N(w[1])); break;
                case "start": device.Start(w.Length > 1 ? w[1] : null, Extras(w.Skip(2))); break;
                default: throw new ArgumentException("Unknown command " + w[0] + "; try help");
            }
        }
    }
}
