using Geometry5;
using IntersectionFinding;
using Splines;
using Xunit;

namespace Tests.Model
{
	public class IntersectionFinderTests
	{
		private static BezierSpline Path(double x0, double y0, double x1, double y1)
		{
			var spline = new BezierSpline();
			spline.InsertFirst(new PointD(x0, y0));
			// A spline with two points is a single straight segment.
			spline.Append(new PointD(x1, y1));
			return spline;
		}

		[Fact]
		public void TwoCrossingPathsGiveTheCrossingPointAndTheDistanceAlongEach()
		{
			var finder = new IntersectionFinder(Path(0, 0, 10, 0), Path(2, -5, 2, 5));

			Assert.Equal(1, finder.FindIntersectionsSubDiv());

			var crossing = finder.GetIntersections()[0];
			Assert.Equal(2.0, crossing.GetAnchor().X, 2);
			Assert.Equal(0.0, crossing.GetAnchor().Y, 2);
			// Start is the distance along the first path from (0,0) to (2,0), which is 2. End is
			// the distance along the second path from (2,-5) to (2,0), which is 5.
			Assert.Equal(2.0, crossing.GetStart(), 2);
			Assert.Equal(5.0, crossing.GetEnd(), 2);
		}

		[Fact]
		public void PathsThatDoNotMeetGiveNoCrossing()
		{
			var finder = new IntersectionFinder(Path(0, 0, 10, 0), Path(0, 1, 10, 1));

			Assert.Equal(0, finder.FindIntersectionsSubDiv());
			Assert.Empty(finder.GetIntersections());
		}
	}
}
