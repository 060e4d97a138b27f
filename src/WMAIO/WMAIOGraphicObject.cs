using System;

namespace WMAIO.Graphic {
    /// <summary>
    /// Something the core moves and draws each frame; X, Y is its top-left corner in pixels, y
    /// counting down.
    /// </summary>
    public abstract class WMAIOGraphicObject: IDisposable {
        public bool Visible { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Rotation { get; set; }
        public float Alpha { get; set; }
        public float Scale { get; set; }

        public abstract void draw();
        public abstract void move();
        public abstract void moveDrag();
        public abstract bool makeSelected(int x, int y);
        public abstract void Dispose();
    }

    public enum WMAIOScreenSetting {
        BPP32
    }

    public struct WMAIOScreenSize {
        public int width;
        public int height;
    }

    /// <summary>
    /// Links the program's objects to the running core and the size of the screen it draws on.
    /// </summary>
    public static class WMAIOBridge {
        public static WMAIOGraphicCore core;
        public static WMAIOScreenSize Screen;
    }

    public static class WMAIOObjectZero {
        /// <summary>
        /// The neutral tint: drawing with it leaves the texture as it is.
        /// </summary>
        public static readonly System.Drawing.Color Color = System.Drawing.Color.White;
    }
}
