/*
 * Checks the geometry helpers against numbers worked out by hand: PointH value equality and
 * cloning, the CalTool line functions, CalToolArc's three-point arc fit and cal's polygon area.
 * Most checks allow a small tolerance, since the helpers compute in float.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ScenseBase;
using Xunit;

namespace ElteRel.Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// Rounds both coordinates to three decimals, so float error from the trigonometry doesn't
        /// fail a check.
        /// </summary>
        private static void AssertPoint(float x, float y, PointH p)
        {
            Assert.Equal(x, p.X, 3);
            Assert.Equal(y, p.Y, 3);
        }

        // PointH

        [Fact]
        public void PointH_EqualityIsByValueAndNullSafe()
        {
            // The second comparison differs by only 0.001, so any tolerance in equality is below
            // that. Contains passes only because Equals compares values, since the list holds a
            // different object.
            PointH a = new PointH(1.5f, -2f);
            PointH none = null;
            Assert.True(a == new PointH(1.5f, -2f));
            Assert.True(a != new PointH(1.5f, -2.001f));
            Assert.False(a == none);
            Assert.True(a != none);
            Assert.True(none == null);
            Assert.Contains(new PointH(1.5f, -2f), new List<PointH> { new PointH(0, 0), a });
        }

        [Fact]
        public void PointH_CloneIsIndependentAndKeepsArcFlag()
        {
            PointH arc = new PointH(1, 2, PointHType.POINT_ARC);
            arc.N_Radius = 50;
            PointH copy = arc.Clone();
            copy.X = 9;
            Assert.Equal(PointHType.POINT_ARC, copy.N_PointType);
            Assert.Equal(50f, copy.N_Radius);
            Assert.Equal(1f, arc.X);
        }

        // CalTool

        [Theory]
        [InlineData(100, 0, 0)]
        [InlineData(100, -100, 45)]
        [InlineData(-100, -100, 135)]
        [InlineData(-100, 100, 225)]
        [InlineData(100, 100, 315)]
        [InlineData(0, 100, 270)]
        public void GetLineAngle_IsCounterClockwiseWithYUp(float x, float y, double degrees)
        {
            // Radians from +X, counter-clockwise with Y up: (100, -100) is 45° because negative Y
            // is up, and (0, 100) is 270° rather than -90°.
            float ang = CalTool.GetLineAngle(new PointH(0, 0), new PointH(x, y));
            Assert.Equal(degrees * Math.PI / 180, ang, 5);
        }

        [Fact]
        public void Get2LineCrossPt_CrossesInfiniteLines()
        {
            PointH cross = null;
            // The crossing (130, 0) lies past the first segment's end at 100 and outside the
            // second's span of -50 to -40, so with true the lines are treated as endless.
            Assert.True(CalTool.Get2LineCrossPt(new PointH(0, 0), new PointH(100, 0),
                new PointH(130, -50), new PointH(130, -40), true, ref cross));
            Assert.Equal(new PointH(130, 0), cross);
            Assert.True(CalTool.Get2LineCrossPt(new PointH(0, 0), new PointH(10, 10),
                new PointH(0, 10), new PointH(10, 0), true, ref cross));
            AssertPoint(5, 5, cross);
        }

        [Fact]
        public void Get2LineCrossPt_ParallelLeavesOutputUntouched()
        {
            PointH before = new PointH(7, 7);
            PointH cross = before;
            Assert.False(CalTool.Get2LineCrossPt(new PointH(0, 0), new PointH(100, 100),
                new PointH(0, 10), new PointH(50, 60), true, ref cross));
            Assert.Same(before, cross);
            Assert.Equal(new PointH(7, 7), cross);
        }

        [Fact]
        public void Get2LineCrossPt_OutputMayAlsoBeAnInput()
        {
            PointH p = new PointH(30, 50);
            PointH input = p;
            // p is both the second line's end and the output. The crossing is computed from (30,
            // 50), then a new object is assigned, so the instance still held in input keeps (30,
            // 50).
            Assert.True(CalTool.Get2LineCrossPt(new PointH(0, 0), new PointH(100, 0),
                new PointH(30, -50), p, true, ref p));
            Assert.Equal(new PointH(30, 0), p);
            Assert.Equal(new PointH(30, 50), input);
        }

        [Fact]
        public void GetClosePt_ProjectsOntoLineOrSegment()
        {
            PointH a = new PointH(0, 0), b = new PointH(100, 0);
            float dist = 1000;
            // With true the foot may lie past the end, at (150, 0). With false it is clamped to
            // (100, 0), and dist is set to √(50² + 30²) ≈ 58.31.
            Assert.Equal(new PointH(40, 0), CalTool.GetClosePt(a, b, new PointH(40, 30), true));
            Assert.Equal(new PointH(40, 0), CalTool.GetClosePt(a, b, new PointH(40, 30), false, ref dist));
            Assert.Equal(30f, dist);
            Assert.Equal(new PointH(150, 0), CalTool.GetClosePt(a, b, new PointH(150, 30), true));
            Assert.Equal(new PointH(100, 0), CalTool.GetClosePt(a, b, new PointH(150, 30), false, ref dist));
            Assert.Equal(Math.Sqrt(50 * 50 + 30 * 30), dist, 3);
            CalTool.GetClosePt(a, b, new PointH(60, 0), false, ref dist);
            Assert.Equal(0f, dist);
        }

        [Fact]
        public void Get_PointMovePoint_MovesTowardSecondPoint()
        {
            PointH a = new PointH(10, 10), b = new PointH(10, 110);
            // Moves a by 30 toward b, so (10, 10) goes to (10, 40); a negative distance moves
            // away, to (10, -20). The ref overload gives only the offset, (0, 30).
            Assert.Equal(new PointH(10, 40), CalTool.Get_PointMovePoint(a, b, 30f));
            Assert.Equal(new PointH(10, -20), CalTool.Get_PointMovePoint(a, b, -30.0));
            Assert.Equal(new PointF(10, 40), CalTool.Get_PointMovePoint(new PointF(10, 10), b, 30f));
            float dx = 0, dy = 0;
            CalTool.Get_PointMovePoint(a, b, 30f, ref dx, ref dy);
            Assert.Equal(0f, dx);
            Assert.Equal(30f, dy);
        }

        [Fact]
        public void Cal_LineCenterPoint_IsFaceOffsetVector()
        {
            // The result is an offset vector, not a point on the line: perpendicular to
            // (0,0)→(100,0), 300 long, pointing to negative Y.
            PointF r = CalTool.Cal_LineCenterPoint(new PointH(0, 0), new PointH(100, 0), 300);
            Assert.Equal(0f, r.X);
            Assert.Equal(-300f, r.Y);
        }

        // CalToolArc

        [Theory]
        [InlineData(-50, 180)]
        [InlineData(50, -180)]
        public void SetOutCricle_FitsHalfCircle(float arcY, float sweep)
        {
            // An arc point at (50, ±50) over the chord (0,0)→(100,0) gives a half circle centred
            // at (50, 0) with radius 50. It starts at 180° and sweeps 180° or -180° by side, and
            // the arc point itself stays put.
            PointH arc = new PointH(50, arcY, PointHType.POINT_ARC);
            CalToolArc.SetOutCricle(arc, new PointH(0, 0), new PointH(100, 0));
            Assert.Equal(50f, arc.N_RCenterPT.X, 3);
            Assert.Equal(0f, arc.N_RCenterPT.Y, 3);
            Assert.Equal(50f, arc.N_Radius, 3);
            Assert.Equal(180f, arc.N_StartAng, 3);
            Assert.Equal(sweep, arc.N_EndAng, 3);
            Assert.Equal(new PointH(50, arcY), arc);
        }

        [Fact]
        public void SetOutCricle_CollinearGivesNoRadius()
        {
            PointH arc = new PointH(50, 0, PointHType.POINT_ARC);
            CalToolArc.SetOutCricle(arc, new PointH(0, 0), new PointH(100, 0));
            Assert.Equal(0f, arc.N_Radius);
        }

        // cal

        [Fact]
        public void CalAreal_OfRectangle()
        {
            // Shoelace area of a 4000 × 3000 rectangle: 12,000,000, in square input units.
            List<PointH> pts = new List<PointH>
            {
                new PointH(0, 0), new PointH(4000, 0), new PointH(4000, 3000), new PointH(0, 3000)
            };
            Assert.Equal(12000000f, cal.CalAreal(pts));
        }
    }
}
