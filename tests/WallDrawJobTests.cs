/*
 * Draws walls and rooms on a live MainForm through commands, pixel clicks and keys, then reads
 * back the house's walls, rooms and status text. Clicks are given in millimetres and converted by
 * PlanFixture, and positions are checked to the nearest millimetre.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ScenseBase;
using Xunit;

namespace ElteRel.Tests
{
    /// <summary>
    /// The drawing jobs (walls, typed rooms, standalone walls, typed lengths and angles, the
    /// create-wall form) and the rules they rest on, driven by mouse and key events on the panel.
    /// </summary>
    public class WallDrawJobTests : System.IDisposable
    {
        private readonly PlanFixture m_plan = new PlanFixture();

        public void Dispose()
        {
            m_plan.Dispose();
        }

        /// <summary>
        /// A fresh array on every read, so indexes follow the house's wall order at that moment.
        /// </summary>
        private Wall[] Walls
        {
            get { return m_plan.House.getWallList(true).ToArray(); }
        }

        // Opens 按长度角度画墙, fills length and angle and presses 确定.
        private void SubmitCreateWallForm(float length, float degrees)
        {
            // The command creates the form that WallOperate holds, and the using block disposes it
            // after 确定.
            m_plan.Command("fromcreatewall");
            using (FormCreateWall form = ((WallOperate)m_plan.Scene.getOperateror("WallOperate")).m_fromCreateWall)
            {
                form.set(length, degrees);
                form.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            }
        }

        /// <summary>
        /// Precision 0 rounds to whole millimetres, which absorbs float error.
        /// </summary>
        private static void AssertAt(float x, float y, PointH p)
        {
            Assert.Equal(x, p.X, 0);
            Assert.Equal(y, p.Y, 0);
        }

        [Fact]
        public void ClickedPixelReachesOperateAsModelPoint()
        {
            m_plan.Command("createOutWall");
            // Pixels map back as (px − 60) × 20: x 110 → 1000, x 310 → 5000, y 160 → 2000.
            foreach (int x in new[] { 110, 310 })
            {
                m_plan.Panel.MoveTo(x, 160);
                m_plan.Panel.Down(x, 160);
            }
            AssertAt(1000, 2000, Walls.Single().getStartpoint());
            AssertAt(5000, 2000, Walls.Single().getEndpoint());
        }

        [Fact]
        public void SceneHitGivesPointOnEndBodyOnMiddleNullOnSpace()
        {
            m_plan.DrawRoom(1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000);
            // With tolerance 50, a wall end gives HIT_POINT, a wall's middle gives HIT_BODY, and
            // the middle of the room gives no hit at all.
            Assert.Equal(HIT_STATE.HIT_POINT, m_plan.Scene.isHit(new PointH(5000, 1000), 50, false).m_hitstate);
            Assert.Equal(HIT_STATE.HIT_BODY, m_plan.Scene.isHit(new PointH(3000, 1000), 50, false).m_hitstate);
            Assert.Null(m_plan.Scene.isHit(new PointH(3000, 2500), 50, false));
        }

        [Fact]
        public void SwitchingToWallOperateGivesPanelItsMenu()
        {
            Assert.Null(m_plan.Panel.ContextMenuStrip);
            m_plan.Command("createOutWall");
            Assert.Contains("删除", m_plan.Panel.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
        }

        [Fact]
        public void InnerWallsAreThinAndStyleSwitchesWhileDrawing()
        {
            m_plan.Command("createInWall");
            m_plan.Click(1000, 1000);
            m_plan.Click(4000, 1000);
            // Switching style mid-chain affects only the walls drawn after it: 120 for inner, 240
            // for outer, then 120 again.
            m_plan.Command("outwall");
            m_plan.Click(4000, 3000);
            m_plan.Command("inwall");
            m_plan.Click(1000, 3000);
            Assert.Equal(new float[] { 120, 240, 120 }, Walls.Select(w => w.wallwidth));
        }

        [Theory]
        [InlineData("矩形房间", 3000, 4000, 0, 0, 4, 10.3776)]     // 3760 × 2760 inside
        [InlineData("L形房间", 4000, 2000, 4000, 2000, 6, 10.1376)] // 3760 × 1760 + 1760 × 2000
        public void TypedRoomIsPlacedWhereClicked(string type, float a, float b, float c, float d, int walls, double areal)
        {
            // Sizes are outside dimensions and the inside is 240 less each way, so 3000 × 4000
            // gives 2760 × 3760. The click at (6000, 5000) places the room.
            m_plan.Form.CreateRoom(type, a, b, c, d);
            m_plan.Click(6000, 5000);
            Assert.Equal(walls, Walls.Length);
            Room room = (Room)m_plan.House.getRoomList().Single();
            Assert.Equal(areal, room.getground().areal, 3);
        }

        [Fact]
        public void StandaloneWallMakesNoRoom()
        {
            m_plan.Command("createGuWall");
            m_plan.Click(1000, 1000);
            m_plan.Click(4000, 1000);
            Assert.Equal(WallType.CYNENOR_WALLTYPE_ALONEWALL, Walls.Single().N_WallType);
            Assert.Empty(m_plan.House.getRoomList());
        }

        [Fact]
        public void StandaloneClickWithNoSnappedPointEndsDrawing()
        {
            m_plan.Command("createGuWall");
            m_plan.Click(1000, 1000);
            m_plan.Click(4000, 1000);
            // A press with no move before it has no snapped point and ends the chain. After Escape
            // the same kind of press also ends it, so only the first wall exists.
            m_plan.Panel.Down(PlanFixture.Px(4000), PlanFixture.Px(1000));
            m_plan.Command("createGuWall");
            m_plan.Click(1000, 3000);
            m_plan.Panel.MoveTo(PlanFixture.Px(4000), PlanFixture.Px(3000));
            m_plan.Panel.Press(Keys.Escape);
            m_plan.Panel.Down(PlanFixture.Px(4000), PlanFixture.Px(3000));
            Assert.Single(Walls);
        }

        [Fact]
        public void RightClickEndsChainKeepsWallsAndRearms()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            m_plan.Click(4000, 1000);
            m_plan.Click(4000, 3000);
            // The right click adds no wall to (1000, 3000). The next click starts a new chain, so
            // the third wall begins at 6000 and the open chain makes no room.
            m_plan.Click(1000, 3000, MouseButtons.Right);
            m_plan.Click(6000, 1000);
            m_plan.Click(8000, 1000);
            Assert.Equal(3, Walls.Length);
            AssertAt(6000, 1000, Walls[2].getStartpoint());
            Assert.Empty(m_plan.House.getRoomList());
        }

        [Fact]
        public void EscapeDropsTheWallBeingDrawn()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            m_plan.Click(4000, 1000);
            m_plan.Panel.MoveTo(PlanFixture.Px(4000), PlanFixture.Px(3000));
            // Escape drops the pending wall to (4000, 3000), so the next click only starts a new
            // chain.
            m_plan.Panel.Press(Keys.Escape);
            m_plan.Click(4000, 3000);
            Assert.Single(Walls);
        }

        [Fact]
        public void EscapeBeforeTheFirstMoveDropsTheWall()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            m_plan.Panel.Press(Keys.Escape);
            Assert.Empty(Walls);
        }

        [Fact]
        public void DigitOpensLengthBoxAndEnterCommitsTypedLength()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            // From (1000, 1000) the pointer is 1200 right and 1600 down, a unit direction of (0.6,
            // 0.8), so 3000 along it ends at (2800, 3400).
            m_plan.Panel.MoveTo(PlanFixture.Px(2200), PlanFixture.Px(2600)); // direction (0.6, 0.8)
            m_plan.Panel.Press(Keys.D3);
            // The length box is the visible TextBox that isn't the angle box.
            TextBox box = m_plan.Panel.Controls.OfType<TextBox>().Single(t => t.Visible && t != m_plan.Scene.New_ShowAng_TxtBox);
            Assert.Equal("3", box.Text);
            box.Text = "3000";
            box.PressEnter();
            AssertAt(2800, 3400, Walls.Single().getEndpoint());
        }

        [Fact]
        public void PanelTakesTheKeysBackAfterTypedLength()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            m_plan.Panel.MoveTo(PlanFixture.Px(4000), PlanFixture.Px(1000));
            m_plan.Panel.Press(Keys.D3);
            TextBox box = m_plan.Panel.Controls.OfType<TextBox>().Single(t => t.Visible && t != m_plan.Scene.New_ShowAng_TxtBox);
            Assert.True(box.Focused);
            box.Text = "3000";
            box.PressEnter();
            // The wall tool focuses the panel on the next move, so the next wall's keys reach it.
            m_plan.Panel.MoveTo(PlanFixture.Px(4000), PlanFixture.Px(3000));
            Assert.True(m_plan.Panel.Focused);
        }

        [Fact]
        public void TypedAngleTurnsNextWallFromPreviousKeepingLength()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 5000);
            m_plan.Click(4000, 5000);
            // The first wall runs along +X. The pointer is 1000 across and 2000 down, √5 × 1000 ≈
            // 2236 at about 63°. Typing 90 keeps 2236 and turns the wall square to the first, so X
            // stays 4000 and Y moves 2236 in either direction.
            m_plan.Panel.MoveTo(PlanFixture.Px(5000), PlanFixture.Px(7000)); // 2236 long, 63° below it
            m_plan.Panel.Press(Keys.Space);
            TextBox box = m_plan.Scene.New_ShowAng_TxtBox;
            Assert.True(box.Focused);
            box.Text = "90";
            box.PressEnter();
            Wall w = Walls[1];
            Assert.Equal(4000, w.getEndpoint().X, 0);
            Assert.Equal(Math.Sqrt(5) * 1000, Math.Abs(w.getEndpoint().Y - 5000), 0);
        }

        [Fact]
        public void CreateWallFormAddsWallOfTypedLengthAndAngle()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 5000);
            m_plan.Command("fromcreatewall");
            FormCreateWall form = ((WallOperate)m_plan.Scene.getOperateror("WallOperate")).m_fromCreateWall;
            try
            {
                TextBox[] boxes = form.Controls.OfType<TextBox>().ToArray();
                // Length 3000 at 90° from (1000, 5000) ends at (1000, 2000), because 90° points to
                // smaller Y.
                boxes[0].Text = "3000";
                boxes[1].Text = "90";
                form.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
                AssertAt(1000, 2000, Walls.Single().getEndpoint());
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void CreateWallFormEndingOnParallelWallAddsNothingYet()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(3000, 1000);
            m_plan.Click(7000, 1000);
            // A right click on the last point ends the first chain at (7000, 1000).
            m_plan.Click(7000, 1000, MouseButtons.Right);
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            // Length 3000 at 0° from (1000, 1000) ends at (4000, 1000), on the existing wall in
            // the same line, and no wall is added.
            SubmitCreateWallForm(3000, 0);
            Assert.Single(Walls);
        }

        [Fact]
        public void CreateWallFormDoesNothingWithNoChain()
        {
            // With no chain started there is no start point, so the form adds nothing.
            SubmitCreateWallForm(3000, 90);
            Assert.Empty(Walls);
        }

        [Fact]
        public void TwoRoomsDrawnByClicksShowTheBuiltAreaOfTheirOutline()
        {
            m_plan.DrawRoom(1000, 1000, 7000, 1000, 7000, 6000, 1000, 6000);
            m_plan.Command("createOutWall");
            m_plan.Click(7000, 1000);
            m_plan.Click(11000, 1000);
            m_plan.Click(11000, 6000);
            // Ending at (7000, 6000), a corner of the first room, closes the second room without
            // going back to (7000, 1000).
            m_plan.Click(7000, 6000);
            Assert.Equal(2, m_plan.House.getRoomList().Count);
            // The outer faces enclose 10240 × 5240 mm.
            string status = m_plan.Form.Controls.OfType<StatusStrip>().Single().Items[0].Text;
            // With 240 mm walls the outer faces run from 880 to 11120 in X and from 880 to 6120 in
            // Y; 10240 × 5240 = 53,657,600 mm², shown as 53.66 m².
            Assert.Contains("建筑面积: 53.66 m²", status);
        }

        [Fact]
        public void ThickWallInLineWithThinnerOneMarksOnlyTheJoinedEnd()
        {
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 4000);
            m_plan.Click(1000, 1000);
            m_plan.Click(4000, 1000);
            m_plan.Command("inwall");
            m_plan.Click(7000, 1000);
            m_plan.Click(7000, 1000, MouseButtons.Right);
            m_plan.Command("recal");
            // Picks the horizontal outer wall, because the vertical wall starts at Y 4000 and the
            // inner wall ends at X 7000.
            Wall outer = Walls.Single(w => w.getStartpoint().Y == 1000 && w.getEndpoint().X == 4000);
            Assert.True(outer.getRightSide());
            Assert.False(outer.getLeftSide());
        }

        [Fact]
        public void ClosingWallFindsRoomPastWallBackToStart()
        {
            m_plan.DrawRoom(1000, 7000, 4000, 1000, 7000, 7000);
            m_plan.Command("createOutWall");
            m_plan.Click(7000, 7000);
            // A dangling wall from the corner (7000, 7000) to the inside point (4000, 5000), ended
            // by a right click.
            m_plan.Click(4000, 5000);
            m_plan.Click(4000, 5000, MouseButtons.Right);
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 7000);
            // The wall from (1000, 7000) to the same inside point completes the division, and the
            // room search must pass through the dangling wall to find both rooms.
            m_plan.Click(4000, 5000);
            // The triangle splits into S-A-M-E and S-E-M.
            Assert.Equal(2, m_plan.House.getRoomList().Count);
        }

        [Fact]
        public void DiagonalWallSplitsRoomIntoTwoTriangles()
        {
            m_plan.DrawRoom(1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000);
            m_plan.Command("createOutWall");
            m_plan.Click(1000, 1000);
            // A diagonal between opposite corners cuts the rectangle into two rooms.
            m_plan.Click(5000, 4000);
            Assert.Equal(2, m_plan.House.getRoomList().Count);
        }
    }
}
