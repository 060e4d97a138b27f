/*
 * Abstract base for tests run by testRunner. draw calls the subclass's doDraw, then writes the
 * shared frame count as text. Selection and dragging are no-ops, and subclasses must supply move
 * and resetTest.
 */
using WMAIO.Graphic;

namespace WMAIOGraphicsDriverTest {
    public abstract class aTest: WMAIOGraphicObject {
        public override void draw() {
            doDraw();
            WMAIOBridge.core.Driver.DrawText("fps", FRAMES.framesCount.ToString(), 10, WMAIOBridge.Screen.width - 10);
            
        }

        public abstract void doDraw();
        public override void moveDrag() {
        }

        public override bool makeSelected(int x, int y) {
            return false;
        }

        public override void Dispose() {
        }
        public abstract override void move();

        public abstract void resetTest();
    }
}
