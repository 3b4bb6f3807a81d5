using System.Drawing;
using System.Windows.Forms;
using ScenseBase;
using Xunit;

// Scenes draw through libgdiplus and Pango, which crash (SIGSEGV in GdipDrawString) when two
// test classes draw at once, so the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteRel.Tests
{
    /// <summary>
    /// A drawing panel whose mouse and key events the tests raise, in pixels.
    /// </summary>
    public class TestPanel : UserControl
    {
        public void Down(int x, int y, MouseButtons b = MouseButtons.Left)
        {
            OnMouseDown(new MouseEventArgs(b, 1, x, y, 0));
            OnMouseUp(new MouseEventArgs(b, 1, x, y, 0));
        }

        public void MoveTo(int x, int y, MouseButtons b = MouseButtons.None)
        {
            OnMouseMove(new MouseEventArgs(b, 0, x, y, 0));
        }

        public void Press(Keys k)
        {
            OnKeyDown(new KeyEventArgs(k));
        }
    }

    /// <summary>
    /// A scene on a test panel with the operates registered as the main window registers them.
    /// Model millimetres map to panel pixels as 60 + mm / 20.
    /// </summary>
    public class PlanFixture
    {
        public readonly TestPanel Panel = new TestPanel { Size = new Size(800, 600) };
        public readonly Scene Scene;

        public PlanFixture()
        {
            Scene = new Scene(Panel);
            WallOperate wo = new WallOperate(Scene);
            Scene.addoperate("WallOperate", wo);
            wo.InitUI();
            Scene.addoperate("Operator", new Operator(Scene));
            Scene.addoperate("GroundOperate", new GroundOperate(Scene));
            Scene.setcuroperate("Operator");
        }

        public House House
        {
            get { return Scene.getcurhouse(); }
        }

        public static int Px(float mm)
        {
            return (int)(60 + mm / 20);
        }

        public void Command(string cmd)
        {
            Scene.setcuroperate("WallOperate");
            Scene.ActCommand(cmd);
        }

        public void Click(float x, float y, MouseButtons b = MouseButtons.Left)
        {
            Panel.MoveTo(Px(x), Px(y));
            Panel.Down(Px(x), Px(y), b);
        }

        /// <summary>
        /// Draws a closed chain of outer walls through the corners and back to the first.
        /// </summary>
        public void DrawRoom(params float[] xy)
        {
            Command("createOutWall");
            for (int i = 0; i < xy.Length; i += 2)
            {
                Click(xy[i], xy[i + 1]);
            }
            Click(xy[0], xy[1]);
        }
    }
}
