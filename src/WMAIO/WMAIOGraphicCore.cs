using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using WMAIO.Graphic.Drivers;

namespace WMAIO.Graphic {
    /// <summary>
    /// Runs the frames: each DrawFrame moves and draws every object added, then asks the driver
    /// for the next frame.
    /// </summary>
    public class WMAIOGraphicCore {
        // The limiter lets no more frames than this through a second.
        internal const int FpsLimit = 50;

        private List<WMAIOGraphicObject> _objects = new List<WMAIOGraphicObject>();
        private Stopwatch _clock = Stopwatch.StartNew();
        private double _lastFrameMs = -1000;
        private double _fpsStartMs = 0;
        private int _fpsFrames = 0;
        private int _fps = 0;
        private bool _drawing = false;

        public WMAIOGraphicCore(WMAIODriverOpenGL driver) {
            Driver = driver;
            FpsUseLimiter = true;
            WMAIOBridge.core = this;
        }

        public WMAIODriverOpenGL Driver { get; private set; }
        public bool FpsDisplay { get; set; }
        public bool FpsUseLimiter { get; set; }

        public void addObject(WMAIOGraphicObject obj) {
            _objects.Add(obj);
        }

        public void DrawFrame() {
            // A paint that comes while an object's move still runs (a message box, say) is let
            // through without a frame of its own.
            if (_drawing)
                return;
            _drawing = true;
            try {
                if (FpsUseLimiter) {
                    double wait = _lastFrameMs + 1000.0 / FpsLimit - _clock.Elapsed.TotalMilliseconds;
                    if (wait > 0)
                        Thread.Sleep((int)Math.Ceiling(wait));
                }
                _lastFrameMs = _clock.Elapsed.TotalMilliseconds;

                Driver.BeginFrame();
                foreach (WMAIOGraphicObject o in _objects) {
                    o.move();
                    if (o.Visible)
                        o.draw();
                }

                _fpsFrames++;
                double now = _clock.Elapsed.TotalMilliseconds;
                if (now - _fpsStartMs >= 1000) {
                    _fps = (int)(_fpsFrames * 1000 / (now - _fpsStartMs));
                    _fpsFrames = 0;
                    _fpsStartMs = now;
                }
                if (FpsDisplay)
                    Driver.DrawText("fps", "FPS " + _fps, 2, 2);
                Driver.EndFrame();
            } finally {
                _drawing = false;
            }
        }
    }
}
