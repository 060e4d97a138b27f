/*
 * Entry point that runs Form1 as the main window until it closes.
 */
namespace WMAIOGraphicsDriverTest {

    static class Program {
        [System.MTAThread]
        static void Main() {
            System.Windows.Forms.Application.Run(new Form1());

        }
    }
}
