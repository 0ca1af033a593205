/*
 * A 3x3 float matrix stored column by column as col[column][row], with factories for identity,
 * zero, a list of nine values, a basis from two vectors and rotations about each axis. Products
 * and Inverse return new matrices, while Transpose changes this one in place. The struct holds
 * only an array reference, so plain assignment shares storage; FromMattrix33 makes an independent
 * copy.
 */
namespace AGE_Engine3D.Math
{
	public struct AGE_Matrix_33
	{
		public float[][] col; //matrix is stored in column by column form
		
		
		/// <summary>
		/// Allocates the three columns and puts dia on the diagonal and zero elsewhere. A
		/// default-constructed struct leaves col null, so matrices should come from this
		/// constructor or the factories.
		/// </summary>
		public AGE_Matrix_33(float dia)
		{
			col = new float[3][];
			col[0] = new float[3];
			col[1] = new float[3];
			col[2] = new float[3];
			for(int i=0;i<3;i++)
			{
				for(int j =0;j<3;j++)
					col[i][j] = (i==j)?dia:0;
			}
		}
		
		public static AGE_Matrix_33 Identity()	//Identity Matrix [[1,0,0],[0,1,0],[0,0,1]]
		{
			return new AGE_Matrix_33(1);
		}
		public static AGE_Matrix_33 Zero()	//zero Matrix [[0,0,0],[0,0,0],[0,0,0]]
		{
			return new AGE_Matrix_33(0);
		}
		public static AGE_Matrix_33 Intialize(ref float[] List)
		{
			if(List.Length!=9)
				throw new System.ArgumentException("Initialization List != 9");
			AGE_Matrix_33 Mat = Zero();
			// Values are read column by column: index i goes to column i/3, row i%3. So {1,...,9}
			// puts 4 at col[1][0], and the first printed row is 1 4 7.
			for(int i=0;i<List.Length;i++)
			{
				int X = i/3;
				int Y = i - (3*X);
				Mat.col[X][Y] = List[i];
			}
			return Mat;
		}
		
		public static AGE_Matrix_33 FromVector(ref AGE_Vector3Df V_Up, ref AGE_Vector3Df V_Dir)	//derive the matrix in reference to two vector , dir vector and the view up vector;
		{
			AGE_Matrix_33 Mat = Zero();
			// The first column is the normalised cross product of up and direction. The up and
			// direction vectors go into the second and third columns as given, without
			// normalising.
			AGE_Vector3Df Vec = AGE_Vector3Df.CrossProduct(ref V_Up , ref V_Dir);
			Vec = Vec.UnitVector();	//normalise the vector;
			
			Mat.col[0][0] = Vec.X;
			Mat.col[0][1] = Vec.Y;
			Mat.col[0][2] = Vec.Z;
			
			Mat.col[1][0] = V_Up.X;
			Mat.col[1][1] = V_Up.Y;
			Mat.col[1][2] = V_Up.Z;
			
			Mat.col[2][0] = V_Dir.X;
			Mat.col[2][1] = V_Dir.Y;
			Mat.col[2][2] = V_Dir.Z;
			return Mat;
		}
		public static AGE_Matrix_33 FromMattrix33(ref AGE_Matrix_33 Org)
		{
			// Copying element by element into fresh arrays means later edits to either matrix do
			// not reach the other, unlike assigning the struct.
			AGE_Matrix_33 Mat = AGE_Matrix_33.Zero();
			Mat.col[0][0] = Org.col[0][0];
			Mat.col[0][1] = Org.col[0][1];
			Mat.col[0][2] = Org.col[0][2];
			Mat.col[1][0] = Org.col[1][0];
			Mat.col[1][1] = Org.col[1][1];
			Mat.col[1][2] = Org.col[1][2];
			Mat.col[2][0] = Org.col[2][0];
			Mat.col[2][1] = Org.col[2][1];
			Mat.col[2][2] = Org.col[2][2];
			return Mat;
		}

		
		public static AGE_Matrix_33 RotationMatrix_X(float Thetarads)	//Rotation matrix about x-axis
		{		
			AGE_Matrix_33 R = Identity();
			float C,S;
			C = (float)System.Math.Cos(Thetarads);
			S = (float)System.Math.Sin(Thetarads);
			// Read as rows, this gives (1,0,0), (0,C,-S), (0,S,C); col[2][1] is row 1, column 2.
			// The Y and Z versions below follow the same layout.
			R.col[1][1] = C;
			R.col[2][1] =-S;
			R.col[1][2] = S;
			R.col[2][2] = C;
			return R;
		}
		public static AGE_Matrix_33 RotationMatrix_Y(float Theta_Rads)	//Rotation matrix about y-axis
		{
			AGE_Matrix_33 R = Identity();
			float C,S;
			C = (float)System.Math.Cos(Theta_Rads);
			S = (float)System.Math.Sin(Theta_Rads);
			R.col[0][0] = C;
			R.col[2][0] = S;
			R.col[0][2] =-S;
			R.col[2][2] = C;
			return R;
		}
		public static AGE_Matrix_33 RotationMatrix_Z(float Theta_Rads)	//Rotaion matrix about z-axis
		{
			AGE_Matrix_33 R = Identity();
			float C,S;
			C = (float)System.Math.Cos(Theta_Rads);
			S = (float)System.Math.Sin(Theta_Rads);
			R.col[0][0] = C;
			R.col[1][0] = -S;
			R.col[0][1] = S;
			R.col[1][1] = C;
			return R;
		}
		public void Transpose()
		{
			float temp;
			for(int i=0;i<3;i++)
			{
				for(int j=0;j<3;j++)
				{
					// Only pairs below the diagonal (j < i) are swapped. Going past the diagonal
					// would swap each pair back and leave the matrix unchanged.
					if(j==i)
						break;
					temp = col[i][j];
					col[i][j] = col[j][i];
					col[j][i] = temp;
				}
			}
		}
		public override string ToString()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();
			for(int i =0;i<3;i++)
			{
				// Row i is printed by taking the ith entry of each column.
				str.AppendFormat("\n| {0} {1} {2}|",col[0][i],col[1][i],col[2][i]);
			}
			return str.ToString();
		}
		
		//-------------------matrix mathematical operations---------------------
		//1. multiply matrix
		public static AGE_Matrix_33 operator *(AGE_Matrix_33 lfs, AGE_Matrix_33 rhs)
		{
			AGE_Matrix_33 Mat = new AGE_Matrix_33(0);
			for(int i=0;i<3;i++)
			{
				for(int j=0;j<3;j++)
				{
					for(int k=0;k<3;k++)
					{
						// Result row i, column j is the dot product of lfs row i and rhs column j.
						// The += relies on Mat starting at zero.
						Mat.col[j][i] += lfs.col[k][i]*rhs.col[j][k];
					}
				}
			}
			return Mat;
		}
		public static AGE_Matrix_33 op_MultiplicationAssignment(AGE_Matrix_33 lfs, AGE_Matrix_33 rhs)
		{
			// The compound assignment uses the operator above and binds a new matrix to the local
			// copy, so the arrays of the caller's lfs are not modified.
			lfs *=rhs;
			return lfs;
		}
		//2. vector multiply
		public static AGE_Vector3Df operator *(AGE_Matrix_33 lfs, AGE_Vector3Df V)
		{
			return new AGE_Vector3Df()
			{
				X = (lfs.col[0][0] * V.X + lfs.col[1][0] * V.Y + lfs.col[2][0] * V.Z),
				Y = (lfs.col[0][1] * V.X + lfs.col[1][1] * V.Y + lfs.col[2][1] * V.Z),
				Z = (lfs.col[0][2] * V.X + lfs.col[1][2] * V.Y + lfs.col[2][2] * V.Z)
			};
		}
		//3. mutiply the scaler
		public static AGE_Matrix_33 operator *(AGE_Matrix_33 lfs , float Scaler)
		{
			AGE_Matrix_33 Mat = new AGE_Matrix_33(0);
			for(int i=0;i<3;i++)
			{
				for(int j=0;j<3;j++)
				{
					Mat.col[j][i] = lfs.col[j][i]*Scaler;
				}
			}
			return Mat;
		}
		
		
		public AGE_Matrix_33 Inverse()
		{
			AGE_Matrix_33 Mat = Zero();
			// The determinant comes from cofactor expansion. A singular matrix gives zero, which
			// makes inverseScaler infinite and the entries infinite or NaN without raising an
			// exception.
			float scaler = col[0][0] * (col[2][2] * col[1][1] - col[2][1] * col[1][2]) - col[0][1] * (col[1][0] * col[2][2] - col[1][2] * col[2][0]) + col[0][2] * (col[1][0] * col[2][1] - col[1][1] * col[2][0]);
			float inverseScaler = 1/scaler;
			Mat.col[0][0] = inverseScaler * (col[1][1] * col[2][2] - col[1][2] * col[2][1]);
			Mat.col[0][1] = inverseScaler * (col[0][2] * col[2][1] - col[0][1] * col[2][2]);
			Mat.col[0][2] = inverseScaler * (col[0][1] * col[1][2] - col[0][2] * col[1][1]);
			Mat.col[1][0] = inverseScaler * (col[1][2] * col[2][0] - col[1][0] * col[2][2]);
			Mat.col[1][1] = inverseScaler * (col[0][0] * col[2][2] - col[0][2] * col[2][0]);
			Mat.col[1][2] = inverseScaler * (col[0][2] * col[1][0] - col[0][0] * col[1][2]);
			Mat.col[2][0] = inverseScaler * (col[1][0] * col[2][1] - col[1][1] * col[2][0]);
			Mat.col[2][1] = inverseScaler * (col[0][1] * col[2][0] - col[0][0] * col[2][1]);
			Mat.col[2][2] = inverseScaler * (col[0][0] * col[1][1] - col[0][1] * col[1][0]);
			return Mat;
		}
		
		public float[][] GetListValues()
		{
			// Returns the internal arrays themselves, so writes through the result change this
			// matrix.
			return col;
		}
	}
}
