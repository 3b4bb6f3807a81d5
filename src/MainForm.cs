using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using CXMTDOOR;
using CYNENORBalcony;
using CYNENORWindow;
using ScenseBase;

namespace ElteRel
{
    /// <summary>
    /// The main window: the drawing panel with its scene, the overview, the menus that hand the
    /// wall tool its commands, plan files, image export, and the total room area and the built area.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// This is the save order: walls are written before doors, windows and balconies, and
        /// OpenPlan adds objects back in file order.
        /// </summary>
        private static readonly string[] PlanClasses = { "wall", "door", "window", "balcony" };

        // A plain control, not a container, so that Focus() gives it the keys itself.
        public readonly Control m_drawpanel;
        public readonly Scene m_scene;
        private WallOperate m_wallOperate;
        private Panel m_smallmap;
        private ToolStripStatusLabel m_arealabel;

        public MainForm()
        {
            Text = "ElteRel";
            Size = new Size(1100, 760);

            m_drawpanel = new Control();
            m_drawpanel.Dock = DockStyle.Fill;
            m_drawpanel.BackColor = Color.White;
            m_smallmap = new Panel();
            m_smallmap.Dock = DockStyle.Right;
            m_smallmap.Width = 200;
            m_smallmap.BorderStyle = BorderStyle.FixedSingle;
            StatusStrip status = new StatusStrip();
            m_arealabel = new ToolStripStatusLabel();
            status.Items.Add(m_arealabel);
            // Windows Forms docks controls in reverse order of adding. The menu takes the top, the
            // status strip the bottom, the small map the right side, and the panel added first
            // fills what is left. Changing this order changes which control gets which edge.
            Controls.Add(m_drawpanel);
            Controls.Add(m_smallmap);
            Controls.Add(status);
            Controls.Add(BuildMenu());

            m_scene = new Scene(m_drawpanel);
            m_scene.m_smallmap = m_smallmap;
            // The scene paints the overview at the panel's current client size on every Paint.
            m_smallmap.Paint += (s, e) => m_scene.DrawSmallMap(e.Graphics, m_smallmap.ClientSize);
            m_wallOperate = new WallOperate(m_scene);
            m_scene.addoperate("WallOperate", m_wallOperate);
            m_wallOperate.InitUI();
            m_scene.addoperate("Operator", new Operator(m_scene));
            m_scene.addoperate("GroundOperate", new GroundOperate(m_scene));
            // "Operator" is made current last, so the program starts with it rather than with the
            // wall tool.
            m_scene.setcuroperate("Operator");

            // Any invalidation of the panel recalculates rooms and areas. This runs on every
            // repaint request, not only after edits.
            m_drawpanel.Invalidated += (s, e) => UpdateAreal();
            UpdateAreal();
        }

        private MenuStrip BuildMenu()
        {
            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("文件");
            file.DropDownItems.Add("新建", null, (s, e) => NewPlan());
            file.DropDownItems.Add("打开…", null, (s, e) => OpenDialog());
            file.DropDownItems.Add("保存…", null, (s, e) => SaveDialog());
            file.DropDownItems.Add("导出图片…", null, (s, e) => ExportDialog());
            file.DropDownItems.Add("退出", null, (s, e) => Close());
            ToolStripMenuItem drawing = new ToolStripMenuItem("绘制");
            drawing.DropDownItems.Add("外墙", null, (s, e) => Command("createOutWall"));
            drawing.DropDownItems.Add("内墙", null, (s, e) => Command("createInWall"));
            drawing.DropDownItems.Add("独立墙", null, (s, e) => Command("createGuWall"));
            drawing.DropDownItems.Add("按尺寸建房间…", null, (s, e) => RoomDialog());
            drawing.DropDownItems.Add("按长度角度画墙…", null, (s, e) => Command("fromcreatewall"));
            drawing.DropDownItems.Add("切换为内墙", null, (s, e) => Command("inwall"));
            drawing.DropDownItems.Add("切换为外墙", null, (s, e) => Command("outwall"));
            // These two only set the scene's drawing mode. They neither switch tool nor redraw.
            drawing.DropDownItems.Add("沿中线", null, (s, e) => m_scene.m_WallDrawType = (int)WALL_DRAW_TYPE.WALL_CENTER);
            drawing.DropDownItems.Add("沿内侧", null, (s, e) => m_scene.m_WallDrawType = (int)WALL_DRAW_TYPE.WALL_INSIDE);
            ToolStripMenuItem edit = new ToolStripMenuItem("编辑");
            // Delete, lock and unlock go through m_wallOperate, so the wall tool is made current
            // first.
            edit.DropDownItems.Add("删除", null, (s, e) => { WallTool(); m_wallOperate.New_DeleteObj(); });
            edit.DropDownItems.Add("锁定", null, (s, e) => { WallTool(); m_wallOperate.AddLock(true); });
            edit.DropDownItems.Add("解锁", null, (s, e) => { WallTool(); m_wallOperate.AddLock(false); });
            edit.DropDownItems.Add("重新计算", null, (s, e) => Command("recal"));
            menu.Items.AddRange(new ToolStripItem[] { file, drawing, edit });
            return menu;
        }

        private void WallTool()
        {
            m_scene.setcuroperate("WallOperate");
        }

        /// <summary>
        /// Makes the wall tool current and sends it a command.
        /// </summary>
        public void Command(string cmd)
        {
            // The switch comes before ActCommand, so the command reaches the wall tool as the
            // current operate. Focus goes back to the panel so keys reach the scene after a menu
            // click.
            WallTool();
            m_scene.ActCommand(cmd);
            m_scene.draw();
            m_drawpanel.Focus();
        }

        private void UpdateAreal()
        {
            // Rooms are recalculated before the areas are read. CalAreaSize returns the built
            // area.
            m_wallOperate.New_ReCallAreals();
            float usable = 0;
            float built = m_wallOperate.CalAreaSize(ref usable);
            m_arealabel.Text = "总面积: " + m_scene.m_Areal.ToString("0.00") + " m²    建筑面积: " + built.ToString("0.00") + " m²";
        }

        /// <summary>
        /// A room from typed sizes: the template goes to the scene and follows the mouse until
        /// the next click places it.
        /// </summary>
        public void CreateRoom(string roomtp, float lenA, float lenB, float lenC, float lenD)
        {
            // The sizes are put into the scene's room template before "createroom" is sent.
            m_scene.New_CreateRoom.RoomTP = roomtp;
            m_scene.New_CreateRoom.LenA = lenA;
            m_scene.New_CreateRoom.LenB = lenB;
            m_scene.New_CreateRoom.LenC = lenC;
            m_scene.New_CreateRoom.LenD = lenD;
            Command("createroom");
        }

        private void RoomDialog()
        {
            // The controls are read after ShowDialog returns and disposed only when the using
            // block ends.
            using (Form f = new Form())
            {
                f.Text = "按尺寸建房间";
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.ClientSize = new Size(240, 200);
                ComboBox type = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 10), Width = 130 };
                type.Items.AddRange(new object[] { "矩形房间", "L形房间" });
                type.SelectedIndex = 0;
                f.Controls.Add(new Label { Text = "房间", Location = new Point(10, 13), AutoSize = true });
                f.Controls.Add(type);
                TextBox[] lens = new TextBox[4];
                string[] names = { "LenA", "LenB", "LenC", "LenD" };
                for (int i = 0; i < 4; i++)
                {
                    f.Controls.Add(new Label { Text = names[i] + "(mm)", Location = new Point(10, 43 + i * 30), AutoSize = true });
                    // LenA and LenB default to 3000 mm, LenC and LenD to 1500 mm.
                    lens[i] = new TextBox { Text = i < 2 ? "3000" : "1500", Location = new Point(90, 40 + i * 30), Width = 130 };
                    f.Controls.Add(lens[i]);
                }
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(145, 165) };
                f.Controls.Add(ok);
                f.AcceptButton = ok;
                float[] v = new float[4];
                // Cancelling or closing the dialog leaves the plan untouched.
                if (f.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                for (int i = 0; i < 4; i++)
                {
                    // A single field that does not parse cancels the whole room.
                    if (!float.TryParse(lens[i].Text, out v[i]))
                    {
                        MessageBox.Show("请输入数字");
                        return;
                    }
                }
                // The room type is passed as its displayed text.
                CreateRoom((string)type.SelectedItem, v[0], v[1], v[2], v[3]);
            }
        }

        public void NewPlan()
        {
            // The operation in progress is ended before the house is emptied.
            m_scene.finshEnd();
            m_scene.ResetHouse();
            m_scene.draw();
        }

        /// <summary>
        /// Writes every wall, door, window and balcony of the current house inside one root.
        /// </summary>
        public void SavePlan(string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("plan");
            doc.AppendChild(root);
            foreach (string type in PlanClasses)
            {
                // getObjList returns an empty list for a class with no objects, so a plan without
                // balconies still saves.
                foreach (DrawObject d in m_scene.getcurhouse().getObjList(type))
                {
                    root.AppendChild(d.savetoxml(doc));
                }
            }
            // XmlDocument.Save overwrites an existing file.
            doc.Save(path);
        }

        /// <summary>
        /// Reads a plan written by SavePlan: each object is made by its class name and loaded,
        /// then the objects re-link by id and the rooms and floors are rebuilt from the walls.
        /// A file that is not a plan leaves the current plan as it was.
        /// </summary>
        public bool OpenPlan(string path)
        {
            // Each prototype only supplies instance(). They are never added to the scene, but
            // their constructors still take new ids from the scene.
            Dictionary<string, DrawObject> prototypes = new Dictionary<string, DrawObject>();
            prototypes["wall"] = new Wall(m_scene, "墙");
            prototypes["door"] = new DOOR(m_scene, "门");
            prototypes["window"] = new WINDOW(m_scene, "窗");
            prototypes["balcony"] = new BALCONY(m_scene, "阳台");
            List<DrawObject> objects = new List<DrawObject>();
            // The whole file is parsed into objects before the scene is touched. Unreadable XML, a
            // wrong root, an unknown ClassName (KeyNotFoundException) or a failing loadfromxml all
            // show the message and keep the current plan.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                if (doc.DocumentElement.Name != "plan")
                {
                    throw new FormatException();
                }
                // Only "object" elements directly under the root are read.
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("object"))
                {
                    // The empty name is replaced by the name loadfromxml reads from the file.
                    DrawObject d = prototypes[e.GetAttribute("ClassName")].instance(m_scene, "");
                    d.loadfromxml(e);
                    objects.Add(d);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("不是有效的平面图文件", "打开");
                return false;
            }
            // The current plan is cleared only here, after every object has loaded.
            m_scene.finshEnd();
            m_scene.ResetHouse();
            m_scene.New_OpenFilePath = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            // Every object is added before any receives "init", so objects can re-link by id
            // whatever their order in the file.
            foreach (DrawObject d in objects)
            {
                m_scene.addObject(d, false);
            }
            foreach (DrawObject d in objects)
            {
                d.ActCommand("init");
            }
            // Rooms and floors are not in the file. They are rebuilt here from the walls.
            m_wallOperate.New_ReCalAllRooms();
            m_scene.draw();
            return true;
        }

        /// <summary>
        /// Saves a PNG of the plan, drawn through each object's DrawHouseImage at the view scale.
        /// </summary>
        public void ExportImage(string path)
        {
            RectangleF r = m_scene.getPlanRect();
            // The image has a 1000-unit margin on every side and 20 units per pixel. A 10000 by
            // 8000 plan becomes 12000 by 10000, giving 600 by 500 pixels. Math.Max keeps the
            // bitmap at least 1 by 1.
            r.Inflate(1000, 1000);
            const float scale = 0.05f;
            using (Bitmap bmp = new Bitmap(Math.Max(1, (int)(r.Width * scale)), Math.Max(1, (int)(r.Height * scale))))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.ScaleTransform(scale, scale);
                // Both calls prepend to the transform, so the translation is applied to points
                // first and the rectangle's top-left lands on pixel 0,0.
                g.TranslateTransform(-r.Left, -r.Top);
                foreach (DrawObject d in m_scene.getDrawObjects())
                {
                    d.DrawHouseImage(g);
                }
                bmp.Save(path, ImageFormat.Png);
            }
        }

        private void OpenDialog()
        {
            using (OpenFileDialog d = new OpenFileDialog { Filter = "平面图 (*.xml)|*.xml" })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                {
                    // The result is not checked here; OpenPlan has already shown its message on
                    // failure.
                    OpenPlan(d.FileName);
                }
            }
        }

        private void SaveDialog()
        {
            using (SaveFileDialog d = new SaveFileDialog { Filter = "平面图 (*.xml)|*.xml" })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                {
                    SavePlan(d.FileName);
                }
            }
        }

        private void ExportDialog()
        {
            using (SaveFileDialog d = new SaveFileDialog { Filter = "PNG (*.png)|*.png" })
            {
                if (d.ShowDialog(this) == DialogResult.OK)
                {
                    ExportImage(d.FileName);
                }
            }
        }
    }
}
