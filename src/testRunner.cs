/*
 * Drives a list of aTest objects as one graphic object. draw and move forward to the current test.
 * move times each period with Environment.TickCount: once more than _testingTime milliseconds
 * pass, it shows the frame count, clears the counter, resets the test and restarts the timer.
 * Dispose disposes every test in the list.
 */
using WMAIO.Graphic;
using WMAIO.Graphic.Drivers;
using System.Collections.Generic;
using System;
using System.Windows.Forms;

namespace WMAIOGraphicsDriverTest {
    public class testRunner: WMAIOGraphicObject {
        private List<aTest> _testList;
        private int _startTicks = 0;
        private aTest _currentTest;
        // more than 30s
        private int _testingTime = 30000;
        private Form _form;
        /// <summary>
        /// The first test added becomes the current one.
        /// </summary>
        public void addTest(aTest test) {
            _testList.Add(test);
            if (_currentTest == null)
                _currentTest = _testList[0];
        }
        public testRunner() : base() {
            this.Visible = true;
            WMAIOBridge.core.FpsUseLimiter = false;
            _testList = new List<aTest>();
        }
        public override void draw() {
            _currentTest.draw();
        }
        void setNextTest() {
            int index = _testList.LastIndexOf(_currentTest);
            index++;
            if (index >= _testList.Count)
                index = 0;
            _currentTest = _testList[index];
        }
        private int _framesCount = 0;

        public override void move() {
            // The unchecked subtraction keeps elapsed time correct when TickCount wraps. While
            // _startTicks is 0, elapsed is measured from tick 0, so the first move reports and
            // resets as soon as TickCount exceeds 30000.
            bool nextTest = (unchecked(Environment.TickCount - _startTicks) > _testingTime);
            if (nextTest) {
                MessageBox.Show("Frames drawed " + FRAMES.framesCount);
                _startTicks = 0;
                FRAMES.framesCount = 0;
                _currentTest.resetTest();
            }
            // Zero means the timer is not running, so the timer starts here both on the first call
            // and right after a report.
            if (_startTicks == 0) {
                _startTicks = Environment.TickCount;
            }

            _currentTest.move();
        }

        public override void moveDrag() {
        }

        public override bool makeSelected(int x, int y) {
            return false;
        }

        public override void Dispose() {
            foreach (WMAIOGraphicObject o in _testList) {
                o.Dispose();
            }
        }
    }
}
