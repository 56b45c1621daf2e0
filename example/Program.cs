// Example host standing in for the mod loader, engine and game: a frame per input line.
using System;
using TabsTimeControl;
using UnityEngine;

var manager = new GameStateManager();
var plugin = new TimeControlPlugin();
plugin.SendMessage("Awake");
for (string line; (line = Console.ReadLine()) != null; Console.WriteLine(Time.timeScale))
{
    if (line == "scene")
    {
        UnityEngine.Object.Destroy(manager);
        manager = new GameStateManager();
    }
    if (line == "battle") manager.GameState = GameState.BattleState;
    if (line == "menu") manager.GameState = GameState.MenuState;
    Input.mouseScrollDelta.y = line == "up" ? 1f : line == "down" ? -1f : 0f;
    Input.middleButtonDown = line == "middle";
    plugin.SendMessage("Update");
    plugin.SendMessage("OnGUI");
}
