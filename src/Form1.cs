/*
 * Hosts the graphics test as a Windows Forms window. The constructor builds an OpenGL driver bound
 * to this form at 32 bits per pixel, wraps it in a WMAIOGraphicCore, and registers a testRunner
 * holding one textureTest. Each paint asks the core to draw a frame and bumps the shared FRAMES
 * counter, which the tests display and testRunner reads and clears.
 */
using System;
using System.Windows.Forms;
using WMAIO.Graphic;
using WMAIO.Graphic.Drivers;

namespace WMAIOGraphicsDriverTest {
    public class Form1: System.Windows.Forms.Form {
        public Form1() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            WMAIODriverOpenGL driver = new WMAIODriverOpenGL(this, WMAIOScreenSetting.BPP32);
            _gc = new WMAIOGraphicCore(driver);



            // Created after _gc, because the testRunner and textureTest constructors both read
            // WMAIOBridge.core.
            testRunner runner = new testRunner();
            runner.addTest(new textureTest());
            _gc.FpsUseLimiter = false;
            _gc.FpsDisplay = true;

            _gc.addObject(runner);
            // Set after the test is built, but sprites read this flag only in reset and move, so
            // rotation still applies to them.
            FRAMES.useRotation = true;
        }

        WMAIOGraphicCore _gc;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Exit";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }
        #endregion
        System.ComponentModel.IContainer components = null;

        protected override void OnPaint(PaintEventArgs e) {
            _gc.DrawFrame();
            // One increment per paint, so framesCount counts frames drawn since testRunner last
            // zeroed it.
            FRAMES.framesCount++;
        }

        /// <summary>
        /// Left empty so the default background fill is skipped and does not paint over the frame
        /// drawn in OnPaint.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }

        private void menuItem1_Click(object sender, System.EventArgs e) {
            Close();
        }

        private MainMenu mainMenu1;
        private MenuItem menuItem1;

    }

    /// <summary>
    /// Объект используется для сохранения счетчика фреймов - только для теста
    /// </summary>
    public static class FRAMES {
        public static long framesCount = 0;
        public static bool useRotation = false;
    }
}
