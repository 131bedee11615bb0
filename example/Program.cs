/*
 * Reads commands from standard input and uses Command to turn each one into engine input plus a
 * frame count. It then runs that many frames and prints the player, the HUD, every live zombie and
 * the bullet and grenade counts. The loop ends at end of input or once Engine.quit is set, which
 * Application.Quit does.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the scene, then runs typed commands, one a line, and prints the game's state after each.
var ui = Scene.Build();
var p = ui.PlayerCode;
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    int frames;
    try { frames = Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { frames = -1; }
    if (frames < 0)
    {
        Console.WriteLine("commands: move -1|0|1, jump, shoot, throw, aim X Y, wait S, gizmos");
        continue;
    }
    for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
    // Turns the gun's rotation back into an angle: the unit x vector rotated by 90 degrees is (0,
    // 1), and Atan2 of that prints 90.
    var gun = p.gunROT.transform.rotation * new Vector3(1, 0, 0);
    Console.WriteLine($"t {Engine.time:0.00} player {p.transform.position} hp {p.Player_Helth} bar {p.Player_HelthBar.transform.localScale.x:0.##}"
        + $" face {p.transform.localScale.x:0.#} gun {Mathf.Atan2(gun.y, gun.x) * Mathf.Rad2Deg:0} camera {p.Cameraa.position} pointer {p.pointer.transform.position}"
        + $" |{ui.WaveNamber.GetComponent<Text>().text}| youdied {ui.youdied.activeSelf}");
    foreach (var z in GameObject.FindGameObjectsWithTag("zombi").Select(o => o.GetComponent<ZombiMove>()))
        Console.WriteLine($"  zombi {z.transform.position} Helth {z.Helth:0} bar {z.Helth_Bar.transform.localScale.x:0.##} Deth {z.Deth}"
            + $" head {Engine.Live<ZombiHed>().Any(h => h.Zombi == z && h.transform.parent != null)}");
    Console.WriteLine($"  bullets {GameObject.FindGameObjectsWithTag("Bulit").Length} grenades {Engine.Live<Grinade>().Count}");
}

static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

// Sets the input for a command and tells how many frames it runs; -1 for a line it does not know.
static int Command(string[] w)
{
    switch (w.FirstOrDefault())
    {
        case "move": Input.horizontal = F(w[1]); return 1;
        case "jump": Input.keysDown.Add(KeyCode.Space); return 1;
        case "shoot": Input.buttonsDown.Add(0); return 1;
        case "throw": Input.buttonsDown.Add(1); return 1;
        case "aim": Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0); return 1;
        // At dt 0.02, wait 1 gives 50 frames and wait 0.005 rounds to 0 frames, so it only prints.
        // A negative wait gives a negative count, which shows the help.
        case "wait": return (int)MathF.Round(F(w[1]) / Engine.dt);
        case "gizmos": Engine.Send("OnDrawGizmos"); return 1;
        default: return -1;
    }
}
