/*
 * Drives wall editing end to end through the surfaces the program uses. PlanFixture builds a plan,
 * and the tests click, drag, press keys, and pick context menu items, option bar buttons and
 * element bar fields. They then read the result back from the house's walls, rooms and openings.
 * Most tests start from DrawRoom's closed four-wall room and pick a wall with Select, and later
 * menu and bar actions act on that selection. Every small lookup uses Single, so a test fails
 * outright if a control, item, wall or door is missing or duplicated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CXMTDOOR;
using ScenseBase;
using Xunit;

namespace ElteRel.Tests
{
    /// <summary>
    /// The editing jobs driven as the program drives them: mouse and key
    /// events on the panel, the context menu, the option bar and the element bar WallOperate and
    /// the Scene put on it.
    /// </summary>
    public class WallEditJobTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// fixture, and Dispose releases it after that test.
        /// </summary>
        private readonly PlanFixture m_plan = new PlanFixture();

        public void Dispose()
        {
            m_plan.Dispose();
        }

        // A 4000 × 3000 room of 240 mm outer walls; a right click then leaves the drawing tool.
        private void DrawRoom()
        {
            // With 240 mm walls the floor of this room is 3760 × 2760 mm, 10.3776 m², the figure
            // the area asserts below start from.
            m_plan.DrawRoom(1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000);
            // The point (7000, 7000) lies outside the room, so this click hits no wall.
            m_plan.Click(7000, 7000, MouseButtons.Right);
        }

        private Wall WallAt(float x, float y)
        {
            // Single throws unless exactly one wall reports a hit other than HIT_NONE at the
            // point, so callers pass points midway along one wall, away from corners where two
            // walls meet.
            return m_plan.House.getWallList(true).Single(w => w.isHit(new PointH(x, y), 50, false).m_hitstate != HIT_STATE.HIT_NONE);
        }

        // A left click with "Operator" current, as the user selects a wall.
        private Wall Select(float x, float y)
        {
            m_plan.Click(x, y);
            // This fails unless the click left exactly one wall selected.
            return m_plan.House.getWallList(true).Single(w => w.isSelected());
        }

        // Press at (x, y), move to (tx, ty) with the left button held, release there.
        private void Drag(float x, float y, float tx, float ty)
        {
            m_plan.Panel.Drag(PlanFixture.Px(x), PlanFixture.Px(y), PlanFixture.Px(tx), PlanFixture.Px(ty));
        }

        private static IEnumerable<Control> All(Control c)
        {
            // Walks depth-first over every descendant, each control before its own children; c
            // itself is not included.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        private void MenuItem(string text)
        {
            // The item's text must match exactly, and PerformClick raises the item's Click event
            // as a user's choice would.
            m_plan.Panel.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        private IEnumerable<TextBox> VisibleBoxes()
        {
            // Only direct children of the panel are searched, and hidden boxes are skipped, so
            // counts reflect what is shown.
            return m_plan.Panel.Controls.OfType<TextBox>().Where(t => t.Visible);
        }

        private void OptionButton(string text)
        {
            // Requires exactly one ShowOption anywhere under the panel and exactly one item with
            // that text on it.
            All(m_plan.Panel).OfType<ShowOption>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
        }

        private DOOR Door()
        {
            // Each opening test here expects exactly one door object in the house.
            return m_plan.House.getObjList("door").Cast<DOOR>().Single();
        }

        [Fact]
        public void ClickOnWallBodySelectsItAndFillsElementBar()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            Assert.Same(WallAt(3000, 1000), top);
            // Y_N_Kuan must read 240 and Y_N_Sheng 4000, the top wall's run from x 1000 to x 5000.
            Assert.Equal(240, m_plan.Scene.New_ClickMessage.Y_N_Kuan);
            Assert.Equal(4000, m_plan.Scene.New_ClickMessage.Y_N_Sheng, 1);
            // The element bar is found as the parent of its PropertyGrid.
            Control bar = All(m_plan.Panel).OfType<PropertyGrid>().Single().Parent;
            Assert.True(bar.Visible);
            // Next to the wall, not over it nor over the option bar, so both can still be clicked.
            Assert.False(bar.Bounds.Contains(PlanFixture.Px(3000), PlanFixture.Px(1000)));
            Assert.False(bar.Bounds.IntersectsWith(All(m_plan.Panel).OfType<ShowOption>().Single().Bounds));
        }

        [Fact]
        public void ElementBarOkAppliesThickness()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // The new width goes into the click message first; the bar's "确定" button then applies
            // it to the selected wall.
            m_plan.Scene.New_ClickMessage.Y_N_Kuan = 360;
            All(m_plan.Panel).OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            // The faces are rebuilt 180 either side of the centre line, and the floor shrinks to
            // 3760 × 2700 mm.
            Assert.Equal(360, Math.Abs(top.getstart1point().Y - top.getstart2point().Y), 1);
            // The inner face moves from y 1120 to 1180, so the depth is 3000 − 180 − 120 = 2700,
            // and 3.76 × 2.7 = 10.152 m².
            Assert.Equal(10.152f, ((Room)m_plan.House.getRoomList().Single()).getground().areal, 3);
        }

        [Fact]
        public void BodyDragMovesWallAndItsOpening()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // The big opening is made first so the drag can also check that it moves with its
            // wall.
            MenuItem("开口");
            // The press lands on the wall body at mid-length rather than at an end, so the whole
            // wall moves 200 up.
            Drag(3000, 1000, 3000, 800);
            Assert.Equal(800, top.getStartpoint().Y);
            Assert.Equal(800, top.getEndpoint().Y);
            DOOR door = Door();
            Assert.Same(top, door.getWall());
            Assert.Equal(800, door.Center.Y, 1);
            Assert.Equal(800, door.startPt.Y, 1);
            // The room grows to 4000 × 3200: its floor is 3760 × 2960 mm.
            Assert.Equal(11.1296f, m_plan.Scene.m_Areal, 3);
        }

        [Fact]
        public void DraggingFreeEndMovesThatEnd()
        {
            // This is a two-segment open chain. No room closes, so (1000, 1000) is a free end
            // joined to no other wall.
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            m_plan.Click(3000, 1000);
            m_plan.Click(3000, 3000);
            // The right click at the last point ends the chain; the second right click leaves the
            // tool.
            m_plan.Click(3000, 3000, MouseButtons.Right);
            m_plan.Click(7000, 7000, MouseButtons.Right);
            Wall first = WallAt(2000, 1000);
            // Only the start moves with the free end; the far end must stay at x 3000.
            Drag(1000, 1000, 600, 1000);
            Assert.Equal(600, first.getStartpoint().X, 1);
            Assert.Equal(3000, first.getEndpoint().X, 1);
        }

        [Fact]
        public void TypingNeighbourLengthMovesSelectedWall()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // The right wall runs from y 1000 to y 4000, so it is 3000 mm long.
            Wall right = WallAt(5000, 2500);
            TextBox box = right.m_textline.showtxt;
            box.Text = "2000";
            // Entering 2000 for the neighbour's length moves the selected top wall to y 2000,
            // which is 4000 − 2000.
            box.PressEnter();
            Assert.Equal(2000, top.getStartpoint().Y, 1);
            Assert.Equal(2000, top.getEndpoint().Y, 1);
        }

        [Fact]
        public void LengthBoxesRefuseTextThatIsNoNumber()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            TextBox box = WallAt(5000, 2500).m_textline.showtxt;
            box.Text = "abc";
            // Refused text must leave the geometry as it was; the asserts at the end cover both
            // kinds of box.
            m_plan.AnsweringOk(box.PressEnter);
            // The face boxes shown when drawing along the inner side.
            m_plan.Scene.m_WallDrawType = 1;
            // The wall is selected again after the draw type changes, so the face boxes replace
            // the ones shown before.
            Select(3000, 1000);
            // ToList takes a fixed list of the boxes before any of them is edited.
            foreach (TextBox face in VisibleBoxes().ToList())
            {
                face.Text = "";
                m_plan.AnsweringOk(face.PressEnter);
            }
            // Empty text is refused too, so the top wall stays at y 1000.
            Assert.Equal(1000, top.getStartpoint().Y, 1);
            Assert.Equal(1000, top.getEndpoint().Y, 1);
        }

        [Fact]
        public void LengthBoxesGoWithTheSelection()
        {
            DrawRoom();
            Select(3000, 1000);
            // Two length boxes appear for the selected wall.
            Assert.Equal(2, VisibleBoxes().Count());
            // The point (3000, 2500) is inside the room and clear of every wall, so this click
            // deselects.
            m_plan.Click(3000, 2500);
            Assert.Empty(VisibleBoxes());
            Select(3000, 1000);
            m_plan.AnsweringOk(() => MenuItem("删除"));
            // After the wall is deleted, no box stays behind for it.
            Assert.Empty(VisibleBoxes());
        }

        [Fact]
        public void ArcFacesLieHalfItsWidthFromTheCentreArc()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            m_plan.Scene.New_ClickMessage.Y_N_Kuan = 360;
            // Width and type are set together, so one press of "确定" applies both.
            m_plan.Scene.New_ClickMessage.N_WallType = "Wall_Arc";
            All(m_plan.Panel).OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            PointH c = new PointH(top.N_ArcPoint.N_RCenterPT.X, top.N_ArcPoint.N_RCenterPT.Y);
            foreach (PointH p in new[] { top.getstart1point(), top.getstart2point(), top.getend1point(), top.getend2point() })
            {
                // Each face corner must lie 180 mm, half the 360 width, off the arc radius
                // measured from the arc centre; precision 0 rounds the difference.
                Assert.Equal(180, Math.Abs(CalTool.GetLineLength(p, c) - top.N_ArcPoint.N_Radius), 0);
            }
        }

        [Fact]
        public void DistanceBoxRefusesTextThatIsNoNumber()
        {
            DrawRoom();
            // This free-standing wall is drawn inside the room, from (2000, 2500) to (4000, 2500),
            // clear of the room's walls.
            m_plan.Command("createGuWall");
            m_plan.Click(2000, 2500);
            m_plan.Click(4000, 2500);
            m_plan.Click(4000, 2500, MouseButtons.Right);
            m_plan.Click(7000, 7000, MouseButtons.Right);
            Wall alone = Select(3000, 2500);
            // textlen_1 is reached through the scene by the operator name "WallOperate".
            TextBox box = ((WallOperate)m_plan.Scene.getOperateror("WallOperate")).textlen_1.showtxt;
            box.Text = "abc";
            m_plan.AnsweringOk(box.PressEnter);
            // The start point must not move after the refused text.
            Assert.Equal(2000, alone.getStartpoint().X, 1);
            Assert.Equal(2500, alone.getStartpoint().Y, 1);
        }

        [Fact]
        public void ArrowKeyNudgesSelectedWall()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // One press of Up moves the wall 1 mm toward smaller y, from 1000 to 999, and both
            // ends move alike.
            m_plan.Panel.Press(Keys.Up);
            Assert.Equal(999, top.getStartpoint().Y, 1);
            Assert.Equal(999, top.getEndpoint().Y, 1);
        }

        [Fact]
        public void DeleteConfirmedRemovesWallAndRoom()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            m_plan.AnsweringOk(() => MenuItem("删除"));
            // With one wall gone the loop is open: three walls remain, and the room and its floor
            // are dropped.
            Assert.DoesNotContain(top, m_plan.House.getWallList(true));
            Assert.Equal(3, m_plan.House.getWallList(true).Count);
            Assert.Empty(m_plan.House.getRoomList());
            Assert.Empty(m_plan.House.getObjList("floor"));
        }

        [Fact]
        public void BreakAddsHiddenThirdOpeningCutOnTheWall()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // On a 4000 mm wall the cut is 4000 / 3 ≈ 1333.3 wide and centred on the midpoint
            // 3000, so its start lies at 3000 − 666.7 ≈ 2333.3.
            MenuItem("打断");
            DOOR door = Door();
            Assert.Same(top, door.getWall());
            Assert.False(door.visible);
            Assert.Equal(4000f / 3, door.Doorwidth, 1);
            // The start cut is the one nearer the wall start, on the centre line; the face cuts
            // lie on the two faces.
            Assert.Equal(3000 - 2000f / 3, door.startPt.X, 1);
            Assert.Equal(1000, door.startPt.Y, 1);
            // The face cuts sit 120 mm, half the 240 width, either side of the centre line at y
            // 1000, giving 880 and 1120; OrderBy keeps the check independent of which face comes
            // first.
            Assert.Equal(new float[] { 880, 1120 }, new[] { door.getstart1point().Y, door.getstart2point().Y }.OrderBy(y => y));
        }

        [Fact]
        public void RightClickMenuActsOnTheSelectedWall()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // The menu is reached by right clicking on the selected wall, and the asserts check
            // that its items act on that wall.
            m_plan.Click(3000, 1000, MouseButtons.Right);
            MenuItem("打断");
            Assert.Same(top, Door().getWall());
            m_plan.Click(3000, 1000, MouseButtons.Right);
            // The form opened by "属性" gets 400 in its first text box before its "确定" button is
            // pressed; the wall width must then read 400.
            m_plan.Answering(f =>
            {
                f.Controls.OfType<TextBox>().First().Text = "400";
                f.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            }, () => MenuItem("属性"));
            Assert.Equal(400, top.wallwidth);
        }

        [Fact]
        public void BigBreakAddsVisibleOpeningSpanningClearLength()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            MenuItem("开口");
            DOOR door = Door();
            Assert.Same(top, door.getWall());
            Assert.True(door.visible);
            // The opening spans the clear length between the neighbours' inner faces: 4000 − 120 −
            // 120 = 3760.
            Assert.Equal(3760, door.Doorwidth, 1);
        }

        [Fact]
        public void SplitButtonSplitsSelectedWallAtMidpoint()
        {
            DrawRoom();
            Select(3000, 1000);
            // The split falls at x 3000, the midpoint of the run from 1000 to 5000.
            OptionButton("拆分");
            // The halves are found as the walls lying on y 1000; one must end and the other start
            // at x 3000.
            List<Wall> halves = m_plan.House.getWallList(true).Where(w => w.getStartpoint().Y == 1000 && w.getEndpoint().Y == 1000).ToList();
            Assert.Equal(2, halves.Count);
            // Four walls become five, and the room must hold all five as its walls.
            Assert.Equal(5, m_plan.House.getWallList(true).Count);
            Assert.Contains(halves, w => w.getEndpoint().X == 3000);
            Assert.Contains(halves, w => w.getStartpoint().X == 3000);
            Assert.Equal(5, ((Room)m_plan.House.getRoomList().Single()).getwalls().Count);
        }

        [Fact]
        public void LockIsSavedWithTheWall()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            OptionButton("锁定");
            // The saved element must carry "1" in its "lock" attribute.
            XmlElement e = (XmlElement)top.savetoxml(new XmlDocument());
            Assert.Equal("1", e.GetAttribute("lock"));
        }

        [Fact]
        public void SplitAndLockLeaveTheWallAloneOnceDeselected()
        {
            DrawRoom();
            Wall top = Select(3000, 1000);
            // Deselecting first leaves the option buttons and the Edit menu's lock item below with
            // no selected wall.
            m_plan.Click(3000, 2500);
            OptionButton("拆分");
            OptionButton("锁定");
            // The "锁定" item under the form's "编辑" menu is a second way to lock.
            m_plan.Form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "编辑").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "锁定").PerformClick();
            // Nothing changes: four walls remain and the lock attribute reads "0".
            Assert.Equal(4, m_plan.House.getWallList(true).Count);
            Assert.Equal("0", ((XmlElement)top.savetoxml(new XmlDocument())).GetAttribute("lock"));
        }

        [Fact]
        public void RecalDropsZeroLengthWall()
        {
            // New_ReCalAllData deletes while it walks getWallList(true), which must be a copy.
            DrawRoom();
            // A wall made without points has zero length.
            Wall stray = new Wall(m_plan.Scene, "wall");
            // The wall is added straight through the scene rather than drawn.
            m_plan.Scene.addObject(stray, false);
            m_plan.Command("recal");
            // recal must remove the stray wall while keeping the four room walls and the room.
            Assert.Equal(4, m_plan.House.getWallList(true).Count);
            Assert.DoesNotContain(stray, m_plan.House.getWallList(true));
            Assert.Single(m_plan.House.getRoomList());
        }

        [Fact]
        public void ReadOldFileBuildsWallsAndRoom()
        {
            float[] xy = { 1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000 };
            // Each step takes one corner as start and the next as end; with i = 6, (i + 2) % 8
            // wraps back to (1000, 1000) and closes the loop.
            for (int i = 0; i < 8; i += 2)
            {
                m_plan.Scene.VALLELIA_OldObjData.Walls.Add(new OldWallDT
                {
                    StartPT = new System.Drawing.PointF(xy[i], xy[i + 1]),
                    EndtPT = new System.Drawing.PointF(xy[(i + 2) % 8], xy[(i + 3) % 8]),
                    WallWidth = 240,
                    WallHeight = 2800,
                    ClassName = "wall"
                });
            }
            m_plan.Command("ReadOldFile");
            Assert.Equal(4, m_plan.House.getWallList(true).Count);
            Room room = (Room)m_plan.House.getRoomList().Single();
            // This is the same 240 mm room as drawn, so the floor is again 10.3776 m².
            Assert.Equal(10.3776f, room.getground().areal, 3);
        }

        [Fact]
        public void CalSignMarksEndsJoinedToLowerWall()
        {
            DrawRoom();
            // The left wall is lowered to 1000 mm while the others keep their drawn height.
            WallAt(1000, 2500).wallheight = 1000;
            m_plan.Scene.getOperateror("WallOperate").New_CalData("CalSign");
            // In DrawRoom's corner order the top wall starts at the left wall's corner and must
            // read 1, the bottom wall ends there and must read 2, and the right wall meets no
            // lowered wall and must read 0.
            Assert.Equal(1, WallAt(3000, 1000).N_Sign_Shang);
            Assert.Equal(2, WallAt(3000, 4000).N_Sign_Shang);
            Assert.Equal(0, WallAt(5000, 2500).N_Sign_Shang);
        }
    }
}
