namespace WMAIO.Graphic.Objects {
    /// <summary>
    /// A plain object that draws and moves nothing.
    /// </summary>
    public class WMAIOdummyObj: WMAIOGraphicObject {
        public override void draw() {
        }

        public override void move() {
        }

        public override void moveDrag() {
        }

        public override bool makeSelected(int x, int y) {
            return false;
        }

        public override void Dispose() {
        }
    }

    public struct WMAIOPoint {
    }
}
