// The start: runs the stand-in's frames in real time, feeds it the arrow keys and draws each frame as
// text, a character a cell.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

// Register must come first: LoadScene only records the name, and the next Engine.Frame looks it up
// in Engine.scenes.
Scenes.Register();
SceneManager.LoadScene("Level", LoadSceneMode.Single);
Stopwatch clock = Stopwatch.StartNew();
while (true)
{
    // A key counts as held only in the frame in which the console reported it, so a steady hold
    // relies on the terminal's key repeat.
    Input.held.Clear();
    bool enter = false;
    while (Console.KeyAvailable)
    {
        ConsoleKey key = Console.ReadKey(true).Key;
        // Only console keys whose names match a KeyCode member, the four arrows, parse; other keys
        // are dropped.
        if (Enum.TryParse(key.ToString(), out KeyCode code))
        {
            Input.held.Add(code);
        }
        enter |= key == ConsoleKey.Enter;
    }
    Engine.Frame((float)clock.Elapsed.TotalSeconds);
    clock.Restart();

    // Only the GameOver scene holds a MenuSystem, so finding one tells the loop which screen is
    // up.
    MenuSystem menu = Engine.objects.Select(o => o.GetComponent<MenuSystem>()).FirstOrDefault(m => m != null);
    if (menu != null && enter)
    {
        // Enter is the game-over screen's Play again button.
        menu.PlayAgain();
    }
    string text = menu != null ? "Game over. Press Enter to play again.\n" : Draw();
    // The escapes move the cursor home, clear each line's leftover text and clear below, so each
    // frame overwrites the last.
    Console.Write("\x1b[H" + text.Replace("\n", "\x1b[K\n") + "\x1b[J");
    Thread.Sleep(15);
}

static string Draw()
{
    Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
    foreach (GameObject obj in Engine.objects)
    {
        Collider2D box = obj.GetComponent<Collider2D>();
        if (box == null)
        {
            continue;
        }
        Vector3 centre = obj.transform.position;
        // A box fills each whole cell inside it: the head at 0 with width 0.9 spans ceil(-0.45) =
        // 0 to 0.45, one cell.
        for (int x = (int)Math.Ceiling(centre.x - box.size.x / 2); x <= centre.x + box.size.x / 2; x++)
        {
            for (int y = (int)Math.Ceiling(centre.y - box.size.y / 2); y <= centre.y + box.size.y / 2; y++)
            {
                cells[(x, y)] = obj.name.StartsWith("Border") ? '#' : obj.name.StartsWith("Head") ? '@'
                    : obj.name.StartsWith("FoodTile") ? '*' : obj.name.StartsWith("PowerFoodTile") ? '$' : 'o';
            }
        }
    }
    StringBuilder screen = new StringBuilder();
    // Rows run from y 19 down so that up prints on top; 71 columns by 39 rows reach the border
    // cells.
    for (int y = 19; y >= -19; y--)
    {
        for (int x = -35; x <= 35; x++)
        {
            screen.Append(cells.GetValueOrDefault((x, y), ' '));
        }
        screen.Append('\n');
    }
    return screen.Append("Arrow keys steer; @ head, o tail, * food, $ power food. Ctrl+C quits.\n").ToString();
}
