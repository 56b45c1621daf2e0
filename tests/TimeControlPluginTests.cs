/*
 * Drives a TimeControlPlugin through simulated frames and reads back Time.timeScale after each
 * group of frames. Each frame sets the stub wheel delta, then calls Update and OnGUI by name. Each
 * test starts with a live GameStateManager in battle state. Dispose destroys that manager, so the
 * manager a later test creates is the only live one.
 */
using System;
using System.IO;
using TabsTimeControl;
using UnityEngine;
using Xunit;

public class TimeControlPluginTests : IDisposable
{
    private GameStateManager manager = new GameStateManager { GameState = GameState.BattleState };
    private TimeControlPlugin plugin = new TimeControlPlugin();

    public TimeControlPluginTests() => plugin.SendMessage("Awake");

    public void Dispose() => UnityEngine.Object.Destroy(manager);

    private float Frames(params float[] wheels)
    {
        foreach (float wheel in wheels)
        {
            Input.mouseScrollDelta.y = wheel;
            plugin.SendMessage("Update");
            plugin.SendMessage("OnGUI");
            // Clearing the flag after every frame makes a middle-button press last exactly one
            // frame.
            Input.middleButtonDown = false;
        }
        return Time.timeScale;
    }

    [Fact]
    public void SavedSettingsChangeStepAndUpperLimit()
    {
        Directory.CreateDirectory("BepInEx/config");
        // The file has to exist before the plugin is built, because the stub base constructor
        // opens the config path made from the plugin's GUID.
        File.WriteAllText("BepInEx/config/com.yourname.tabs.timecontrol.cfg", "[Time]\nScrollStep = 0.25\nMaxSpeed = 1.5");
        plugin = new TimeControlPlugin();
        plugin.SendMessage("Awake");
        Directory.Delete("BepInEx", true);
        // From 1, three 0.25 steps would reach 1.75, but the saved MaxSpeed caps the speed at 1.5.
        Assert.Equal(1.5f, Frames(1f, 1f, 1f));
        // Six 0.25 steps down from 1.5 would reach 0, so 0.05 is expected as the lower limit.
        Assert.Equal(0.05f, Frames(-1f, -1f, -1f, -1f, -1f, -1f));
    }

    [Fact]
    public void WheelMovesOneRoundedStepAFrameWithinLimitsInBattleOnly()
    {
        // From 1, a delta of 0.005 is expected to move nothing and 3 only one 0.1 step, so 1.1,
        // 1.2, 1.3.
        Assert.Equal(1.3f, Frames(0.005f, 3f, 1f, 1f));
        manager.GameState = GameState.MenuState;
        Assert.Equal(1f, Frames(1f));
    }

    [Fact]
    public void MiddleButtonSetsSpeedBackToOne()
    {
        Frames(1f);
        Input.middleButtonDown = true;
        Assert.Equal(1f, Frames(0f));
    }

    [Fact]
    public void LabelShowsInBattleWhileSpeedIsNotOne()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Frames(0f, 1f);
        manager.GameState = GameState.MenuState;
        Frames(0f);
        // Only the battle frame at 1.1 is expected to print; the frames at speed 1 and in the menu
        // print nothing.
        Assert.Equal("Speed: 1.10x\n", output.ToString());
    }

    [Fact]
    public void DestroyedManagerEndsBattleAndNewOneIsFound()
    {
        Frames(1f);
        UnityEngine.Object.Destroy(manager);
        // The destroyed manager now equals null, so the battle is expected to end and the speed to
        // return to 1.
        Assert.Equal(1f, Frames(0f));
        manager = new GameStateManager { GameState = GameState.BattleState };
        // The new manager is expected to be found, so one step up gives 1.1.
        Assert.Equal(1.1f, Frames(1f));
    }
}
