/*
 * Edits one wall in a fixed modal dialog. setwall copies the wall's values into two text boxes and
 * two colour buttons, whose BackColor holds each colour until OK. OK parses both numbers and, on
 * bad input, shows a message and keeps the dialog open; otherwise it writes all four values
 * together and closes with DialogResult.OK. Cancel closes without touching the wall.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ScenseBase;

namespace ElteRel
{
    /// <summary>
    /// The wall's thickness, height, line colour and fill colour. OK writes them to the wall,
    /// recomputes the joints and rooms, and redraws.
    /// </summary>
    public class WallPropertyForm : Form
    {
        /// <summary>
        /// Set by setwall; btnOk_Click uses both, so setwall must run before OK is pressed.
        /// </summary>
        private Wall m_wall;
        private Scene m_scene;
        private TextBox m_txtWidth;
        private TextBox m_txtHeight;
        private Button m_btnLineColor;
        private Button m_btnWallColor;

        public WallPropertyForm()
        {
            Text = "墙体属性";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(240, 170);

            m_txtWidth = new TextBox();
            m_txtHeight = new TextBox();
            m_btnLineColor = new Button();
            m_btnWallColor = new Button();
            // Rows sit 30 px apart from y = 12, leaving the OK and Cancel buttons at 136 below the
            // last row at 102.
            AddRow("厚度(mm)", m_txtWidth, 12);
            AddRow("高度(mm)", m_txtHeight, 42);
            AddRow("线条颜色", m_btnLineColor, 72);
            AddRow("填充颜色", m_btnWallColor, 102);
            m_btnLineColor.Click += btnColor_Click;
            m_btnWallColor.Click += btnColor_Click;

            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(70, 136);
            btnOk.Click += btnOk_Click;

            Button btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.Location = new Point(155, 136);
            // Cancel closes through its DialogResult; OK has none, so the form stays open until
            // btnOk_Click sets one after the input passes.
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The label goes at x = 12, 3 px lower so it lines up with the control's text, and the
        /// control goes at x = 100, 130 px wide.
        /// </summary>
        private void AddRow(string caption, Control c, int y)
        {
            Label l = new Label();
            l.Text = caption;
            l.AutoSize = true;
            l.Location = new Point(12, y + 3);
            c.Location = new Point(100, y);
            c.Width = 130;
            Controls.Add(l);
            Controls.Add(c);
        }

        public void setwall(Wall w, Scene sc)
        {
            m_wall = w;
            m_scene = sc;
            m_txtWidth.Text = w.wallwidth.ToString();
            m_txtHeight.Text = w.wallheight.ToString();
            m_btnLineColor.BackColor = w.linecolor;
            m_btnWallColor.BackColor = w.wallcolor;
        }

        /// <summary>
        /// Both colour buttons share this handler: the sender is the button to recolour, and a
        /// cancelled colour dialog leaves its colour as it was.
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = b.BackColor;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    b.BackColor = dlg.Color;
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            float width;
            float height;
            // Both values must parse and be above zero, so "0" or "12a" shows the message and
            // returns with the wall unchanged.
            if (!float.TryParse(m_txtWidth.Text, out width) || !float.TryParse(m_txtHeight.Text, out height) || width <= 0 || height <= 0)
            {
                MessageBox.Show("请输入大于0的数字");
                return;
            }
            m_wall.wallwidth = width;
            m_wall.wallheight = height;
            m_wall.linecolor = m_btnLineColor.BackColor;
            m_wall.wallcolor = m_btnWallColor.BackColor;
            new WallOperate(m_scene).ReCalAll();
            m_scene.draw();
            DialogResult = DialogResult.OK;
        }
    }
}
