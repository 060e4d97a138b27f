using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WMAIO.Graphic;
using WMAIO.Graphic.Drivers;
using WMAIO.Graphic.Objects;
using WMAIO.WSystem;
using WMAIOGraphicsDriverTest;
using Xunit;

// GL contexts are per thread, and the program keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DriverTests: IDisposable {
    [DllImport("libGL.so.1")] static extern void glGetIntegerv(int name, int[] values);
    [DllImport("libGL.so.1")] static extern void glReadBuffer(int mode);
    [DllImport("libGL.so.1")] static extern void glPixelStorei(int name, int value);
    [DllImport("libGL.so.1")] static extern void glReadPixels(int x, int y, int width, int height, int format, int type, byte[] pixels);

    Form _form = new Form { ClientSize = new Size(120, 120) };
    WMAIOGraphicCore _core;

    public DriverTests() {
        _form.Show();
        _core = new WMAIOGraphicCore(new WMAIODriverOpenGL(_form, WMAIOScreenSetting.BPP32));
    }

    public void Dispose() {
        _form.Dispose();
    }

    // RGB of the last frame drawn, rows from the top.
    static byte[] Read(int x, int y, int width, int height) {
        int[] viewport = new int[4];
        glGetIntegerv(0x0BA2, viewport);
        byte[] pixels = new byte[width * height * 3];
        glReadBuffer(0x0405);
        // Rows packed without padding, to fit the array.
        glPixelStorei(0x0D05, 1);
        glReadPixels(x, viewport[3] - y - height, width, height, 0x1907, 0x1401, pixels);
        return pixels;
    }

    // Answers each report box from a timer, which ticks inside the box's own loop too.
    static Timer AnswerReports(Action answered) {
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) => {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) {
                box.Close();
                answered();
            }
        };
        timer.Start();
        return timer;
    }

    class Probe: WMAIOdummyObj {
        public int Moves, Draws;
        public Action OnMove = () => { };
        public Action OnDraw = () => { };
        public override void move() { Moves++; OnMove(); }
        public override void draw() { Draws++; OnDraw(); }
    }

    class ProbeTest: aTest {
        public int Moves, Resets;
        public override void doDraw() { }
        public override void move() { Moves++; }
        public override void resetTest() { Resets++; }
    }

    [Fact]
    public void Form1DrawsTheSceneReportsAndExits() {
        Form1 form = new Form1();
        int boxes = 0, frames = 0, ticks = 0;
        long countAtFirstFrame = -1, countAtLastFrame = -1;
        byte[] fps = null, labels = null;
        WMAIOBridge.core.addObject(new Probe { OnMove = () => {
            if (++frames == 1)
                countAtFirstFrame = FRAMES.framesCount;
            if (frames == 300) {
                countAtLastFrame = FRAMES.framesCount;
                form.BeginInvoke((Action)(() => {
                    fps = Read(2, 2, 50, 12);
                    labels = Read(10, 216, 80, 28);
                    form.Menu.MenuItems[0].PerformClick();
                }));
            }
        } });
        // Closes the form after about 10 s in case no frames come.
        using (Timer timer = AnswerReports(() => boxes++)) {
            timer.Tick += (s, e) => { if (++ticks == 100) form.Close(); };
            Application.Run(form);
        }
        Assert.Equal(new long[] { 1, 0, 299 }, new long[] { boxes, countAtFirstFrame, countAtLastFrame });
        Assert.Contains((byte)255, fps);
        Assert.Contains((byte)255, labels);
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void DrawFrameMovesEveryObjectDrawsTheVisibleOnesAndSkipsReentry() {
        Probe shown = new Probe { Visible = true }, hidden = new Probe();
        shown.OnMove = () => { if (shown.Moves == 1) _core.DrawFrame(); };
        _core.addObject(shown);
        _core.addObject(hidden);
        _core.DrawFrame();
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { shown.Moves, shown.Draws, hidden.Moves, hidden.Draws });
    }

    [Fact]
    public void DrawTextAndTheFpsDisplayPutWhitePixelsWhereAsked() {
        _core.FpsDisplay = true;
        _core.addObject(new Probe { Visible = true, OnDraw = () => _core.Driver.DrawText("fps", "Object count 5", 10, 60) });
        _core.DrawFrame();
        Assert.Contains((byte)255, Read(2, 2, 40, 12));
        Assert.Contains((byte)255, Read(10, 60, 60, 12));
        Assert.DoesNotContain((byte)255, Read(0, 20, 120, 36));
    }

    [Fact]
    public void DrawSpriteBlendsTheTextureTurnedAboutItsCentreWithItsAlphaAndTint() {
        _core.Driver.loadTexture("t", WMAIOSystem.ApplicationDir + @"\pngtest16rgba.png", 32, 32);
        Probe sprite = new Probe { X = 20, Y = 20, Width = 40, Height = 40, Rotation = 45, Scale = 1, Alpha = 0.5f, Visible = true };
        Probe hidden = new Probe { X = 70, Y = 70, Width = 40, Height = 40, Scale = 1, Alpha = 1 };
        _core.addObject(new Probe { Visible = true, OnDraw = () => _core.Driver.DrawSprite("t", new[] { sprite, hidden }, Color.Red) });
        _core.DrawFrame();
        Assert.InRange(Read(40, 40, 1, 1)[0], 120, 136);
        Assert.Equal(new byte[] { 0, 0 }, Read(40, 40, 1, 1).Skip(1));
        Assert.InRange(Read(40, 15, 1, 1)[0], 120, 136);
        Assert.Equal(new byte[3], Read(22, 22, 1, 1));
        Assert.Equal(new byte[3], Read(90, 90, 1, 1));
    }

    [Fact]
    public void LoadTextureOfAMissingFileThrows() {
        Assert.Throws<FileNotFoundException>(() => _core.Driver.loadTexture("t", WMAIOSystem.ApplicationDir + @"\missing.png", 32, 32));
    }

    [Fact]
    public void TheLimiterHoldsTheFrameRate() {
        Stopwatch clock = Stopwatch.StartNew();
        for (int i = 0; i <= 10; i++)
            _core.DrawFrame();
        Assert.True(clock.ElapsedMilliseconds >= 10 * 1000 / WMAIOGraphicCore.FpsLimit);
    }

    [Fact]
    public void TestRunnerReportsAndZeroesTheCountOnItsFirstMoveOnly() {
        testRunner runner = new testRunner();
        ProbeTest test = new ProbeTest();
        runner.addTest(test);
        int boxes = 0;
        using (AnswerReports(() => boxes++)) {
            FRAMES.framesCount = 7;
            runner.move();
            Assert.Equal(new long[] { 0, 1, 1 }, new long[] { FRAMES.framesCount, test.Resets, test.Moves });
            FRAMES.framesCount = 7;
            runner.move();
            Assert.Equal(new long[] { 7, 1, 2 }, new long[] { FRAMES.framesCount, test.Resets, test.Moves });
        }
        Assert.True(boxes > 0);
    }

    [Fact]
    public void SpriteRespawnsOnceItFallsPastTheBottom() {
        sprite s = new sprite();
        s.reset();
        s.Y = 0;
        s.move();
        Assert.InRange(s.Y, 4, 7);
        s.Y = WMAIOBridge.Screen.height + 1000;
        s.move();
        Assert.InRange(s.Y, -20, WMAIOBridge.Screen.width);
    }
}
