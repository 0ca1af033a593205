/*
 * Provides a single-precision 3D vector value type and a quaternion class for rotations that are
 * turned into 4x4 matrices. The vector supplies magnitude, unit vector, dot and cross products and
 * component-wise operators, and the quaternion builds on these for its conjugate, magnitude and
 * product. A quaternion holds a vector part plus W, is composed with Multipliy and converted by
 * GetRotationMatrix44. That conversion normalizes the quaternion itself first, so it changes the
 * instance it is called on. Matrices are indexed as col[column][row].
 */
using System;
using System.Linq;


namespace AGE_Engine3D.Math
{
    public struct AGE_Vector3Df
    {
        public float X;
        public float Y;
        public float Z;

        #region public properties to hook from csharp
        // <remarks> assume that  all properties are fully safe</remarks>
        public float _X
        {
            get { return X; }
            set { X = value; }
        }
        public float _Y
        {
            get { return Y; }
            set { Y = value; }
        }
        public float _Z
        {
            get { return Z; }
            set { Z = value; }
        }
        #endregion
        #region constructors
        public AGE_Vector3Df(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public AGE_Vector3Df(ref AGE_Vector3Df vector)
        {
            X = vector.X;
            Y = vector.Y;
            Z = vector.Z;
        }

        /// <summary>
        /// The array must hold at least three elements, or indexing throws
        /// IndexOutOfRangeException; any elements past index 2 are ignored.
        /// </summary>
        public AGE_Vector3Df(ref float[] Data)
        {
            X = Data[0];
            Y = Data[1];
            Z = Data[2];
        }
        #endregion
        #region methods
        #region Non static
        /// <returns> X*X + Y*Y + Z*Z </returns>
        public float MagSq()
        {
            return X*X + Y*Y + Z*Z;
        }
        /// <returns> The square root of MagSq(). </returns>
        public float Mag()
        {
            return (float)System.Math.Sqrt(MagSq());
        }
        /// <returns>  Vector divided by  Mag() </returns>
        public AGE_Vector3Df UnitVector()
        {
            // For example, (3,4,0) has Mag 5, giving an inverse of 0.2 and a result of
            // (0.6,0.8,0). A zero vector gives 1/0 = infinity, so its components become NaN.
            float inverselength = 1/Mag();
            return this * inverselength;
        }

        #endregion
        #region Static
        public static float DotProduct(ref AGE_Vector3Df Vector1, ref AGE_Vector3Df Vector2)
        {
            return (Vector1.X * Vector2.X) + (Vector1.Y * Vector2.Y) + (Vector1.Z * Vector2.Z);
        }

        /// <summary>
        /// Writes the right-handed cross product into Result, for example (1,0,0)×(0,1,0) =
        /// (0,0,1). The operands are passed by ref, so the structs are not copied for the call.
        /// </summary>
        public static void CrossProduct(ref AGE_Vector3Df VectorLeft, ref AGE_Vector3Df VectorRight, out AGE_Vector3Df Result)
        {
            Result = new AGE_Vector3Df(VectorLeft.Y * VectorRight.Z - VectorLeft.Z * VectorRight.Y,
                                       VectorLeft.Z * VectorRight.X - VectorLeft.X * VectorRight.Z,
                                       VectorLeft.X * VectorRight.Y - VectorLeft.Y * VectorRight.X);
        }

        /// <summary>
        /// Same formula as the out overload, but it returns the result instead. Swapping the
        /// operands negates the result.
        /// </summary>
        public static AGE_Vector3Df CrossProduct(ref AGE_Vector3Df VectorLeft, ref AGE_Vector3Df VectorRight)
        {
            return new AGE_Vector3Df(VectorLeft.Y * VectorRight.Z - VectorLeft.Z * VectorRight.Y,
                                     VectorLeft.Z * VectorRight.X - VectorLeft.X * VectorRight.Z,
                                     VectorLeft.X * VectorRight.Y - VectorLeft.Y * VectorRight.X);
        }


        #endregion
        #region etc
        public override string ToString()
        {
            // Produces text such as "X = 1     Y = 2     Z = 3".
            return "X = " + X + "     Y = " + Y + "     Z = " + Z;
        }
        #endregion
        public float[] ToArray3f()
        {
            return new float[] { X, Y, Z };
        }
        #region operators
        public static AGE_Vector3Df operator +(AGE_Vector3Df a, AGE_Vector3Df b)
        {
            return new AGE_Vector3Df(a.X+ b.X,a.Y+ b.Y,a.Z+ b.Z);
        }
        /// <summary>
        /// Only the vector-first order (vector * scalar) is declared, so scalar * vector does not
        /// compile.
        /// </summary>
        public static AGE_Vector3Df operator *(AGE_Vector3Df vector, float scalar)
        {
            return new AGE_Vector3Df(vector.X * scalar, vector.Y * scalar, vector.Z * scalar);
        }
        public static AGE_Vector3Df operator -(AGE_Vector3Df a, AGE_Vector3Df b)
        {
            return new AGE_Vector3Df(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
        #endregion
        #endregion
    }

    #region quat operations
    public class AGE_Quaternion
    {
        /// <summary>
        /// The default struct value is already all zeros; the constructors below overwrite it.
        /// </summary>
        public AGE_Vector3Df Vec = new AGE_Vector3Df();
        public float W;
        /// <summary>
        ///  Sets X,Y,Z to 0.0f and W=0.0f
        /// </summary>
        public AGE_Quaternion()
        {
            Vec.X = 0.0f;
            Vec.Y = 0.0f;
            Vec.Z = 0.0f;
            W = 0.0f;
        }
        /// <summary>
        /// Sets internal stuffs to given arguments
        /// </summary>
        /// <param name="X">Vector X part</param>
        /// <param name="Y">Vector Y part</param>
        /// <param name="Z">Vector Z part</param>
        /// <param name="W">Magnitude</param>
        public AGE_Quaternion(float X, float Y, float Z, float W)
        {
            Vec.X = X;
            Vec.Y = Y;
            Vec.Z = Z;
            this.W = W;
        }
        /// <summary>
        /// Sets internal stuffs to given arguments
        /// </summary>
        /// <param name="V1">To copy internal</param>
        /// <param name="Magnitude">Magnitude</param>
        public AGE_Quaternion(AGE_Vector3Df V1, float Magnitude)
        {
            Vec = new AGE_Vector3Df(ref V1);
            W = Magnitude;
        }
        /// <summary>
        /// Creates quternion representing rotation of Rotation radius around Axis axis.
        /// </summary>
        /// <param name="Rotation">Radius to be rotated</param>
        /// <param name="Axis">Vector to rotate</param>
        public AGE_Quaternion(float Rotation, AGE_Vector3Df Axis)
        {
            // Uses half the angle: with Rotation = π and Axis (0,0,1), Vec becomes (0,0,sin(π/2))
            // = (0,0,1) and W = cos(π/2) ≈ 0. The result is unit length only when Axis is unit
            // length, because Axis is scaled here but not normalized.
            Vec = Axis * (float)System.Math.Sin((float)(0.5 * Rotation));
            W = (float)System.Math.Cos(0.5 * Rotation);
        }
        /// <summary>
        /// Conjugate
        /// </summary>
        /// <remarks>http://en.wikipedia.org/wiki/Quaternion_conjugate</remarks>
        /// <returns>Qc</returns>
        public AGE_Quaternion Conjugate()
        {
            // Negates only the vector part and keeps W. For a unit quaternion this gives the
            // inverse rotation.
            return new AGE_Quaternion(Vec * -1, W);
        }

        /// <summary>
        /// Gets Magnitude Square
        /// </summary>
        /// <returns>Magnitude square</returns>
        public float MagSq()
        {
            return W * W + Vec.MagSq();
        }

        /// <summary>
        /// Gets Magnitude
        /// </summary>
        /// <returns>Magnitude</returns>
        public float Mag()
        {
            return (float)System.Math.Sqrt(MagSq());
        }

        /// <summary>
        /// Normalizes referenced quaternion
        /// </summary>
        /// <returns>Normalized quaternion</returns>
        public AGE_Quaternion Normalize()
        {
            // Scales this instance in place and returns the same object, not a copy. A zero
            // quaternion makes Inverselength infinite.
            float Inverselength = 1.0f / Mag();
            W *= Inverselength;
            Vec *= Inverselength;
            return this;
        }

        /// <summary>
        /// Multiplies two quaternion.
        /// </summary>
        public static AGE_Quaternion Multipliy(AGE_Quaternion Q1, AGE_Quaternion Q2)
        {
            // Hamilton product: W = w1·w2 − v1·v2 and V = w1·v2 + w2·v1 + v1×v2. The cross term
            // makes the order matter, so Multipliy(Q1,Q2) and Multipliy(Q2,Q1) generally differ.
            float W1 = Q1.W * Q2.W - AGE_Vector3Df.DotProduct(ref Q1.Vec, ref Q2.Vec);
            AGE_Vector3Df V1;
            AGE_Vector3Df.CrossProduct(ref Q1.Vec, ref Q2.Vec,out V1);
            AGE_Vector3Df V2 = Q2.Vec * Q1.W + Q1.Vec * Q2.W + V1;
            
            return new AGE_Quaternion(V2, W1);
        }
        /// <summary>
        /// Generates a 4x4 rotation matrix.
        /// </summary>
        /// <returns>Rotation matrix</returns>
        public AGE_Matrix_44 GetRotationMatrix44()
        {
            // The matrix formula assumes a unit quaternion, so this normalizes the caller's
            // instance before the products are taken.
            Normalize();
            AGE_Matrix_44 Result = AGE_Matrix_44.Zero();
            float Xx = Vec.X * Vec.X;
            float Xy = Vec.X * Vec.Y;
            float Xz = Vec.X * Vec.Z;
            float Xw = Vec.X * W;
            float Yy = Vec.Y * Vec.Y;
            float Yz = Vec.Y * Vec.Z;
            float Yw = Vec.Y * W;
            float Zz = Vec.Z * Vec.Z;
            float Zw = W * Vec.Z;

            // For example, a rotation of π/2 about z has Vec.Z = W ≈ 0.7071, so Zz = Zw = 0.5.
            // That makes col[0][0] = 0, col[0][1] = 1 and col[1][0] = −1, so column 0 (the image
            // of the x axis) is (0,1,0). The identity quaternion (0,0,0,1) yields the identity
            // block.
            Result.col[0][0] = 1.0f - 2.0f * ( Yy + Zz ); 
	        Result.col[1][0] =        2.0f * ( Xy - Zw ); 
	        Result.col[2][0] =        2.0f * ( Xz + Yw );

	        Result.col[0][1] =        2.0f * ( Xy + Zw ); 
	        Result.col[1][1] = 1.0f - 2.0f * ( Xx + Zz );  
	        Result.col[2][1] =        2.0f * ( Yz - Xw );

	        Result.col[0][2] =        2.0f * ( Xz - Yw );
	        Result.col[1][2] =        2.0f * ( Yz + Xw );
	        Result.col[2][2] = 1.0f - 2.0f * ( Xx + Yy );
	        // Sets the homogeneous corner. The translation column stays zero from
	        // AGE_Matrix_44.Zero().
	        Result.col[3][3] =               1.0f;
	        return Result;
        }

        public AGE_Matrix_44 GetRotationMatrix44(AGE_Vector3Df Translation, AGE_Vector3Df Scale)
        {
                // Starts from identity so that only the diagonal holds the per-axis scale and
                // col[3][3] stays 1.
                AGE_Matrix_44 MatScale = AGE_Matrix_44.Identity();
                MatScale.col[0][0] = Scale._X;
                MatScale.col[1][1] = Scale._Y;
                MatScale.col[2][2] = Scale._Z;

                AGE_Matrix_44 MatRotation = GetRotationMatrix44()*MatScale;
                // The translation is written into column 3 after the product, so it is neither
                // rotated nor scaled and replaces whatever the product left in rows 0–2.
                MatRotation.col[3][0] = Translation._X;
                MatRotation.col[3][1] = Translation._Y;
                MatRotation.col[3][2] = Translation._Z;
                return MatRotation;
        }
    }
    #endregion
}
