/*
 * Checks the 4×4 and 3×3 matrix builders and the quaternion conversion by multiplying small
 * vectors or matrices and comparing against hand-worked results to three decimal places. The
 * vector product used throughout includes the divide by w, as the frustum case shows.
 */
using AGE_Engine3D.Math;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class MathTests
    {
        static readonly float HalfPi = AGE_Functions.PI / 2;

        static void Close(float X, float Y, float Z, AGE_Vector3Df V)
        {
            Assert.Equal(X, V.X, 3);
            Assert.Equal(Y, V.Y, 3);
            Assert.Equal(Z, V.Z, 3);
        }

        static void Same(float[] Expected, float[] Actual)
        {
            // Only Expected's length is walked, so Actual must be at least as long.
            for (int i = 0; i < Expected.Length; i++) Assert.Equal(Expected[i], Actual[i], 3);
        }

        [Fact]
        public void LookAtPutsTheTargetAheadAndUpOnScreenUp()
        {
            AGE_Vector3Df Eye = new AGE_Vector3Df(5, 0, 0), Target = new AGE_Vector3Df(0, 0, 0), Up = new AGE_Vector3Df(0, 0, 1);
            AGE_Matrix_44 View = AGE_Matrix_44.HView(ref Eye, ref Target, ref Up);
            Close(0, 0, -5, View * new AGE_Vector3Df(0, 0, 0));
            Close(0, 1, -5, View * new AGE_Vector3Df(0, 0, 1));
            // Looking from +X toward the origin with Z up puts world +Y on screen right: forward
            // (-1, 0, 0) crossed with up (0, 0, 1) is (0, 1, 0).
            Close(1, 0, -5, View * new AGE_Vector3Df(0, 1, 0));
        }

        [Fact]
        public void OrthoWithTopBeforeBottomRunsYDown()
        {
            AGE_Matrix_44 Ortho = AGE_Matrix_44.HOrtho(0, 800, 0, 600, 0, 1);
            Close(-1, 1, -1, Ortho * new AGE_Vector3Df(0, 0, 0));
            // With y = 0 at +1 and y = 600 at -1, screen Y grows downward like pixel rows, and
            // depth 0 maps to -1.
            Close(1, -1, -1, Ortho * new AGE_Vector3Df(800, 600, 0));
        }

        [Fact]
        public void FrustumDividesByDepth()
        {
            AGE_Matrix_44 Frustum = AGE_Matrix_44.HProjGL(-1, 1, 1, -1, 1, 10);
            Close(1, 1, -1, Frustum * new AGE_Vector3Df(1, 1, -1));
            // A point at depth -10 on the far plane is divided by 10, so (1, 1) becomes (0.1, 0.1)
            // and depth goes to +1, while the near plane at -1 stays at -1.
            Close(0.1f, 0.1f, 1, Frustum * new AGE_Vector3Df(1, 1, -10));
        }

        [Fact]
        public void WorldScalesThenMoves()
        {
            AGE_Vector3Df Location = new AGE_Vector3Df(1, 2, 3), Size = new AGE_Vector3Df(2, 3, 4);
            // Scaling first gives (2, 3, 4) plus (1, 2, 3) = (3, 5, 7); moving first would give
            // (4, 9, 16).
            Close(3, 5, 7, AGE_Matrix_44.HWorld(ref Location, ref Size) * new AGE_Vector3Df(1, 1, 1));
        }

        [Fact]
        public void RotationTurnsAboutXThenYThenZ()
        {
            // X first turns (0, 1, 0) into (0, 0, 1), then Y turns that into (1, 0, 0); Y first
            // would leave (0, 0, 1).
            Close(1, 0, 0, AGE_Matrix_44.HRotation(HalfPi, HalfPi, 0) * new AGE_Vector3Df(0, 1, 0));
            // Y first sends (1, 0, 0) to (0, 0, -1), which Z leaves alone; Z first would end at
            // (0, 1, 0).
            Close(0, 0, -1, AGE_Matrix_44.HRotation(0, HalfPi, HalfPi) * new AGE_Vector3Df(1, 0, 0));
        }

        [Fact]
        public void InverseUndoesAGeneralMatrix()
        {
            AGE_Vector3Df Eye = new AGE_Vector3Df(3, -2, 7), Target = new AGE_Vector3Df(1, 1, 0), Up = new AGE_Vector3Df(0, 1, 0);
            // The projection factor makes the bottom row depend on depth, so M is neither rigid
            // nor affine and the full 4×4 inverse is exercised.
            AGE_Matrix_44 M = AGE_Matrix_44.HProjGL(-2, 1, 1.5f, -1, 1, 20) * AGE_Matrix_44.HView(ref Eye, ref Target, ref Up) * AGE_Matrix_44.HRotation(0.3f, 0.5f, 0.7f);
            Same(AGE_Matrix_44.Identity().GetListValues(), (M.Inverse() * M).GetListValues());
        }

        [Fact]
        public void QuaternionsTurnAsTheRotationMatrices()
        {
            AGE_Quaternion AboutX = new AGE_Quaternion(0.4f, new AGE_Vector3Df(1, 0, 0));
            AGE_Quaternion AboutY = new AGE_Quaternion(0.4f, new AGE_Vector3Df(0, 1, 0));
            AGE_Quaternion AboutZ = new AGE_Quaternion(0.4f, new AGE_Vector3Df(0, 0, 1));
            Same(AGE_Matrix_44.HRotation(0.4f, 0, 0).GetListValues(), AGE_Matrix_44.HRotation(ref AboutX).GetListValues());
            Same(AGE_Matrix_44.HRotation(0, 0.4f, 0).GetListValues(), AboutY.GetRotationMatrix44().GetListValues());
            Same(AGE_Matrix_44.HRotation(0, 0, 0.4f).GetListValues(), AboutZ.GetRotationMatrix44().GetListValues());
            Same(AGE_Matrix_44.HRotation(0, 0, 0.4f).GetListValues(), new Quaternion(0.4f, new AGE_Vector3Df(0, 0, 1)).GetRotationMatrix44().GetListValues());
        }

        [Fact]
        public void Matrix33ProductInverseAndTranspose()
        {
            AGE_Matrix_33 Turn = AGE_Matrix_33.RotationMatrix_Z(0.2f) * AGE_Matrix_33.RotationMatrix_Z(0.5f);
            Close(0, 0, 0, Turn * new AGE_Vector3Df(1, 0, 0) - AGE_Matrix_33.RotationMatrix_Z(0.7f) * new AGE_Vector3Df(1, 0, 0));

            float[] List = { 2, 1, 0, 1, 3, 1, 0, 1, 4 };
            AGE_Matrix_33 M = AGE_Matrix_33.Intialize(ref List);
            Close(1, 2, 3, M.Inverse() * (M * new AGE_Vector3Df(1, 2, 3)));

            float[] Skew = { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            AGE_Matrix_33 T = AGE_Matrix_33.Intialize(ref Skew);
            T.Transpose();
            Close(1, 4, 7, new AGE_Vector3Df(T.col[0][0], T.col[0][1], T.col[0][2]));
            Close(3, 6, 9, new AGE_Vector3Df(T.col[2][0], T.col[2][1], T.col[2][2]));
        }

        [Fact]
        public void Matrix33FromVectorNormalisesItsFirstColumn()
        {
            AGE_Vector3Df Up = new AGE_Vector3Df(0, 2, 0), Dir = new AGE_Vector3Df(0, 0, 3);
            AGE_Matrix_33 M = AGE_Matrix_33.FromVector(ref Up, ref Dir);
            Close(1, 0, 0, new AGE_Vector3Df(M.col[0][0], M.col[0][1], M.col[0][2]));
        }
    }
}
