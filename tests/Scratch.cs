using System;
using System.Linq;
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
        g.Race(quiet: true);
        g.Run("touch right");
        for (int i = 0; i < 40; i++)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            g.Frames(30);
            var act = EngineHost.ActiveObjects();
            var golds = UnityEngine.Object.FindObjectsOfType<Gold>();
            o.WriteLine($"{i} ms={sw.ElapsedMilliseconds} d={RoadController.distance:0} st={GameState.state} coins={UIPlaying.countCoins} active={act.Count} golds={golds.Length} gc={Game.Ctrl.roadCtrl.goldCreater.transform.childCount} z=" + string.Join(",", golds.Take(12).Select(x => x.transform.position.z.ToString("0"))));
        }
    }
}
