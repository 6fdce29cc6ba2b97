using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch
{
    ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Explore()
    {
        using var g = new Game("first_in_game 0", "achivments_0 1", "item_2 50");
        g.Race(quiet: true, toPlay: false); o.WriteLine(g.Screen()); g.Frames(100); o.WriteLine(g.Screen());
        g.Run("touch right");
        for (int i = 0; i < 60; i++)
        {
            g.Frames(30);
            o.WriteLine($"{i} d={RoadController.distance:0} lvl={RoadController.countLevel} tun={RoadController.isInTunnel} st={GameState.state} v={CarController.carSpeed:0.0} gear={Game.Car.gearIndex} base={Game.Car.currentBaseSpeed:0.0} top={Game.Car.currentTopSpeed:0.0} ex={Game.Car.shiftUpExIndex}");
        }
    }
}
