using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene on the stand-in engine: input set, frames run, the scripts' state read.
public class GameTests
{
    readonly UI ui = Scene.Build();
    PlayerMove player => ui.PlayerCode;

    static void Run(float seconds)
    {
        for (int i = 0; i < MathF.Round(seconds / Engine.dt); i++) Engine.Frame();
    }

    [Fact]
    public void PlayerRunsAtSpeedAndLandsAfterAJump()
    {
        Input.horizontal = 1;
        Run(1);
        Assert.InRange(player.transform.position.x, player.Speed * 0.9f, player.Speed * 1.1f);
        Input.horizontal = 0;
        Input.keysDown.Add(KeyCode.Space);
        Run(0.2f);
        Assert.True(player.transform.position.y > 1.5f);
        Run(2);
        Assert.Equal(1, player.transform.position.y, 0.01f);
    }
}
