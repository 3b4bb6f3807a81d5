using System;
using System.Windows.Forms;

namespace ElteRel
{
    /// <summary>
    /// The wall tool strip: delete, lock and split. Each button only raises its event; WallOperate
    /// does the work.
    /// </summary>
    public class ShowOption : ToolStrip
    {
        public event EventHandler OnDeleteWall, OnLockWall, OnSplitWall;

        public ShowOption()
        {
            Items.Add(new ToolStripButton("删除", null, btnDelete_Click));
            Items.Add(new ToolStripButton("锁定", null, btnLock_Click));
            Items.Add(new ToolStripButton("拆分", null, btnSplit_Click));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            OnDeleteWall?.Invoke(this, e);
        }

        private void btnLock_Click(object sender, EventArgs e)
        {
            OnLockWall?.Invoke(this, e);
        }

        private void btnSplit_Click(object sender, EventArgs e)
        {
            OnSplitWall?.Invoke(this, e);
        }
    }
}
