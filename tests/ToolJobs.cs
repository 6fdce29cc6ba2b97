/*
 * Checks the store's turning car show and drag, the road scroll and fire flip effects, the crash
 * particle scale, the debug toggles, the atlas and measure tools, and the digit textures. The
 * checks count time in frames at 30 a second, so 30 frames are one second of turning or scrolling.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The car show, effects, debug toggles, editor tools and number textures.</summary>
public class ToolJobs
{
    const string Played = "first_in_game 0";

    /// <summary>
    /// Angle turned since from, wrapped into -180 to 180: from 350 to 10 gives -340, which becomes
    /// 20.
    /// </summary>
    static float Turned(Transform t, float from) { float d = (t.localEulerAngles.y - from) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

    [Fact]
    public void CarShowTurnsAndFollowsADrag()
    {
        using var g = new Game(Played);
        g.Run("click btStore");
        Transform table = Game.Find("turntable").transform, car = Game.Store.CarParent;
        GestureRecognition gest = car.GetComponent<GestureRecognition>();
        float t0 = table.localEulerAngles.y, c0 = car.localEulerAngles.y;
        g.Frames(30);
        // In one second the turntable turns 50 and the car 100.
        Assert.Equal(50f, Turned(table, t0), 0.01f);
        Assert.Equal(100f, Turned(car, c0), 0.01f);
        c0 = car.localEulerAngles.y;
        g.Run("mouse down 600 300", "mouse move 630 300");
        Assert.True(gest.isMove);
        // The move frame reports the 30 pixel drag.
        Assert.Equal(new Vector2(30, 0), gest.deltaMove);
        g.Run("mouse up");
        Assert.False(gest.isMove);
        // The drag turned the car back by its 30 pixels, less the auto turn (100 a second) of the
        // press frame and of the move frame, which the turn reads a frame late.
        Assert.Equal(-30f + 2 * 100f / 30, Turned(car, c0), 0.01f);
        c0 = car.localEulerAngles.y;
        g.Frames(30);
        // After the drag the car keeps turning 100 a second, now in the drag's direction.
        Assert.Equal(-100f, Turned(car, c0), 0.01f);
        g.Run("mouse down 100 100", "mouse up");
        // A press and release with no move counts as a hit at the press point.
        Assert.True(gest.isHit);
        Assert.Equal(new Vector2(100, 100), gest.hitPos);
    }

    [Fact]
    public void EffectsScrollFlipAndScale()
    {
        using var g = new Game(Played);
        Material road = Game.Ctrl.roadCtrl.roadObjects[0].GetComponent<Road>().roadParts[0].transform.FindChild("surface").GetComponent<Renderer>().material;
        float y0 = road.mainTextureOffset.y;
        g.Frames(30);
        float y1 = y0 + 0.5f;
        // The road scrolls 0.5 a second, and the offset wraps back into 0 to 1.
        Assert.Equal(y1 > 1 ? y1 - 1 : y1, road.mainTextureOffset.y, 0.001f);

        g.Race();
        // Click_ai turns off the traffic cars, and Hide plus the throttle keep the protect fire
        // showing.
        g.Run("click Click_ai", "click btHide", "touch right");
        CarFire fire = Game.Car.protect.GetComponent<CarFire>();
        g.Frames(2);
        int changes = 0, index = fire.textureIndex;
        for (int i = 0; i < 12; i++)
        {
            g.Frames(1);
            if (fire.textureIndex != index) changes++;
            index = fire.textureIndex;
        }
        // Four changes in 12 frames: the fire texture changes once every three frames.
        Assert.Equal(4, changes);
        Assert.Same(fire.textures[index], fire.GetComponent<Renderer>().material.mainTexture);

        // A barrier hit leaves the crash particle, scaled by ScaleParticles.
        BarrierItem barrier = null;
        Assert.True(g.Until(() => (barrier = UnityEngine.Object.FindObjectOfType<BarrierItem>()) != null, 300));
        g.SteerTo(barrier.transform.position.x);
        Assert.True(g.Until(() => GameState.state == GameState.State.Crash, 120));
        // The hit barrier is deactivated.
        Assert.False(barrier.gameObject.activeSelf);
        g.Frames(1);
        ScaleParticles particle = UnityEngine.Object.FindObjectOfType<ScaleParticles>();
        ParticleSystem[] systems = particle.GetComponentsInChildren<ParticleSystem>();
        // The two particle systems come out with start sizes √3 and 2√3.
        Assert.Equal((float)Math.Sqrt(3), systems[0].startSize, 0.001f);
        Assert.Equal(2 * (float)Math.Sqrt(3), systems[1].startSize, 0.001f);
    }

    [Fact]
    public void DebugTogglesSwitchSceneParts()
    {
        using var g = new Game(Played);
        g.Run("click Click_camera");
        Assert.Null(Game.Find("Main Camera"));
        g.Run("click Click_camera");
        Assert.NotNull(Game.Find("Main Camera"));
        g.Race();
        AiController ai = Game.Ctrl.aiCtrl;
        Assert.True(g.Until(() => ai.createdAis.Count > 0, 10));
        g.Run("click Click_ai");
        // Hidden traffic stays hidden, and no new cars appear in the next three seconds.
        Assert.False(ai.createdAis[0].gameObject.activeInHierarchy);
        int cars = ai.createdAis.Count;
        g.Seconds(3);
        Assert.Equal(cars, ai.createdAis.Count);
        g.Run("click Click_road");
        float d = RoadController.distance;
        g.Frames(10);
        // With the road toggled off the distance stops.
        Assert.Equal(d, RoadController.distance);
        g.Run("click Click_road", "click Click_car");
        Assert.True(RoadController.distance > d);
        Assert.False(Game.Car.gameObject.activeInHierarchy);
        g.Run("click Click_car");
        Assert.True(Game.Car.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AtlasToolWritesAPngAndMeasureToolRuns()
    {
        using var g = new Game(Played);
        g.Run("click btAtlasTool", "click btMeasureTool");
        Tool_PackAtlaTextures tool = Game.Find("Tool_PackAtlaTextures(Clone)").GetComponent<Tool_PackAtlaTextures>();
        Texture2D atlas = tool.textureAtla;
        Assert.Same(atlas, tool.GetComponent<GUITexture>().texture);
        // Four rects, 32, 48, 64 and 80 pixels wide and all 32 high.
        Assert.Equal(4, tool.UVRects.Length);
        for (int i = 0; i < 4; i++)
        {
            Rect r = tool.UVRects[i];
            Assert.Equal(32 + 16 * i, r.width * atlas.width, 0.01f);
            Assert.Equal(32, r.height * atlas.height, 0.01f);
            // GetPixels is row by row from the bottom, so the pixel at a rect's corner sits at y ×
            // width + x.
            Assert.Equal(tool.textures[i].GetPixels()[0], atlas.GetPixels()[(int)Math.Round(r.y * atlas.height) * atlas.width + (int)Math.Round(r.x * atlas.width)]);
        }
        byte[] png = File.ReadAllBytes(Path.Combine(g.Dir, "Data", "SavedScreen.png"));
        // The first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        // In a PNG the image width is a big-endian value at bytes 16 to 19; these are its low two
        // bytes.
        Assert.Equal(atlas.width, (png[18] << 8) | png[19]);
        Assert.NotNull(Game.Find("Tool_MeasureModelSizeMeasure(Clone)"));
    }

    [Fact]
    public void NumbersBecomeTextures()
    {
        using var g = new Game(Played);
        // Thirteen textures: digits 0 to 9, then 10 for the comma and 12 for the plus sign.
        Texture[] digits = Enumerable.Range(0, 13).Select(i => (Texture)new Texture2D(8, 8)).ToArray();
        GameObject parent = new GameObject("score");
        UIUtil.numConvertToTextureShow(parent, 1234567, digits, new Rect(10, 20, 16, 24), 2, new Vector2(1.5f, 1.5f), true, UIUtil.NumberAlignment.Right, 5);
        // 1234567 is written as 1,234,567, so there are nine children.
        Assert.Equal("num1 num, num2 num3 num4 num, num5 num6 num7", string.Join(" ", Enumerable.Range(0, 9).Select(i => parent.transform.GetChild(i).name)));
        GUITexture first = parent.transform.GetChild(0).GetComponent<GUITexture>(), comma = parent.transform.GetChild(1).GetComponent<GUITexture>(), last = parent.transform.GetChild(8).GetComponent<GUITexture>();
        Assert.Same(digits[1], first.texture);
        Assert.Same(digits[10], comma.texture);
        // The rect is scaled by 1.5 to 24 by 36 at y 30. Right-aligned, the last child sits at 10
        // × 1.5 = 15, and each child steps 24 + 2 × 1.5 = 27 to the left, so the first is at 15 -
        // 8 × 27 = -201.
        Assert.Equal(new[] { -201f, 30, 24, 36 }, new[] { first.pixelInset.x, first.pixelInset.y, first.pixelInset.width, first.pixelInset.height });
        Assert.Equal(15f, last.pixelInset.x);
        // The last argument, 5, sets each child's z.
        Assert.Equal(new Vector3(0, 0, 5), last.transform.localPosition);
        GameObject plus = new GameObject("bonus");
        UIUtil.numConvertToTextureShow(plus, "+1000", digits, new Rect(0, 0, 10, 10), 0, new Vector2(1, 1), true, UIUtil.NumberAlignment.Middle, 0);
        // "+1000" becomes "+1,000", six children.
        Assert.Equal(6, plus.transform.childCount);
        Assert.Same(digits[12], plus.transform.GetChild(0).GetComponent<GUITexture>().texture);
        // Six children 10 wide with no gap span 60; centred, the first starts at -30.
        Assert.Equal(-30f, plus.transform.GetChild(0).GetComponent<GUITexture>().pixelInset.x);
    }
}
