/*
 * Drives a real MainForm through PlanFixture to save, reopen and export plans. Each instance gets
 * its own window and temporary folder, and Dispose removes both. Plans are drawn with clicks,
 * saved, sometimes edited as XML, and reopened. They are then compared by walls, openings, rooms,
 * area and file text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CXMTDOOR;
using CYNENORWindow;
using ScenseBase;
using Xunit;

namespace ElteRel.Tests
{
    /// <summary>
    /// The main window's own jobs: plan files, image export.
    /// </summary>
    public class MainFormTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each one starts from an empty plan.
        /// </summary>
        private readonly PlanFixture m_plan = new PlanFixture();
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public MainFormTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            m_plan.Dispose();
            Directory.Delete(m_dir, true);
        }

        // A 4000 × 3000 room of outer walls; a right click then leaves the drawing tool.
        private void DrawRoom()
        {
            // Corners in millimetres span x 1000 to 5000 and y 1000 to 4000.
            m_plan.DrawRoom(1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000);
            m_plan.Click(7000, 7000, MouseButtons.Right);
        }

        /// <summary>
        /// A plan with a door on the top wall (made with 开口), and a window and a balcony beside
        /// it, written into the file the way saved ones are: the object and its id on the wall.
        /// </summary>
        private string SavePlanWithDoorAndWindow()
        {
            DrawRoom();
            // (3000, 1000) is the middle of the top wall, where 开口 then puts the door.
            m_plan.Click(3000, 1000);
            m_plan.Panel.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "开口").PerformClick();
            string path = Path.Combine(m_dir, "plan.xml");
            m_plan.Form.SavePlan(path);
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement door = (XmlElement)doc.SelectSingleNode("/plan/object[@ClassName='door']");
            // The window and the balcony are copies of the door's element, so they keep its wall
            // id and placement; only the attributes set here change.
            XmlElement window = (XmlElement)door.CloneNode(true);
            window.SetAttribute("ClassName", "window");
            window.SetAttribute("id", "900");
            window.SetAttribute("kind", "普通推拉窗");
            window.SetAttribute("width", "1200");
            doc.DocumentElement.AppendChild(window);
            XmlElement balcony = (XmlElement)door.CloneNode(true);
            balcony.SetAttribute("ClassName", "balcony");
            balcony.SetAttribute("id", "901");
            doc.DocumentElement.AppendChild(balcony);
            // Under the door's wall, the first balcony element gets the window's id and the second
            // gets the balcony's id, which ties both new objects to that wall.
            XmlNodeList wall = doc.SelectNodes("/plan/object[@id='" + door.GetAttribute("wallid") + "']/object2dSelf/balcony");
            ((XmlElement)wall[0]).SetAttribute("windowids", "900");
            ((XmlElement)wall[1]).SetAttribute("balconyids", "901");
            doc.Save(path);
            return path;
        }

        [Fact]
        public void SavedPlanOpensWithSameWallsOpeningsRoomsAndArea()
        {
            string path = SavePlanWithDoorAndWindow();
            // Clearing first means the reopened counts come only from the file.
            m_plan.Form.NewPlan();
            Assert.Empty(m_plan.House.getWallList(true));
            Assert.True(m_plan.Form.OpenPlan(path));
            House h = m_plan.House;
            Assert.Equal(4, h.getWallList(true).Count);
            DOOR door = h.getObjList("door").Cast<DOOR>().Single();
            WINDOW window = h.getObjList("window").Cast<WINDOW>().Single();
            Assert.Same(door.getWall(), window.getWall());
            Assert.Equal(1000, door.getWall().getStartpoint().Y);
            Assert.Contains(window, door.getWall().New_GetWindowList());
            Assert.Single(h.getRoomList());
            // 10.3776 m² is the inside of the room, 3760 × 2760 mm: 4000 × 3000 less one 240 mm
            // wall thickness each way.
            Assert.Equal(10.3776f, m_plan.Scene.m_Areal, 3);
            string again = Path.Combine(m_dir, "again.xml");
            m_plan.Form.SavePlan(again);
            // Re-saving must give the same text, so loading loses and reorders nothing.
            Assert.Equal(File.ReadAllText(path), File.ReadAllText(again));
        }

        [Fact]
        public void SplitWallHalvesKeepTheirOwnIdsAndOpenings()
        {
            DrawRoom();
            m_plan.Click(3000, 1000);
            // After 拆分, the click at 4000 and 开口 put the door on one half, and that half starts at
            // x = 3000, the point first clicked.
            m_plan.Panel.Controls.OfType<ShowOption>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == "拆分").PerformClick();
            m_plan.Click(4000, 1000);
            m_plan.Panel.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "开口").PerformClick();
            string path = Path.Combine(m_dir, "split.xml");
            m_plan.Form.SavePlan(path);
            Assert.True(m_plan.Form.OpenPlan(path));
            List<Wall> walls = m_plan.House.getWallList(true);
            // Four walls plus one from the split must keep five distinct ids through the save and
            // reopen.
            Assert.Equal(5, walls.Select(w => w.getObjectID()).Distinct().Count());
            DOOR door = m_plan.House.getObjList("door").Cast<DOOR>().Single();
            Assert.Equal(3000, door.getWall().getStartpoint().X);
        }

        [Fact]
        public void FileThatIsNoPlanLeavesPlanAsItWas()
        {
            DrawRoom();
            string path = Path.Combine(m_dir, "note.xml");
            File.WriteAllText(path, "<note>not a plan</note>");
            bool opened = true;
            // AnsweringOk closes the message box shown for a file that isn't a plan, so the modal
            // loop returns and the result can be read.
            m_plan.AnsweringOk(() => opened = m_plan.Form.OpenPlan(path));
            Assert.False(opened);
            Assert.Equal(4, m_plan.House.getWallList(true).Count);
            Assert.Single(m_plan.House.getRoomList());
        }

        [Fact]
        public void ExportedImageShowsThePlan()
        {
            DrawRoom();
            string path = Path.Combine(m_dir, "plan.png");
            m_plan.Form.ExportImage(path);
            using (Bitmap bmp = new Bitmap(path))
            {
                // Three samples: one near the top centre that should fall on the top wall, the
                // room's middle, and a corner in the white margin.
                Color wall = bmp.GetPixel(bmp.Width / 2, 56);
                Color floor = bmp.GetPixel(bmp.Width / 2, bmp.Height / 2);
                Color margin = bmp.GetPixel(5, 5);
                Assert.Equal(Color.White.ToArgb(), margin.ToArgb());
                Assert.NotEqual(margin.ToArgb(), wall.ToArgb());
                Assert.NotEqual(margin.ToArgb(), floor.ToArgb());
            }
        }
    }
}
