using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Stands in for the engine's scene and the player: plays the scene in simulated time, prints the
// screen when it changes, at most once a second, and reads which dialog to click.
var scene = GameScene.Load();
var asked = new HashSet<sDialog>();
string shown = null;
bool endOfInput = false;
float next = 0;
while (!scene.end.activeSelf)
{
    Engine.Frame();
    if (Time.time < next - 0.001f)
        continue;
    next += 1;

    var dialogs = scene.OpenDialogs();
    var screen = string.Format("标题: {0}\n{1}\n食物 {2}  能源 {3}  {4}\n公告: {5}\n",
        scene.mainWin.txtTitle.text, scene.mainWin.txtMain.text, GameScene.IconText(scene.iconFood),
        GameScene.IconText(scene.iconEnergy), scene.txtTech.text, scene.txtNotice.text);
    for (int i = 0; i < dialogs.Count; i++)
        screen += string.Format("[{0}] {1}\n", i + 1, GameScene.Show(dialogs[i]));
    if (screen == shown)
        continue;
    shown = screen;
    Console.WriteLine("---- {0:0}s ----\n{1}", Time.time, screen);

    if (endOfInput || dialogs.All(asked.Contains))
        continue;
    asked.UnionWith(dialogs);
    Console.Write("点击对话框编号,回车继续: ");
    var line = Console.ReadLine();
    if (line == null)
    {
        endOfInput = true;
        Console.WriteLine();
        continue;
    }
    int n;
    if (int.TryParse(line, out n) && n >= 1 && n <= dialogs.Count)
        dialogs[n - 1].OnClick();
}
Console.WriteLine(scene.txtEnd.text);
