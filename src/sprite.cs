/*
 * A falling sprite that drifts sideways on a sine wave and can spin. reset picks random speeds and
 * a start position from the screen size. Each move steps it down and sideways, and once it passes
 * the bottom of the screen it calls reset again.
 */
using System;
using WMAIO.Graphic;

namespace WMAIOGraphicsDriverTest {
    class sprite: WMAIOGraphicObject {
        public sprite() : base() {
            this.Visible = true;
            if (_rn == null)
                _rn = new System.Random(Environment.TickCount);
            this.Rotation = 0;
        }

        /// <summary>
        /// Shared by all sprites and seeded only by the first constructor, so sprites made in the
        /// same tick still get different values.
        /// </summary>
        static Random _rn;
        int _krokDole;
        int _uholKrok;
        float _krokStrana;
        float _rotationStrana = 0;
        float _rotationStranaM;

        public void reset() {
            this.X = _rn.Next(32, WMAIOBridge.Screen.height - 32);
            this.Y = _rn.Next(-20, WMAIOBridge.Screen.width);
            _krokDole = _rn.Next(4, 8);
            _uholKrok = _rn.Next(-5, 6);
            // Sideways phase step of 0.050 to 0.499 per move; the next line gives a drift
            // amplitude of 3.00 to 4.99.
            _krokStrana = _rn.Next(50, 500) / 1000f;
            _rotationStranaM = _rn.Next(300, 500) / 100f;
            if (FRAMES.useRotation) {
                // Next(0, 359) has an exclusive upper bound, so these start angles fall in 0 to
                // 358.
                _rotationStrana = _rn.Next(0, 359);
                this.Rotation = _rn.Next(0, 359);
            }
            this.Width = 120;
            this.Height = this.Width;
            this.Alpha = 0.5f;
            this.Scale = 1.0f;
        }

        public override void draw() {
        }

        public override void move() {
            if (FRAMES.useRotation) {
                // Wraps to 0 above 360 and to 360 below 0, so spin in either direction stays
                // within 0 to 360.
                this.Rotation = this.Rotation + _uholKrok;
                if (this.Rotation > 360)
                    this.Rotation = 0;
                if (this.Rotation < 0)
                    this.Rotation = 360;
            }

            this.Y = this.Y + _krokDole;
            _rotationStrana = _rotationStrana + _krokStrana;

            // The sideways offset is truncated to int. For example, amplitude 4.0 and sin(phase) =
            // 0.5 give 2 pixels; anything under 1 in magnitude gives 0.
            this.X = this.X + (int)(Math.Sin(_rotationStrana) * _rotationStranaM);

            if (this.Y < 0 && this.Y > WMAIOBridge.Screen.height)
                reset();
            if (_rotationStrana > 360)
                _rotationStrana = 0;
            if (_rotationStrana < 0)
                _rotationStrana = 360;

            // Recycles the sprite with fresh random values once it falls below the screen height.
            if (Y > WMAIOBridge.Screen.height)
                reset();
        }

        public override void moveDrag() {
        }

        public override bool makeSelected(int x, int y) {
            return false;
        }

        public override void Dispose() {
        }
    }
}
