namespace AGE_Engine3D.Math
{
	/// <summary>
	/// Homogeneous 4x4 matrix stored column by column, col[column][row], as OpenGL reads it. Like
	/// AGE_Matrix_33 it holds arrays, so use FromMattrix44 for an independent copy.
	/// </summary>
	public struct AGE_Matrix_44
	{
		public float[][] col; //matrix is stored in column by column form

		public AGE_Matrix_44(float dia)
		{
			col = new float[4][];
			for(int i=0;i<4;i++)
			{
				col[i] = new float[4];
				col[i][i] = dia;
			}
		}

		public static AGE_Matrix_44 Identity()
		{
			return new AGE_Matrix_44(1);
		}
		public static AGE_Matrix_44 Zero()
		{
			return new AGE_Matrix_44(0);
		}
		public static AGE_Matrix_44 FromMattrix44(ref AGE_Matrix_44 Org)
		{
			AGE_Matrix_44 Mat = Zero();
			for(int i=0;i<4;i++)
				for(int j=0;j<4;j++)
					Mat.col[i][j] = Org.col[i][j];
			return Mat;
		}

		/// <summary>
		/// The view matrix of gluLookAt: the eye at Eye looking at Target, Up pointing up.
		/// </summary>
		public static AGE_Matrix_44 HView(ref AGE_Vector3Df Eye, ref AGE_Vector3Df Target, ref AGE_Vector3Df Up)
		{
			AGE_Vector3Df F = (Target - Eye).UnitVector();
			AGE_Vector3Df S = AGE_Vector3Df.CrossProduct(ref F, ref Up).UnitVector();
			AGE_Vector3Df U = AGE_Vector3Df.CrossProduct(ref S, ref F);
			AGE_Matrix_44 Mat = Identity();
			float[] Fs = F.ToArray3f(), Ss = S.ToArray3f(), Us = U.ToArray3f();
			for(int i=0;i<3;i++)
			{
				Mat.col[i][0] = Ss[i];
				Mat.col[i][1] = Us[i];
				Mat.col[i][2] = -Fs[i];
			}
			Mat.col[3][0] = -AGE_Vector3Df.DotProduct(ref S, ref Eye);
			Mat.col[3][1] = -AGE_Vector3Df.DotProduct(ref U, ref Eye);
			Mat.col[3][2] = AGE_Vector3Df.DotProduct(ref F, ref Eye);
			return Mat;
		}

		/// <summary>
		/// glOrtho with top given before bottom.
		/// </summary>
		public static AGE_Matrix_44 HOrtho(float Left, float Right, float Top, float Bottom, float Near, float Far)
		{
			AGE_Matrix_44 Mat = Identity();
			Mat.col[0][0] = 2 / (Right - Left);
			Mat.col[1][1] = 2 / (Top - Bottom);
			Mat.col[2][2] = -2 / (Far - Near);
			Mat.col[3][0] = -(Right + Left) / (Right - Left);
			Mat.col[3][1] = -(Top + Bottom) / (Top - Bottom);
			Mat.col[3][2] = -(Far + Near) / (Far - Near);
			return Mat;
		}

		/// <summary>
		/// glFrustum with top given before bottom.
		/// </summary>
		public static AGE_Matrix_44 HProjGL(float Left, float Right, float Top, float Bottom, float Near, float Far)
		{
			AGE_Matrix_44 Mat = Zero();
			Mat.col[0][0] = 2 * Near / (Right - Left);
			Mat.col[1][1] = 2 * Near / (Top - Bottom);
			Mat.col[2][0] = (Right + Left) / (Right - Left);
			Mat.col[2][1] = (Top + Bottom) / (Top - Bottom);
			Mat.col[2][2] = -(Far + Near) / (Far - Near);
			Mat.col[2][3] = -1;
			Mat.col[3][2] = -2 * Far * Near / (Far - Near);
			return Mat;
		}

		/// <summary>
		/// Scales by Size, then moves to Location.
		/// </summary>
		public static AGE_Matrix_44 HWorld(ref AGE_Vector3Df Location, ref AGE_Vector3Df Size)
		{
			AGE_Matrix_44 Mat = Identity();
			Mat.col[0][0] = Size.X;
			Mat.col[1][1] = Size.Y;
			Mat.col[2][2] = Size.Z;
			Mat.col[3][0] = Location.X;
			Mat.col[3][1] = Location.Y;
			Mat.col[3][2] = Location.Z;
			return Mat;
		}

		public static AGE_Matrix_44 HRotation(ref AGE_Quaternion Q)
		{
			return Q.GetRotationMatrix44();
		}

		/// <summary>
		/// Turns about X first, then Y, then Z (radians).
		/// </summary>
		public static AGE_Matrix_44 HRotation(float X_Angle, float Y_Angle, float Z_Angle)
		{
			AGE_Matrix_33 R = AGE_Matrix_33.RotationMatrix_Z(Z_Angle) * AGE_Matrix_33.RotationMatrix_Y(Y_Angle) * AGE_Matrix_33.RotationMatrix_X(X_Angle);
			AGE_Matrix_44 Mat = Identity();
			for(int i=0;i<3;i++)
				for(int j=0;j<3;j++)
					Mat.col[i][j] = R.col[i][j];
			return Mat;
		}

		public static AGE_Matrix_44 operator *(AGE_Matrix_44 lfs, AGE_Matrix_44 rhs)
		{
			AGE_Matrix_44 Mat = Zero();
			for(int i=0;i<4;i++)
				for(int j=0;j<4;j++)
					for(int k=0;k<4;k++)
						Mat.col[j][i] += lfs.col[k][i]*rhs.col[j][k];
			return Mat;
		}

		/// <summary>
		/// Transforms a point (w = 1) and divides by the resulting w.
		/// </summary>
		public static AGE_Vector3Df operator *(AGE_Matrix_44 lfs, AGE_Vector3Df V)
		{
			float[] P = { V.X, V.Y, V.Z, 1 };
			float[] R = new float[4];
			for(int i=0;i<4;i++)
				for(int k=0;k<4;k++)
					R[i] += lfs.col[k][i]*P[k];
			return new AGE_Vector3Df(R[0] / R[3], R[1] / R[3], R[2] / R[3]);
		}

		/// <summary>
		/// General inverse by Gauss-Jordan elimination with partial pivoting.
		/// </summary>
		public AGE_Matrix_44 Inverse()
		{
			double[,] A = new double[4, 8];
			for(int r=0;r<4;r++)
			{
				for(int c=0;c<4;c++)
					A[r, c] = col[c][r];
				A[r, 4 + r] = 1;
			}
			for(int c=0;c<4;c++)
			{
				int Pivot = c;
				for(int r=c+1;r<4;r++)
					if(System.Math.Abs(A[r, c]) > System.Math.Abs(A[Pivot, c])) Pivot = r;
				for(int k=0;k<8;k++)
				{
					double T = A[c, k]; A[c, k] = A[Pivot, k]; A[Pivot, k] = T;
				}
				double D = A[c, c];
				for(int k=0;k<8;k++)
					A[c, k] /= D;
				for(int r=0;r<4;r++)
				{
					if(r == c) continue;
					double F = A[r, c];
					for(int k=0;k<8;k++)
						A[r, k] -= F * A[c, k];
				}
			}
			AGE_Matrix_44 Mat = Zero();
			for(int r=0;r<4;r++)
				for(int c=0;c<4;c++)
					Mat.col[c][r] = (float)A[r, 4 + c];
			return Mat;
		}

		/// <summary>
		/// The sixteen values column by column, as glLoadMatrixf takes them.
		/// </summary>
		public float[] GetListValues()
		{
			float[] List = new float[16];
			for(int i=0;i<4;i++)
				for(int j=0;j<4;j++)
					List[4*i + j] = col[i][j];
			return List;
		}
	}
}
