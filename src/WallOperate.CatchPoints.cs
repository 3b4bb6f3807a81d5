/*
 * Handles the interactive side of drawing walls. It resets state for a freestanding wall and moves
 * a selected group of walls. It sets the current wall's end from a typed length and angle, or from
 * a snapped cursor point, and commits it into a chain. Several snapping routines pull the cursor
 * onto existing wall points, wall lines and axis guides, and store the guide coordinates in
 * m_scene.XLine and YLine. Center drawing works on getStartpoint/getEndpoint, while inside drawing
 * works on the start1/end1 corner points. m_CurWall, m_lastwall, m_CreateState and m_mouseDownpos
 * are shared by all of them. createwall only acts once newMutiToOne or OutWallnewMutiToOne has set
 * WALL_CREATE_NEXT.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using ScenseBase;
namespace ElteRel
{
    public partial class WallOperate : ScenseBase.BaseOperate
    {
		/// <summary>
		/// Clears the first point, both guide lines, the room and wall selections, the current and
		/// previous wall and their arrays. It then sets the state to Wall_Create_AloneWall_First,
		/// so the next input starts a new unconnected wall.
		/// </summary>
		public void DrawInit_AloneWall()
		{
			m_scene.YF_AddFirstPoint = null;
			m_scene.XLine = 0;
			m_scene.YLine = 0;
			m_selectrooms.Clear();
			m_curRoom = null;
			m_arraylist.Clear();
			m_close = 0;
			m_CurWall = null;
			m_curwallarray.Clear();
			m_lastwall = null;
			m_lastwallarray.Clear();
			m_LastwallFlag = 0;
			m_CreateState = WALL_CREATE_STATE.Wall_Create_AloneWall_First;
		}
		/// <summary>
		/// Moves startPt by the vector from Vectstart to Vectend. For example, Vectstart (0,0),
		/// Vectend (10,5) and startPt (100,100) give (110,105).
		/// </summary>
		public PointH CalVectorPoint(PointH Vectstart, PointH Vectend, PointH startPt)
		{
			return new PointH(startPt.X + Vectend.X - Vectstart.X, startPt.Y + Vectend.Y - Vectstart.Y);
		}
		/// <summary>
		/// Gives every wall in m_curwallarray the same reference point and target cur, then
		/// redraws. The array must hold at least one wall, because index 0 is read.
		/// </summary>
		public void RoomMoving(PointH cur)
		{
			// Each start and end point is kept once, so a corner shared by two walls counts a
			// single time in the bounding rectangle.
			List<PointH> arraymovinPoint = new List<PointH>();
			foreach(Wall tempwall in m_curwallarray)
			{
				if(!arraymovinPoint.Contains(tempwall.getStartpoint()))
				{
					arraymovinPoint.Add(tempwall.getStartpoint());
				}
				if(!arraymovinPoint.Contains(tempwall.getEndpoint()))
				{
					arraymovinPoint.Add(tempwall.getEndpoint());
				}
			}
			// Only the rectangle's width and height are used below, not its position.
			RectangleF rect = CalTool.GetPointRect(arraymovinPoint);
           
            PointH startPt = new PointH();
            // The reference is the first wall's start shifted by half the rectangle size, not the
            // rectangle's own center. For example, start (100,200) with a 400×300 rectangle gives
            // (300,350).
            startPt.X = m_curwallarray[0].getStartpoint().X + rect.Width/2;
			startPt.Y = m_curwallarray[0].getStartpoint().Y + rect.Height/2;

			foreach(Wall tempwall in m_curwallarray)
			{
				tempwall.Move(startPt,cur);
			}
			redraw();
		}
		/// <summary>
		/// Creates the length/angle form on first use, even when there is no current wall. It then
		/// shows the current wall's length and angle, and only when both of its end points are set.
		/// The cur argument is not read.
		/// </summary>
		private void wallpanelshow(PointH cur)
		{
			if(m_fromCreateWall == null)
			{
				
				m_fromCreateWall = new FormCreateWall(this);
			}
			if(m_CurWall == null)
			{
				return;
			}
			if(m_CurWall.getStartpoint()==null||m_CurWall.getEndpoint()==null)
			{
				return;
			}
            float fLength = (float)CalTool.GetLineLength(m_CurWall.getStartpoint(),m_CurWall.getEndpoint());
            // The line angle is turned from radians into degrees for display, so π/2 shows as 90.
            float fAngle = (float)(CalTool.GetLineAngle(m_CurWall.getStartpoint(), m_CurWall.getEndpoint()) * 180 / Math.PI);
            m_fromCreateWall.set(fLength, fAngle);
		}
		/// <summary>
		/// Sets the current wall's end at the given length from its start. Math.Cos and Math.Sin
		/// read angle as radians.
		/// </summary>
		public void curWallset(float length,float angle)
		{
		    // A length of zero or less leaves the wall unchanged.
		    if(length <= 0)
                return;		    

			float x = (float)(length * Math.Cos(angle));
			// Y is negated, so a positive angle gives a smaller Y. For example, length 1000 and
			// angle π/2 give an offset of about (0, -1000).
			float y = - (float)(length * Math.Sin(angle));
			// Center mode moves the center-line end from the center start. Inside mode moves end1
			// from start1 and reconnects to the previous wall. Any other draw type changes
			// nothing.
			if(m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
			{
				m_CurWall.setendPoint(new PointH(m_CurWall.getStartpoint().X + x,m_CurWall.getStartpoint().Y + y));
				m_CurWall.Fill_Center_Wall();
			}
			else if(m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_INSIDE)
			{
				m_CurWall.setend1point(new PointH(m_CurWall.getstart1point().X + x ,m_CurWall.getstart1point().Y + y));

				m_CurWall.Fill_In_Wall();
				if(m_lastwall != null)
				{
					m_CurWall.connectWall(m_lastwall,true);
				}
			}

		}
		/// <summary>
		/// Returns the point at the given distance from one, in the direction from one to two, with
		/// Y negated in the same way as curWallset.
		/// </summary>
		public PointH VALLELIA_CalWallEndPoint(PointH one,PointH two,float length)
		{
			// At zero length the result is a copy of the current wall's start, not of one, so
			// m_CurWall must not be null here.
			if(length == 0)
			{
				return new PointH(m_CurWall.getStartpoint().X,m_CurWall.getStartpoint().Y);
			}
            float fAngle = (float)CalTool.GetLineAngle(one, two);
            float newX = length *(float)(Math.Cos(fAngle));
            float newY = - length *(float)(Math.Sin(fAngle));
            return new PointH(one.X + newX,one.Y + newY);
		}
		/// <summary>
		/// Commits the current wall at the typed length and angle. If its end falls on an existing
		/// wall, the point or body selection handles it and nothing is added here. With no chain
		/// being drawn it does nothing.
		/// </summary>
		public void createwall(float length,float angle)
		{				
		    if(length <= 0 || m_CreateState != WALL_CREATE_STATE.WALL_CREATE_NEXT)
                return;
			// The typed values are applied first, so the hit test below checks the wall's new end.
			curWallset(length,angle);
			// Looks for an existing wall within a tolerance of 300 around the new end point.
			Hitinfo hinfo = m_scene.isHitWall(m_CurWall.getEndpoint(), 300,false);
			if(hinfo!=null)
			{
				if(hinfo.m_hitstate == HIT_STATE.HIT_POINT)
				{
					selectPoint(hinfo);
				}
				else if(hinfo.m_hitstate == HIT_STATE.HIT_BODY)
				{
					selectBody(hinfo);
				}
			}
			else
			{
				// Adding the wall to the house and to m_arraylist happens only when the end hits
				// nothing.
				addWall(m_CurWall);
				Add_arraylist(m_CurWall);
				if(m_scene.m_WallDrawType == (int)WALL_DRAW_TYPE.WALL_CENTER)
				{
					reCalcrossWall(m_CurWall.getStartpoint());
					m_lastwall = m_CurWall;
					// The next wall starts where the committed one ends and has zero length, ready
					// for the cursor to stretch it. It replaces the scene's temporary object.
					m_CurWall = NewWall();
					m_scene.ResetTempObject();
					m_scene.AddTempObject(m_CurWall);
					m_CurWall.setstartPoint(m_lastwall.getEndpoint());
					m_CurWall.setendPoint(m_lastwall.getEndpoint());
				}
				else
				{
					// Inside mode connects to the previous wall before m_lastwall moves on. Its
					// new wall is seeded through the end1 corner instead of the center end.
					if(m_lastwall != null)
					{
						m_CurWall.connectWall(m_lastwall,true);
					}
					m_lastwall = m_CurWall;
					m_CurWall = NewWall();
					m_scene.ResetTempObject();
					m_scene.AddTempObject(m_CurWall); 
					m_CurWall.setstart1point(m_lastwall.getend1point());
					m_CurWall.setend1point(m_lastwall.getend1point());

				}
			}
			redraw();
		}
		/// <summary>
		/// Returns cur unchanged when wall adsorption is off. Otherwise it snaps X and Y separately
		/// to wall points in range. When a wall is being drawn, it then projects the result onto
		/// the nearest wall's line.
		/// </summary>
		public PointH CatchPoint(PointH cur)
		{
			if(m_scene.AdsorptionWall == 0)
			{
				return cur;
			}
			PointH temp = new PointH();
            temp.X = cur.X;
            temp.Y = cur.Y;
            List<PointH> arrpt = new List<PointH>();
            foreach (Wall wall in m_scene.getcurhouse().getWallList(true))
            {
                // procpt is the wall's end point unless that is already recorded, and otherwise
                // its start point. It stays null when both are recorded. Only end points are ever
                // recorded.
                PointH procpt = null;
                if (!arrpt.Contains(wall.getStartpoint()))
                {
                    procpt = wall.getStartpoint();
                }
                if (!arrpt.Contains(wall.getEndpoint()))
                {
                    procpt = wall.getEndpoint();
                }
                // The snap range is 200 with no current wall, and otherwise 1.5 times its width. A
                // width of 240 gives 360.
                float weight = 200;
                if (m_CurWall != null)
                {
                    weight = m_CurWall.wallwidth * 1.5f;
                    // A candidate equal (by ==) to the current wall's own start is skipped, so the
                    // wall does not snap to its anchor.
                    if (m_CurWall.getStartpoint() == procpt)
                    {
                        continue;
                    }
                }
                if(procpt != null)
                {
                    arrpt.Add(wall.getEndpoint());
                
                    // Later walls in range overwrite earlier ones, so the last matching wall in
                    // list order decides each axis.
                    if (Math.Abs(cur.X - procpt.X) < weight)
                    {
                        if (m_CurWall != null)
                        {
                            // X snaps only while the current wall is not vertical (its end X
                            // differs from its start X). Y below snaps only while it is not
                            // horizontal.
                            if (m_CurWall.getEndpoint().X != m_CurWall.getStartpoint().X)
                            {
                                temp.X = procpt.X;
                            }
                        }
                        else
                        {
                            temp.X = procpt.X;
                        }
                    }
                    if (Math.Abs(cur.Y - procpt.Y) < weight)
                    {
                        if (m_CurWall != null)
                        {
                            if (m_CurWall.getEndpoint().Y != m_CurWall.getStartpoint().Y)
                            {
                                temp.Y = procpt.Y;
                            }
                        }
                        else
                        {
                            temp.Y = procpt.Y;
                        }
                    }
                }
            }

            // With no wall being drawn, only the axis snapping applies.
            if (m_CurWall == null)
            {
                return temp;
            }
			PointH closept = new PointH();
			// Finds the nearest wall within 200 of the snapped point. It then replaces the point
			// with the closest point on that wall's center line.
			DrawObject dowptairr = m_scene.GetNearObject(temp,ref closept, 200, Object_Type.WALL);
			if(dowptairr != null)
			{
                Wall wall = (Wall)dowptairr;
                
                temp = CalTool.GetClosePt(wall.getStartpoint(), wall.getEndpoint(), closept, true).Clone();
            }
			return temp;
		}
		/// <summary>
		/// Draws a red 200×200 square centered on center. The graphics object is stored in m_g and
		/// disposed here along with the pen.
		/// </summary>
		public void drawX(PointH center)
		{
			m_g = m_scene.getWinGraphics();
			Pen p = new Pen(Brushes.Red,2);
			m_g.DrawRectangle(p,center.X - 100,center.Y - 100,200,200);
			p.Dispose();
			m_g.Dispose();
		}
		/// <summary>
		/// Moves into WALL_CREATE_NEXT. If cur differs from both corner points of the current wall,
		/// it sets end1 to m_scene.YF_AddFirstPoint rather than cur, rebuilds the inside wall and
		/// refreshes the form. The state changes even when cur matches a corner.
		/// </summary>
		public void OutWallnewMutiToOne(PointH cur)
		{
			m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
			if(m_CurWall.getstart1point()!=cur)
			{
				if(m_CurWall.getend1point()!=cur)
				{
					m_CurWall.m_textline.Visible = true;

					m_CurWall.m_textline.m_IsAddTxtLine = false;
			        m_CurWall.m_textline.showtxt.Visible = false;
					// The drawing panel takes focus back while the length text box stays hidden.
					m_scene.m_drawpanel.Focus();
					m_CurWall.OrathPoint(m_scene.YF_AddFirstPoint);
					m_CurWall.setend1point(m_scene.YF_AddFirstPoint);
					m_CurWall.Fill_In_Wall();
					m_CurWall.m_textline.Visible = true;
					wallpanelshow(cur);
					redraw();
				}
			}
		}
		/// <summary>
		/// The center-line counterpart of the method above. It moves into WALL_CREATE_NEXT and sets
		/// the center end to cur itself.
		/// </summary>
		public void newMutiToOne(PointH cur)
		{
			m_CreateState = WALL_CREATE_STATE.WALL_CREATE_NEXT;
			if(m_CurWall.getStartpoint()!=cur)
			{
				if(m_CurWall.getEndpoint()!=cur)
				{
					m_CurWall.m_textline.Visible = true;

                    m_CurWall.m_textline.showtxt.Visible = false;
					m_CurWall.m_textline.m_IsAddTxtLine = false;
					m_scene.m_drawpanel.Focus();
					m_CurWall.OrathPoint(cur);
					m_CurWall.setendPoint(cur);
					m_CurWall.Fill_Center_Wall();
					wallpanelshow(cur);
					redraw();
				}
			}
		}
		/// <summary>
		/// Stretches the current wall's end1 corner to cur in inside mode and leaves the creation
		/// state as it is.
		/// </summary>
		public void WallOutOneToOne(PointH cur)
		{
			if(m_CurWall.getstart1point()!=cur)
			{
				if(m_CurWall.getend1point()!=cur)
				{
                    
					m_CurWall.OrathPoint(cur);
					m_CurWall.m_textline.Visible = true;

					m_CurWall.m_textline.m_IsAddTxtLine = false;
                    m_CurWall.m_textline.showtxt.Visible = false;
					m_scene.m_drawpanel.Focus();
					m_CurWall.setend1point(cur);
					// Fill_In_Wall runs whether or not a previous wall exists.
					if(m_lastwall == null)
					{
						m_CurWall.Fill_In_Wall();
					}
					else
					{
                        m_CurWall.Fill_In_Wall();
					}
					m_CurWall.m_textline.Visible = true;
					wallpanelshow(cur);
					redraw();
				}
			}
		}
		/// <summary>
		/// Stretches the current center-line wall to cur.
		/// </summary>
		public void OneToOne(PointH cur)
		{
			if(m_CurWall.getStartpoint()!=cur)
			{
				if(m_CurWall.getEndpoint()!=cur)
				{
					m_CurWall.m_textline.Visible = true;

					m_CurWall.m_textline.showtxt.Visible = false;
					m_CurWall.m_textline.m_IsAddTxtLine = false;
					m_scene.m_drawpanel.Focus();
					m_CurWall.OrathPoint(cur);
					m_CurWall.setendPoint(cur);
					m_CurWall.Fill_Center_Wall();
					if(m_lastwall != null)
					{
						// When the new wall fails the overlap check against the previous one, the
						// method returns before the form and redraw. The end point has already
						// been moved by then.
						bool Isok = WallOverlappingWall(m_lastwall,m_CurWall,m_CurWall.getStartpoint());
						if(!Isok)
						{
							return;
						}
					}
					wallpanelshow(cur);
					redraw();
				}
			}
		}
        /// <summary>
        /// Only button releases outside room creation are handled. A right release stores the
        /// cursor position. A left release ends a point drag or a wall-body drag by setting
        /// WALL_CREATE_FINISH. Every other state is left as it is.
        /// </summary>
        public override void mouseup(MOUSE_TYPE mousetype, int x, int y)
        {
            PointH cur = new PointH(x, y);
            if (m_CreateRoom)
            {
            }
            else
            {
                if (m_CreateState == WALL_CREATE_STATE.Wall_Create_Room)
                {
                    return;
                }

                if (mousetype == MOUSE_TYPE.MOUSE_RIGHT_UP)
                {
                    m_mouserightpos = cur;
                }
                else if (mousetype == MOUSE_TYPE.MOUSE_LEFT_UP)
                {
                    if (m_CreateState == WALL_CREATE_STATE.Wall_Move_Point)
                    {
                        m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                    }
                    else if (m_CreateState == WALL_CREATE_STATE.Wall_Move_WallBody)
                    {
                        m_CreateState = WALL_CREATE_STATE.WALL_CREATE_FINISH;
                    }
                }
            }
        }

		/// <summary>
		/// In orthogonal mode, and once a mouse-down position exists, the point is passed through
		/// cal.GetOrathPoint together with a copy of that position. Otherwise pt is returned as
		/// given.
		/// </summary>
		public PointH OrathPoint(PointH pt)
		{
			
			if(m_scene.Orthogonal == 1)
			{
				if(m_mouseDownpos == null)
				{
					return pt;;
				}
                pt = cal.GetOrathPoint(m_mouseDownpos.Clone(), pt);
							
			}
			if(m_mouseDownpos != null && pt.X != m_mouseDownpos.X && pt.Y != m_mouseDownpos.Y)
			{
			}
			return pt;
		}
		/// <summary>
		/// Snaps a center-line point. Each wall not touching optionpoint can pull it onto its
		/// start, its end or its line. Axis guides taken from all those points, plus the current
		/// wall's start when iswall is true, then replace the coordinates.
		/// </summary>
		private PointH YYFCatchPoint(PointH cur,PointH optionpoint,bool iswall = true)
		{
			float weight = 200;
			PointH temp = new PointH(cur.X,cur.Y);
			List<PointH> arrpt = new List<PointH>();
			float dis = 0;
			if(m_scene.AdsorptionWall == 0)
			{
				return cur;
			}
			foreach(Wall wall in m_scene.getcurhouse().getWallList(true))
			{
                PointH p1 = wall.getStartpoint();
                PointH p2 = wall.getEndpoint();
				if(optionpoint == p1 || optionpoint == p2)
				{
					continue;
				}
				// The range is 1.5 times each wall's weight. The last wall's value is still in
				// force for the guide loop, and it stays 200 when there are no walls.
				weight = wall.getwallweight()* 1.5f;
				dis = 0;
                dis = (float)CalTool.GetLineLength(p1, cur);
                if (dis <= weight)
                {
                    temp = p1;
                }
				dis = 0;
                dis = (float)CalTool.GetLineLength(p2, cur);
				if(dis <= weight)
				{
					temp = p2;
				}
                dis = 0;
                // The closest-point test uses temp, which may already have been snapped by this
                // wall or an earlier one, not the raw cursor.
                PointH rt = CalTool.GetClosePt(p1, p2, temp, false, ref dis);
                if (dis <= weight)
                {
                    temp = rt;
                }
                if (!arrpt.Contains(p1))
                {
                    arrpt.Add(p1);
                }
                if (!arrpt.Contains(p2))
                {
                    arrpt.Add(p2);
                }
			}
            float fGuideX = 0;
			float fGuideY = 0;
			if(iswall)
			{
				// m_CurWall must be set whenever iswall is true.
				arrpt.Add(m_CurWall.getStartpoint());
			}
			foreach(PointH pth in arrpt)
			{
				// A point whose X is within the range of the cursor gives the X guide. With range
				// 360, a point at X 1000 covers cursor X from 640 to 1360.
				if(((pth.X - weight)<=cur.X)&&(pth.X +weight >= cur.X))
				{
					fGuideX = pth.X;
				}
				if(((pth.Y - weight)<=cur.Y)&&(pth.Y +weight >= cur.Y))
				{
					fGuideY = pth.Y;
				}
				// Zero stands for "no guide", so a point at exactly X 0 or Y 0 never gives one.
				// The search stops once both guides are nonzero.
				if(fGuideX != 0 && fGuideY != 0)break;
			}
			if(fGuideX != 0&&fGuideY == 0)
			{
				temp.X = fGuideX;
				temp.Y = cur.Y;
			}
			else if(fGuideX == 0&&fGuideY != 0)
			{
				temp.X = cur.X;
				temp.Y = fGuideY;
			}
			else if(fGuideX != 0&&fGuideY != 0)
			{
				temp.X = fGuideX;
				temp.Y = fGuideY;
			}
			// The guides are published for the scene, and a value of 0 clears the line.
			m_scene.XLine  = fGuideX;
			m_scene.YLine  = fGuideY;
			return temp;
		}
		/// <summary>
		/// Snaps a center-line point to the closest X and the closest Y among all wall end points
		/// and the current start. Each axis only counts when it lies strictly within length.
		/// </summary>
		private PointH YYF_CenterCatchPoint(PointH cur,float length = 200)
		{
            PointH temp = new PointH(cur.X, cur.Y);
            List<PointH> arrpt = new List<PointH>();
            if (m_CurWall != null)
            {
                arrpt.Add(m_CurWall.getStartpoint());
            }
            // With adsorption off, cur comes back without the guide lines being touched.
            if (m_scene.AdsorptionWall == 0)
            {
                return cur;
            }

            foreach (Wall wall in m_scene.getcurhouse().getWallList(true))
            {
                PointH st1 = wall.getStartpoint();
                PointH end1 = wall.getEndpoint();
                if (!arrpt.Contains(st1))
                {
                    arrpt.Add(st1);
                }
                if (!arrpt.Contains(end1))
                {
                    arrpt.Add(end1);
                }
            }
            if (arrpt.Count == 0)
            {
                m_scene.XLine = 0;
                m_scene.YLine = 0;
                return temp;
            }

            float distacnce_x = length;
            float distacnce_y = length;
            float Cross_to_x = 0;
            float Cross_to_y = 0;

            foreach (PointH pt in arrpt)
            {
                // Each axis keeps the smallest distance found. With length 200, candidate X values
                // 100 and 180 and cursor X 150, the distances are 50 and 30, so 180 wins.
                if (Math.Abs(pt.X - cur.X) < distacnce_x)
                {
                    Cross_to_x = pt.X;
                    distacnce_x = Math.Abs(pt.X - cur.X);
                }
                if (Math.Abs(pt.Y - cur.Y) < distacnce_y)
                {
                    Cross_to_y = pt.Y;
                    distacnce_y = Math.Abs(pt.Y - cur.Y);
                }
            }
            if (Cross_to_x != 0 && Cross_to_y == 0)
            {
                temp.X = Cross_to_x;
                temp.Y = cur.Y;
            }
            else if (Cross_to_x == 0 && Cross_to_y != 0)
            {
                temp.X = cur.X;
                temp.Y = Cross_to_y;
            }
            else if (Cross_to_x != 0 && Cross_to_y != 0)
            {
                temp.X = Cross_to_x;
                temp.Y = Cross_to_y;
            }
            m_scene.XLine = Cross_to_x;
            m_scene.YLine = Cross_to_y;
            return temp;
		}
        /// <summary>
        /// Hit-tests cur against each wall's four corners by exact equality, and otherwise against
        /// the wall's outline.
        /// </summary>
        private Hitinfo YYF_InHit(PointH cur)
        {
            List<Wall> arrpw = new List<Wall>();
            Hitinfo temp = null;
            foreach (Wall wall in m_scene.getcurhouse().getWallList(true))
            {
                Hitinfo info;
                arrpw.Add(wall);
                // Only the first matching corner of a wall counts. The hit records the wall's
                // center-line start or end, not the corner itself.
                if(wall.getstart1point().Equals(cur))
                {

                    info = new Hitinfo();
                    info.m_hitobject = wall;
                    info.m_hitpoint = wall.getStartpoint();
                    info.m_hitstate = HIT_STATE.HIT_POINT;
                    info.m_hithouse = m_scene.getcurhouse();
                    if (temp == null)
                    {
                        temp = info;
                    }
                    else
                    {
                        // Each new point hit is put at the head of the chain, with a copy of the
                        // previous head behind it.
                        info.m_next = temp.clong();
                        temp = info;
                    }
                }
                else if(wall.getstart2point().Equals(cur))
                {

                    info = new Hitinfo();
                    info.m_hitobject = wall;
                    info.m_hitpoint = wall.getStartpoint();
                    info.m_hitstate = HIT_STATE.HIT_POINT;
                    info.m_hithouse = m_scene.getcurhouse();
                    if (temp == null)
                    {
                        temp = info;
                    }
                    else
                    {
                        info.m_next = temp.clong();
                        temp = info;
                    }
                }
                else if (wall.getend1point().Equals(cur))
                {

                    info = new Hitinfo();
                    info.m_hitobject = wall;
                    info.m_hitpoint = wall.getEndpoint();
                    info.m_hitstate = HIT_STATE.HIT_POINT;
                    info.m_hithouse = m_scene.getcurhouse();
                    if (temp == null)
                    {
                        temp = info;
                    }
                    else
                    {
                        info.m_next = temp.clong();
                        temp = info;
                    }
                }
                else if (wall.getend2point().Equals(cur))
                {

                    info = new Hitinfo();
                    info.m_hitobject = wall;
                    info.m_hitpoint = wall.getEndpoint();
                    info.m_hitstate = HIT_STATE.HIT_POINT;
                    info.m_hithouse = m_scene.getcurhouse();
                    if (temp == null)
                    {
                        temp = info;
                    }
                    else
                    {
                        info.m_next = temp.clong();
                        temp = info;
                    }
                }
                else
                {
                    // Builds the wall's outline from its four corners, in order around the shape.
                    System.Drawing.PointF[] wpl = new System.Drawing.PointF[4];
                    wpl[0] = wall.getstart1point();
                    wpl[1] = wall.getstart2point();
                    wpl[2] = wall.getend2point();
                    wpl[3] = wall.getend1point();
                    System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
                    gp.AddPolygon(wpl);
                    System.Drawing.Region tmp2 = new System.Drawing.Region(gp);
                    // A point inside the outline, or on one of its two long edges, is a body hit.
                    // A body hit replaces the whole result, dropping hits collected from earlier
                    // walls.
                    if (tmp2.IsVisible(cur) || pointOnline(wpl[0], wpl[3], cur) || pointOnline(wpl[1], wpl[2], cur))
                    {

                        info = new Hitinfo();
                        info.m_hitobject = wall;
                        info.m_hitpoint = cur;
                        info.m_hitstate = HIT_STATE.HIT_BODY;
                        info.m_hithouse = m_scene.getcurhouse();
                        temp = info;
                    }
                    // The region and path are disposed for every wall checked.
                    tmp2.Dispose();
                    gp.Dispose();
                }
            }
            return temp;
        }
        /// <summary>
        /// Returns true only when CalTool.Get2LineAngle gives exactly 0 for the segments start→test
        /// and test→end.
        /// </summary>
        public bool pointOnline(PointF startPt, PointF endPt, PointF testPt)
        {
            PointH ph1 = new PointH(startPt.X, startPt.Y);
            PointH ph2 = new PointH(endPt.X, endPt.Y);
            PointH ph = new PointH(testPt.X, testPt.Y);
            float a = CalTool.Get2LineAngle(ph1, ph, ph, ph2);
            if(a == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does the same as YYFCatchPoint, but on the start1/end1 corner points. The current wall's
        /// start1 adds a guide when iswall is true.
        /// </summary>
        private PointH YYF_InCatchPoint(PointH cur, PointH optionpoint, bool iswall = true)
        {
            float weight = 200;
            PointH temp = new PointH(cur.X, cur.Y);
            List<PointH> arrpt = new List<PointH>();
            float dis = 0;
            if (m_scene.AdsorptionWall == 0)
            {
                return cur;
            }
                      
            foreach (Wall wall in m_scene.getcurhouse().getWallList(true))
            {
                PointH p1 =wall.getstart1point();
                PointH p2 = wall.getend1point();

                // Walls with a corner equal (by ==) to optionpoint are left out.
                if (optionpoint == p1 || optionpoint == p2)
                {
                    continue;
                }
                weight = wall.getwallweight()* 1.5f;
                dis = 0;
                dis = (float)CalTool.GetLineLength(p1, cur);
                if (dis <= weight)
                {
                    temp = p1;
                }
                dis = 0;
                dis = (float)CalTool.GetLineLength(p2, cur);
                if (dis <= weight)
                {
                    temp = p2;
                }
                dis = 0;
                PointH rt = CalTool.GetClosePt(p1, p2, temp, false, ref dis);
                if (dis <= weight)
                {
                    temp = rt;
                }
                if (!arrpt.Contains(p1))
                {
                    arrpt.Add(p1);
                }
                if (!arrpt.Contains(p2))
                {
                    arrpt.Add(p2);
                }
            }
            float fGuideX = 0;
            float fGuideY = 0;
            if (iswall)
            {
                // m_CurWall must be set whenever iswall is true.
                arrpt.Add(m_CurWall.getstart1point());
            }
            foreach (PointH pth in arrpt)
            {
                if (((pth.X - weight) <= cur.X) && (pth.X + weight >= cur.X))
                {
                    fGuideX = pth.X;
                }
                if (((pth.Y - weight) <= cur.Y) && (pth.Y + weight >= cur.Y))
                {
                    fGuideY = pth.Y;
                }
                if (fGuideX != 0 && fGuideY != 0) break;
            }
            if (fGuideX != 0 && fGuideY == 0)
            {
                temp.X = fGuideX;
                temp.Y = cur.Y;
            }
            else if (fGuideX == 0 && fGuideY != 0)
            {
                temp.X = cur.X;
                temp.Y = fGuideY;
            }
            else if (fGuideX != 0 && fGuideY != 0)
            {
                temp.X = fGuideX;
                temp.Y = fGuideY;
            }
            m_scene.XLine = fGuideX;
            m_scene.YLine = fGuideY;
            return temp;
        }
        /// <summary>
        /// Returns at once the nearest corner of the first wall, in list order, that has a corner
        /// within length. Otherwise it snaps to axis guides from all four corners of every wall and
        /// the current start1.
        /// </summary>
        private PointH YYF_InCatchPoint(PointH cur, float length = 150)
        {
            PointH temp = new PointH(cur.X, cur.Y);
            List<PointH> arrpt = new List<PointH>();
            if (m_CurWall != null)
            {
                arrpt.Add(m_CurWall.getstart1point());
            }
            // With adsorption off, cur comes back without the guide lines being touched.
            if (m_scene.AdsorptionWall == 0)
            {
                return cur;
            }

            foreach (Wall wall in m_scene.getcurhouse().getWallList(true))
            {
                PointH st1 = wall.getstart1point();
                PointH st2 = wall.getstart2point();
                PointH end1 = wall.getend1point();
                PointH end2 = wall.getend2point();

                double length1 = CalTool.GetLineLength(st1, cur);
                double length2 = CalTool.GetLineLength(st2, cur);
                double length3 = CalTool.GetLineLength(end1, cur);
                double length4 = CalTool.GetLineLength(end2, cur);
                // Picks the closest of the four corners, and on a tie the earlier one wins. With
                // length 150 and distances 400, 120, 300 and 90, end2 is returned.
                double min = length1;
                PointH pt = st1;
                if (length2 < min)
                {
                    min = length2;
                    pt = st2;
                }
                if (length3 < min)
                {
                    min = length3;
                    pt = end1;
                }
                if (length4 < min)
                {
                    min = length4;
                    pt = end2;
                }
                if (min <= length)
                {
                    return pt;
                }

                if (!arrpt.Contains(st1))
                {
                    arrpt.Add(st1);
                }
                if (!arrpt.Contains(end1))
                {
                    arrpt.Add(end1);
                }
                if (!arrpt.Contains(st2))
                {
                    arrpt.Add(st2);
                }
                if (!arrpt.Contains(end2))
                {
                    arrpt.Add(end2);
                }
            }


            float Guiding_X = 0;
            float Guiding_Y = 0;

            foreach (PointH pth in arrpt)
            {
                // The guide window here is length itself, not a wall weight.
                if (((pth.X - length) <= cur.X) && (pth.X + length >= cur.X))
                {
                    Guiding_X = pth.X;
                }
                if (((pth.Y - length) <= cur.Y) && (pth.Y + length >= cur.Y))
                {
                    Guiding_Y = pth.Y;
                }
                if (Guiding_X != 0 && Guiding_Y != 0) break;
            }
            if (Guiding_X != 0 && Guiding_Y == 0)
            {
                temp.X = Guiding_X;
                temp.Y = cur.Y;
            }
            else if (Guiding_X == 0 && Guiding_Y != 0)
            {
                temp.X = cur.X;
                temp.Y = Guiding_Y;
            }
            else if (Guiding_X != 0 && Guiding_Y != 0)
            {
                temp.X = Guiding_X;
                temp.Y = Guiding_Y;
            }
            // The guide lines are updated only on the path through the guide loop. An early corner
            // return leaves them as they were.
            m_scene.XLine = Guiding_X;
            m_scene.YLine = Guiding_Y;
            return temp;
        }
	}
}
