/*
 * Draws a closed four-wall room through PlanFixture and checks that the house turns it into one
 * room. Both its floor and the scene total must come to 3760 × 2760 mm. A hand-built Room given
 * the same walls must keep all four.
 */
using System.Linq;
using ScenseBase;
using Xunit;

namespace ElteRel.Tests
{
    public class WallJobTests : System.IDisposable
    {
        /// <summary>
        /// Each test gets a new fixture, which Dispose releases.
        /// </summary>
        private readonly PlanFixture m_plan = new PlanFixture();

        public void Dispose()
        {
            m_plan.Dispose();
        }

        [Fact]
        public void OuterWallChainClosesIntoRoomWithFloor()
        {
            m_plan.DrawRoom(1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000);
            Assert.Equal(4, m_plan.House.getWallList(true).Count);
            Room room = (Room)m_plan.House.getRoomList().Single();
            // The floor lies inside the 240 mm walls: 3760 × 2760 mm.
            Assert.Equal(10.3776f, room.getground().areal, 3);
            Assert.Equal(10.3776f, m_plan.Scene.m_Areal, 3);
        }

        [Fact]
        public void RoomOutlineGoesRoundItsOwnWalls()
        {
            m_plan.DrawRoom(1000, 1000, 5000, 1000, 5000, 4000, 1000, 4000);
            Room room = new Room(m_plan.Scene, "房间");
            // This room is built by hand and handed the house's walls one by one through AddWall.
            m_plan.House.getWallList(true).ForEach(room.AddWall);
            Assert.Equal(4, room.YYF_GetRoomCenterPoint().Count);
            Assert.Equal(4, room.getwalls().Count);
        }
    }
}
