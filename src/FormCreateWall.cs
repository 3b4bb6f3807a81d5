using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteRel
{
    /// <summary>
    /// A small modeless window to finish the wall being drawn at a typed length (mm) and angle
    /// (degrees, counter-clockwise from the +X axis).
    /// </summary>
    public class FormCreateWall : Form
    {
        private WallOperate m_op;
        private TextBox m_txtLength;
        private TextBox m_txtAngle;

        public FormCreateWall(WallOperate op)
        {
            m_op = op;

            Text = "按长度角度画墙";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(220, 110);
            ShowInTaskbar = false;

            Label lblLength = new Label();
            lblLength.Text = "长度(mm)";
            lblLength.Location = new Point(12, 15);
            lblLength.AutoSize = true;

            m_txtLength = new TextBox();
            m_txtLength.Location = new Point(90, 12);
            m_txtLength.Width = 115;

            Label lblAngle = new Label();
            lblAngle.Text = "角度(度)";
            lblAngle.Location = new Point(12, 45);
            lblAngle.AutoSize = true;

            m_txtAngle = new TextBox();
            m_txtAngle.Location = new Point(90, 42);
            m_txtAngle.Width = 115;

            Button btnOk = new Button();
            btnOk.Text = "确定";
            btnOk.Location = new Point(130, 75);
            btnOk.Click += btnOk_Click;

            Controls.Add(lblLength);
            Controls.Add(m_txtLength);
            Controls.Add(lblAngle);
            Controls.Add(m_txtAngle);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
        }

        public void set(float length, float angle)
        {
            // The length is rounded to whole mm and the angle to one decimal. Both use the current
            // culture, as the TryParse calls in btnOk_Click do, so the text parses back.
            m_txtLength.Text = Math.Round(length).ToString();
            m_txtAngle.Text = Math.Round(angle, 1).ToString();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            float length;
            float angle;
            // Nothing is sent unless both fields parse. The window stays open after OK, ready for
            // the next wall.
            if (!float.TryParse(m_txtLength.Text, out length) || !float.TryParse(m_txtAngle.Text, out angle))
            {
                MessageBox.Show("请输入数字");
                return;
            }
            // createwall takes radians, so a typed 90 becomes about 1.5708.
            m_op.createwall(length, (float)(angle * Math.PI / 180));
        }

        /// <summary>
        /// WallOperate keeps this window and shows it again, so closing only hides it.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user is turned into a hide. Closing for any other reason, such
            // as the application exiting, goes ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            // The base still runs, so Closing handlers see e.Cancel as set here.
            base.OnFormClosing(e);
        }
    }
}
