/*
 * Tests CellPathfinder on grids described by a predicate for blocked cells, and the line
 * rasterizers in PathUtils and LineRasterizer. Consecutive path points may be several cells apart,
 * so each segment is rasterized and the covered cells are checked rather than only the points
 * themselves. Path length is measured in king-move steps, taking the larger of the x and z
 * differences for each segment.
 */
using System.Linq;
using Framework.GameCore.Data;
using Games.TR.Core;
using Games.TR.Core.Pathfinders;
using Xunit;

namespace Game.Tests
{
    public class PathfindingTests
    {
        /// <summary>
        /// A wall across x = 5, open only at z = 9.
        /// </summary>
        private static bool IsBlocked(int x, int z)
        {
            // For example, (5, 3) is blocked and (5, 9) is open.
            return x == 5 && z != 9;
        }

        [Fact]
        public void PathGoesAroundBlockedCells()
        {
            var pathfinder = new CellPathfinder(IsBlocked);

            // Start and end share z = 2 on opposite sides of the wall, so the path must detour
            // through the gap at (5, 9).
            var path = pathfinder.FindPath(new CellPoint(2, 2), new CellPoint(8, 2));

            Assert.Equal(new CellPoint(2, 2), path.points.First());
            Assert.Equal(new CellPoint(8, 2), path.points.Last());
            // Segments share their endpoints, so joined cells repeat at the corners; the checks
            // only test membership.
            var cells = Enumerable.Range(0, path.points.Count - 1)
                .SelectMany(i => PathUtils.RasterizeLine(path.points[i], path.points[i + 1]))
                .ToList();
            Assert.DoesNotContain(cells, c => IsBlocked(c.x, c.z));
            Assert.Contains(new CellPoint(5, 9), cells);

            // A pocket open toward the start, with the end behind it: the shortest way goes round
            // its side in 18 steps, one a row.
            var pocket = new CellPathfinder((x, z) => ((x == 8 || x == 16) && z >= 8 && z <= 14) || (z == 14 && x >= 8 && x <= 16));
            var around = pocket.FindPath(new CellPoint(12, 2), new CellPoint(12, 20));
            Assert.Equal(18, Enumerable.Range(0, around.points.Count - 1)
                .Sum(i => System.Math.Max(System.Math.Abs(around.points[i + 1].x - around.points[i].x), System.Math.Abs(around.points[i + 1].z - around.points[i].z))));
        }

        [Fact]
        public void NoPathToAWalledOffCell()
        {
            // Eight blocked cells ring (10, 10), so the target is enclosed and FindPath returns
            // null.
            var pathfinder = new CellPathfinder((x, z) => x >= 9 && x <= 11 && z >= 9 && z <= 11 && !(x == 10 && z == 10));

            Assert.Null(pathfinder.FindPath(new CellPoint(2, 2), new CellPoint(10, 10)));
        }

        [Fact]
        public void LineCoversBothEndsWithDiagonalOrStraightSteps()
        {
            // From (0, 0) to (3, 1), diagonal steps give one cell per x column: 4 cells, both ends
            // included.
            var diagonal = PathUtils.RasterizeLine(new CellPoint(0, 0), new CellPoint(3, 1));
            Assert.Equal(new CellPoint(0, 0), diagonal.First());
            Assert.Equal(new CellPoint(3, 1), diagonal.Last());
            Assert.Equal(4, diagonal.Count);

            // With false, the line from (0, 0) to (2, 2) comes out in straight steps: 4 moves, 5
            // points, each differing from the last by a Manhattan distance of 1.
            var straight = Games.TR.Core.Pathfinders.Helpers.LineRasterizer.EnumerateLine(0, 0, 2, 2, false).ToList();
            Assert.Equal(5, straight.Count);
            Assert.All(straight.Skip(1).Zip(straight), p => Assert.Equal(1, System.Math.Abs(p.First.X - p.Second.X) + System.Math.Abs(p.First.Y - p.Second.Y)));
        }
    }
}
