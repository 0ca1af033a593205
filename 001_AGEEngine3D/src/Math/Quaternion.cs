/*
 * Represents a quaternion as a scalar W and a vector part Vec, with construction from an axis and
 * angle, conjugation, magnitude, the Hamilton product and conversion to 4x4 matrices. Normalize
 * rescales the instance in place, and GetRotationMatrix44 calls it, so building a matrix also
 * changes the quaternion it is called on. The overload taking translation and scale builds on the
 * plain rotation matrix.
 */
using System;
using Vector3Df = AGE_Engine3D.Math.AGE_Vector3Df;
using Matrix_44 = AGE_Engine3D.Math.AGE_Matrix_44;

namespace AGE_Engine3D.Math
{
    public class Quaternion
    {
        public float W;
        public Vector3Df Vec = new Vector3Df();

        public Quaternion()
        {
            Vec.X = 0;
            Vec.Y = 0;
            Vec.Z = 0;

            W = 0;
        }

        public Quaternion(float X, float Y, float Z, float W)
        {
            Vec.X = X;
            Vec.Y = Y;
            Vec.Z = Z;

            this.W = W;
        }

        public Quaternion(Vector3Df V1, float Magnitude)
        {
            Vec = new Vector3Df(ref V1);
            W = Magnitude;  
        }

        /// <summary>
        /// Rotation is an angle in radians, halved as the unit-quaternion form requires; the result
        /// has unit length only if Axis does. Example: Rotation pi about (0,0,1) gives Vec (0,0,1)
        /// and W = cos(pi/2), about 0.
        /// </summary>
        public Quaternion(float Rotation, Vector3Df Axis)
        {
             Vec= Axis * (float)System.Math.Sin(0.5f * Rotation);
            W = (float)System.Math.Cos(0.5f * Rotation);
        }

        public Quaternion Conjugate()
        {
            // Negates only the vector part; for a unit quaternion this is the inverse rotation.
            return new Quaternion(Vec * -1, this.W);
        }

        public float MagSq()
        {
            return W * W + this.Vec.MagSq();
        }

        public float Mag()
        {
            return (float)System.Math.Sqrt(this.MagSq());
        }

        /// <summary>
        /// Scales W and Vec by the reciprocal of the magnitude and returns this same object, not a
        /// copy; a zero quaternion makes magRec infinite.
        /// </summary>
        public Quaternion Normalize()
        {
            float magRec = 1.0f / this.Mag();
            this.W *= magRec;
            Vec *= magRec;
            return this;
        }

        /// <summary>
        /// Hamilton product Q1 * Q2: w = w1 w2 - v1·v2 and v = w1 v2 + w2 v1 + v1 × v2; order
        /// matters because the cross product flips sign when operands swap.
        /// </summary>
        public static Quaternion Multipliy(Quaternion Q1, Quaternion Q2)
        {            
            float w1 = Q1.W * Q2.W - Vector3Df.DotProduct(ref Q1.Vec, ref Q2.Vec);

            Vector3Df Cr;

            Vector3Df.CrossProduct(ref Q1.Vec, ref Q2.Vec, out Cr);

            Vector3Df v1 = Q2.Vec * Q1.W + Q1.Vec * Q2.W + Cr;
                        
            return new Quaternion(v1, w1);
                        
        }

        /// <summary>
        /// Entries are written as col[column][row]; the upper-left 3x3 is the unit-quaternion
        /// rotation and the rest stays zero except col[3][3] = 1.
        /// </summary>
        public Matrix_44 GetRotationMatrix44()
        {
            Normalize();

            Matrix_44 Res = Matrix_44.Zero();

            float xx = Vec.X * Vec.X;
            float xy = Vec.X * Vec.Y;
            float xz = Vec.X * Vec.Z;
            float xw = Vec.X * W;

            float yy = Vec.Y * Vec.Y;
            float yz = Vec.Y * Vec.Z;
            float yw = Vec.Y * W;

            float zz = Vec.Z * Vec.Z;
            float zw = W * Vec.Z;

            Res.col[0][0] = 1 - 2 * (yy + zz);
            Res.col[1][0] = 2 * (xy - zw);
            Res.col[2][0] = 2 * (xz + yw);

            Res.col[0][1] = 2 * (xy + zw);
            Res.col[1][1] = 1 - 2 * (xx + zz);
            Res.col[2][1] = 2 * (yz - xw);

            Res.col[0][2] = 2 * (xz - yw);
            Res.col[1][2] = 2 * (yz + xw);
            Res.col[2][2] = 1 - 2 * (xx + yy);

            Res.col[3][3] = 1;
            
            

            return Res;
        }

        /// <summary>
        /// Rotation times a diagonal scale, so scale applies first; translation is then written
        /// into column 3, rows 0 to 2.
        /// </summary>
        public Matrix_44 GetRotationMatrix44(Vector3Df Translation, Vector3Df Scale)
        {
            Matrix_44 ScaleM = Matrix_44.Identity();

            ScaleM.col[0][0] = Scale._X;
            ScaleM.col[1][1] = Scale._Y;
            ScaleM.col[2][2] = Scale._Z;
           
            ScaleM = this.GetRotationMatrix44() * ScaleM;
            ScaleM.col[3][0] = Translation._X;
            ScaleM.col[3][1] = Translation._Y;
            ScaleM.col[3][2] = Translation._Z;

            return ScaleM ;
        }
         
    }
}
