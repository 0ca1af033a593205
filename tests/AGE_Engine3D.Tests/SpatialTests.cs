/*
 * Checks path lookup by fraction of length, and how scene nodes pass their world transform to
 * children, skip hidden children, and store and restore a default local transform. A geometry stub
 * counts draw calls so the tests can tell whether a node's geometry was drawn.
 */
using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Spatial;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class SpatialTests
    {
        class CountingGeometry : IRenderOpenGL
        {
            public int Drawn = 0;
            public void RenderOpenGL() { Drawn++; }
        }

        [Fact]
        public void PathLengthAndPositionsAreClampedAtBothEnds()
        {
            AGE_Path Path = new AGE_Path("p");
            // An empty path returns a zero vector instead of failing.
            Assert.Equal(0, Path.GetLocationAsFunctionOf(0.5f).Mag());
            Path.AddPoint(new AGE_Vector3Df(0, 0, 0));
            // A single point has no length, reported as -1.
            Assert.Equal(-1, Path.Lenght);
            Path.AddPoint(new AGE_Vector3Df(3, 4, 0));
            Path.AddPoint(new AGE_Vector3Df(3, 4, 12));
            // Segments of length 5 and 12 give 17.
            Assert.Equal(17, Path.Lenght, 4);
            // 11/17 of the length is 11 units in: 5 to (3, 4, 0), then 6 up the second segment to
            // (3, 4, 6).
            AGE_Vector3Df Mid = Path.GetLocationAsFunctionOf(11.0f / 17.0f);
            Assert.Equal(new[] { 3f, 4f, 6f }, new[] { Mid.X, Mid.Y, (float)System.Math.Round(Mid.Z, 3) });
            // Fractions below 0 clamp to the first point and fractions above 1 clamp to the last.
            Assert.Equal(0, Path.GetLocationAsFunctionOf(-1).Mag());
            Assert.Equal(12, Path.GetLocationAsFunctionOf(2).Z);
        }

        [Fact]
        public void ChildrenGetTheParentsWorldAndHiddenOnesAreNotDrawn()
        {
            SpatialBaseContainer Parent = new SpatialBaseContainer();
            SpatialBaseContainer Child = new SpatialBaseContainer();
            CountingGeometry Shape = new CountingGeometry();
            Child.Geometry = Shape;
            Parent.NowRotate(0, 0, AGE_Functions.PI / 2);
            Parent.NowMove(new AGE_Vector3Df(1, 0, 0));
            Child.NowMove(new AGE_Vector3Df(2, 0, 0));
            Parent.AddChildren(Child);

            Parent.RenderOpenGL();
            // The child's world is its parent's world times the parent's local transform, worked
            // out during the parent's render.
            Assert.Equal((Parent.WorldTransform * Parent.LocalTransform).GetListValues(), Child.WorldTransform.GetListValues());
            Assert.Equal(1, Shape.Drawn);

            Child.IsVisable = false;
            Parent.RenderOpenGL();
            // A hidden child's geometry is not drawn again.
            Assert.Equal(1, Shape.Drawn);

            SpatialBaseContainer Late = new SpatialBaseContainer();
            Parent.AddChildren(Late);
            Parent.RenderOpenGL();
            // A child added after the first render still gets the parent's transform on the next
            // one.
            Assert.Equal(Child.WorldTransform.GetListValues(), Late.WorldTransform.GetListValues());
        }

        [Fact]
        public void ResetDefaultGoesBackToTheStoredTransform()
        {
            SpatialBaseContainer Node = new SpatialBaseContainer();
            Node.NowScale(new AGE_Vector3Df(2, 2, 2));
            Node.NowMove(new AGE_Vector3Df(1, 2, 3));
            Node.Set_Current_HModel_To_Default();
            float[] Stored = Node.LocalTransform.GetListValues();
            Node.NowRotate(new AGE_Vector3Df(0, 0, 1), 1.0f);
            Assert.NotEqual(Stored, Node.LocalTransform.GetListValues());
            Node.Reset_Default();
            Assert.Equal(Stored, Node.LocalTransform.GetListValues());
        }

        [Fact]
        public void ResetDefaultOnANodeAlreadyDrawnKeepsItsTransform()
        {
            SpatialBaseContainer Node = new SpatialBaseContainer();
            Node.NowMove(new AGE_Vector3Df(30, 0, 0));
            Node.RenderOpenGL();
            Node.Set_Current_HModel_To_Default();
            Node.NowMove(new AGE_Vector3Df(0, 50, 0));
            Node.Reset_Default();
            // The translation sits in col[3]. It must be the stored (30, 0, 0), without the later
            // 50 in Y, even though the node was rendered before the default was stored.
            Assert.Equal(new[] { 30f, 0f, 0f }, new[] { Node.LocalTransform.col[3][0], Node.LocalTransform.col[3][1], Node.LocalTransform.col[3][2] });
        }
    }
}
