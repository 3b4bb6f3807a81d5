using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScenseBase;
using Xunit;

// Scenes draw through libgdiplus and Pango, which crash (SIGSEGV in GdipDrawString) when two
// test classes draw at once, so the classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElteRel.Tests
{
    /// <summary>
    /// Raises the events a user's mouse and keys raise on a control, in pixels.
    /// </summary>
    public static class ControlInput
    {
        private static void Raise(Control c, string name, object args)
        {
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { args });
        }

        public static void Down(this Control c, int x, int y, MouseButtons b = MouseButtons.Left)
        {
            Raise(c, "OnMouseDown", new MouseEventArgs(b, 1, x, y, 0));
            Raise(c, "OnMouseUp", new MouseEventArgs(b, 1, x, y, 0));
        }

        public static void MoveTo(this Control c, int x, int y, MouseButtons b = MouseButtons.None)
        {
            Raise(c, "OnMouseMove", new MouseEventArgs(b, 0, x, y, 0));
        }

        public static void Drag(this Control c, int x, int y, int tx, int ty)
        {
            MoveTo(c, x, y);
            Raise(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            MoveTo(c, tx, ty, MouseButtons.Left);
            Raise(c, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, tx, ty, 0));
        }

        public static void Press(this Control c, Keys k)
        {
            Raise(c, "OnKeyDown", new KeyEventArgs(k));
            Raise(c, "OnKeyUp", new KeyEventArgs(k));
        }

        public static void PressEnter(this TextBox box)
        {
            Raise(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
        }
    }

    /// <summary>
    /// The main window's scene and drawing panel, driven as a user drives them. Model
    /// millimetres map to panel pixels as 60 + mm / 20.
    /// </summary>
    public class PlanFixture : System.IDisposable
    {
        public readonly MainForm Form = new MainForm();

        public PlanFixture()
        {
            Form.Show();
        }

        public void Dispose()
        {
            Form.Dispose();
        }

        public Control Panel
        {
            get { return Form.m_drawpanel; }
        }

        public Scene Scene
        {
            get { return Form.m_scene; }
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
            Form.Command(cmd);
        }

        public void Click(float x, float y, MouseButtons b = MouseButtons.Left)
        {
            Panel.MoveTo(Px(x), Px(y));
            Panel.Down(Px(x), Px(y), b);
        }

        /// <summary>
        /// Runs action while a timer in the modal loop answers the message box it shows with OK.
        /// </summary>
        public void AnsweringOk(System.Action action)
        {
            Answering(box => box.DialogResult = DialogResult.OK, action);
        }

        /// <summary>
        /// Runs action while a timer in the modal loop hands the dialog it shows to answer.
        /// </summary>
        public void Answering(System.Action<Form> answer, System.Action action)
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form);
                    if (box != null)
                    {
                        timer.Stop();
                        answer(box);
                    }
                };
                timer.Start();
                action();
            }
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
