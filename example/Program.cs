// The start: builds the scene and runs the game on commands read one a line from standard input,
// printing one status line after each:
//   click <Type> <Method> [arg]   what a UI button does: that method on the scene's <Type>
//   press <KeyCode>               a key pressed for one frame (Space, LeftArrow, RightArrow, B)
//   hold <KeyCode> <frames>       a key held for that many frames
//                                 (press and hold take several keys joined by +, held together,
//                                 e.g. hold RightArrow+Space 10: a running jump)
//   wait <frames>                 frames of 0.02 s
//   type <text>                   text typed into the level InputField
// Saved progress is kept in ./save, or in the folder named by the first argument.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        GameController gc = Scene.Build(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save"));
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            string[] word = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0 || word[0].StartsWith("#")) continue;
            try
            {
                Run(gc, word);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.GetBaseException().Message);
                continue;
            }
            Console.WriteLine(Status(gc));
        }
    }

    public static void Run(GameController gc, string[] word)
    {
        switch (word[0])
        {
            case "click":
                Component target = Engine.Objects.SelectMany(o => o.GetComponents<Component>()).First(c => c.GetType().Name == word[1]);
                MethodInfo method = target.GetType().GetMethods().First(m => m.Name == word[2] && m.GetParameters().Length == word.Length - 3);
                object[] arg = word.Length > 3 ? new[] { Convert.ChangeType(word[3], method.GetParameters()[0].ParameterType) } : null;
                method.Invoke(target, arg);
                Frames(1);
                break;
            case "press":
                Hold(word[1], 1);
                break;
            case "hold":
                Hold(word[1], int.Parse(word[2]));
                break;
            case "wait":
                Frames(int.Parse(word[1]));
                break;
            case "type":
                gc.LevelInput.text = word.Length > 1 ? word[1] : "";
                break;
            default:
                throw new ArgumentException("unknown command " + word[0]);
        }
    }

    public static void Hold(string keys, int frames)
    {
        KeyCode[] held = Array.ConvertAll(keys.Split('+'), key => (KeyCode)Enum.Parse(typeof(KeyCode), key));
        foreach (KeyCode key in held) Input.SetKey(key, true);
        Frames(frames);
        foreach (KeyCode key in held) Input.SetKey(key, false);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++)
        {
            Engine.Frame();
        }
    }

    public static string Status(GameController gc)
    {
        string shown = string.Join(",", Engine.Objects.Where(o => o.activeInHierarchy && (o.name.EndsWith("Page") || o.name.StartsWith("Popup") || o == gc.Pause || o == gc.GameBoard.gameObject || o == Infor.Instance.gameObject)).Select(o => o == Infor.Instance.gameObject ? o.name + " " + Infor.Instance.TxtInfor.text : o.name));
        Player hero = gc.Player;
        string status = string.Format("[{0}] map {1} | score {2} | coins {3} | lives {4} | time {5} | hero ", shown, gc.MapView.text, gc.ScoreView.text, gc.CoinView.text, gc.LiveView.text, TimeCountDown.Instance.TimeView.text);
        status += hero.gameObject.activeInHierarchy ? string.Format("{0} {1}", (Vector2)hero.transform.position, hero.IsChild ? "small" : "big") : "hidden";
        GameBoard board = gc.GameBoard;
        if (board.gameObject.activeInHierarchy)
        {
            status += string.Format(" | board {0}{1} | score {2} coins {3} lives {4} time {5} | buttons:", board.WorldView.text.Replace("\n", " "), board.Gameover.activeSelf ? " GAME OVER" : "", board.ScoreView.text, board.CoinView.text, board.LifeView.text, board.TimeView.text);
            foreach (GameObject button in new[] { board.ButtonNext, board.ButtonNewGame, board.BtnBack }.Where(b => b.activeSelf))
            {
                status += " " + button.GetComponent<Text>().text;
            }
        }
        return status;
    }
}
