/*
 * Turns a typed distance into a wall move: pressing Enter in one of four distance boxes passes
 * that box's text line to TextUpPostion. That method parses the entry, compares it with the line's
 * current length and shifts the current wall by the difference before redrawing the scene.
 */
using ScenseBase;
using System;
using System.Windows.Forms;
using CYNENOR_ComposeGroup;
using CYNENORTextLine;

namespace ElteRel
{
    /// <summary>
    /// 绘制、编辑墙体联合操作处理
    /// </summary>
    public partial class WallOperate : BaseOperate
    {
        /// <summary>
        /// 映射输入文本框的改变事件
        /// </summary>
        public void ReSetPostion_1(object e, System.Windows.Forms.KeyEventArgs keyeven)
        {
            // Only the Enter key applies the entry, so partial input is not acted on while typing.
            if (keyeven.KeyCode == Keys.Return)
            {
                TextUpPostion(textlen_1);
            }
        }

        /// <summary>
        /// 映射输入文本框的改变事件
        /// </summary>
        public void ReSetPostion_2(object e, System.Windows.Forms.KeyEventArgs keyeven)
        {
            if (keyeven.KeyCode == Keys.Return)
            {
                TextUpPostion(textlen_2);
            }
        }


        /// <summary>
        /// 映射输入文本框的改变事件
        /// </summary>
        public void ReSetPostion_3(object e, System.Windows.Forms.KeyEventArgs keyeven)
        {
            if (keyeven.KeyCode == Keys.Return)
            {
                TextUpPostion(textlen_3);
            }
        }

        /// <summary>
        /// 映射输入文本框的改变事件
        /// </summary>
        public void ReSetPostion_4(object e, System.Windows.Forms.KeyEventArgs keyeven)
        {
            if (keyeven.KeyCode == Keys.Return)
            {
                TextUpPostion(textlen_4);
            }
        }

        /// <summary>
        /// 输入文本框，文字改变时，场景中对应图形的移动
        /// </summary>
        private void TextUpPostion(TextLine textlen)
        {
            // Without a current wall there is nothing to move, so the entry is ignored.
            if (m_CurWall != null)
            {
                PointH startpoint_le = textlen.startPt.Clone();
                PointH endpoint_le = textlen.endPt.Clone();
                double d_1;
                // Non-numeric input shows a warning and leaves the wall where it is.
                if (!double.TryParse(textlen.showtxt.Text, out d_1))
                {
                    MessageBox.Show("输入数值异常,请重新输入");
                    return;
                }
                double d_2 = CalTool.GetLineLength(endpoint_le, startpoint_le);
                // The move distance is the typed value minus the current length; for a length of
                // 3000 and an entry of 3500, the end point is shifted by 500.
                PointH re_2 = CalTool.Get_PointMovePoint(endpoint_le, startpoint_le, d_1 - d_2);

                YYF_NewWallMove_AloneWall(endpoint_le, re_2, m_CurWall);//直接移动图形

                // Redraw so the scene shows the moved wall.
                m_scene.draw();
            }
        }
    }
}
