/*
 * A texture stress test. The constructor loads one PNG as a named 32x32 texture and prepares the
 * sprite list. Each resetTest grows the list, re-randomises every sprite and updates the
 * object-count text. doDraw draws all sprites with that texture in one call, then the count, and
 * move advances each sprite.
 */
using WMAIO.Graphic;
using System.Collections.Generic;
using WMAIO.WSystem;
using WMAIO.Graphic.Objects;

namespace WMAIOGraphicsDriverTest {
    public class textureTest: aTest {
        List<sprite> _list;
        private string _texName = "testTexture";

        WMAIOdummyObj _dummy;
        WMAIOPoint[] _dot;
        
        public textureTest(): base() {

            _dummy = new WMAIOdummyObj();
            _dummy.X = 40;
            _dummy.Y = 40;
            _dummy.Width = 100;
            _dummy.Height = 100;
            _dummy.Alpha = 1.0f;


            _list = new List<sprite>();
            WMAIOBridge.core.Driver.loadTexture(_texName, WMAIOSystem.ApplicationDir + @"\pngtest16rgba.png", 32, 32);



            // _spriteCount is 0, so no sprites are added here; the list starts empty and is filled
            // by resetTest.
            for (int i = 0; i < _spriteCount; i++) {
                _list.Add(new sprite());
            }
        }

        private readonly int _spriteCount = 0;
        string _objectCountText;

        public override void doDraw() {
            WMAIOBridge.core.Driver.DrawSprite(_texName, _list.ToArray(), WMAIOObjectZero.Color);

            WMAIOBridge.core.Driver.DrawText("fps", _objectCountText, 10, WMAIOBridge.Screen.width - 24);
        }

        public override void move() {
            foreach (sprite s in _list)
                s.move();
        }

        public override void resetTest() {
            // Adds five sprites per reset while fewer than 40 exist: 0, 5, ..., 35, then 40, after
            // which the count stays at 40.
            if (_list.Count < 40)
                for (int i = 0; i < 5; i++) {
                    _list.Add(new sprite());
                }
            _objectCountText = "Object count " + _list.Count;
            foreach (sprite s in _list)
                s.reset();

        }
    }
}
