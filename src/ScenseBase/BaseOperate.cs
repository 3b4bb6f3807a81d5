using System.Drawing;
using System.Windows.Forms;

namespace ScenseBase
{
    /// <summary>
    /// A tool of the scene. The scene hands the current operate every mouse and key event and the
    /// commands of the menus; the virtuals do nothing until a tool overrides them.
    /// </summary>
    public class BaseOperate
    {
        protected Scene m_scene;
        protected Graphics m_g;
        protected string m_name;

        public BaseOperate(Scene s, string n)
        {
            m_scene = s;
            m_name = n;
        }

        /// <summary>
        /// Only the scene is replaced; the name stays.
        /// </summary>
        public void setScene(Scene s)
        {
            m_scene = s;
        }

        public virtual void mouseup(MOUSE_TYPE t, int x, int y)
        {
        }

        public virtual void mousemove(MOUSE_TYPE t, int x, int y)
        {
        }

        public virtual void mousedown(MOUSE_TYPE t, int x, int y)
        {
        }

        /// <summary>
        /// Returning null means the tool creates no object.
        /// </summary>
        public virtual DrawObject instanceobject()
        {
            return null;
        }

        public virtual void downenter()
        {
        }

        /// <summary>
        /// There are two key overloads, one with the event and one with a key code, and the base
        /// ignores both.
        /// </summary>
        public virtual void OnkeyDown(object s, KeyEventArgs e)
        {
        }

        public virtual void OnkeyDown(int k)
        {
        }

        public virtual void OnFinshOp()
        {
        }

        public virtual void OnDragEnter(object s, DragEventArgs e)
        {
        }

        public virtual void OnDragDrop(object s, DragEventArgs e)
        {
        }

        public virtual void OnBeginOp()
        {
        }

        public virtual void New_UpObjValue(bool b)
        {
        }

        public virtual void New_ReSetOption()
        {
        }

        public virtual void New_KeyDown(string s)
        {
        }

        public virtual void New_DeleteObj()
        {
        }

        public virtual void New_CalData(string s)
        {
        }

        public virtual void InitUI()
        {
        }

        public virtual void AddLock(bool b)
        {
        }

        /// <summary>
        /// This receives strings such as "createOutWall" and "recal" from MainForm.Command.
        /// </summary>
        public virtual void ActCommand(string s)
        {
        }
    }
}
