using System;
using System.Collections.Generic;
using AGE_Engine3D.Math;
using Tao.OpenGl;
using AGE_Engine3D.RenderObjects;

// This file contains the spatial container for most Spatial Nodes
// Each node has a Local Transform Matrix (H-Model.)
// World Transformation and NodeGeometry (If any)

namespace AGE_Engine3D.Spatial
{
   /// <summary>
   /// Scene node: its final matrix is the parent's world matrix times its own local matrix, and it
   /// pushes that result to its children.
   /// </summary>
   public class SpatialBaseContainer : ISpatialNode,IRenderOpenGL
   {
      // Transformation Matrix Local - Model - World
      private AGE_Matrix_44 HWorld;
      public AGE_Matrix_44 WorldTransform
      {
         get { return HWorld; }
         // Changing the world matrix only marks the total matrix stale; children are updated on
         // the next render.
         set { HWorld = value;IsHTotalUpdated = false; }
      }
      private AGE_Matrix_44 HModel;
      public AGE_Matrix_44 LocalTransform
      {
         get 
         {
            // Pending Now* operations are folded into the local matrix before it is returned.
            if (!IsHModelUpdated) UpdateHModel();
            return (HModel); 
         }
         set { HModel = value; IsHTotalUpdated = false; }
      }
      private AGE_Matrix_44 TemparyHModel;
      private AGE_Matrix_44 ResetHModel;
      private AGE_Matrix_44 HTotal;
      // Status Markers
      private Boolean IsHModelUpdated = false;
      private Boolean IsHTotalUpdated = false;
      //Container Management
      private List<ISpatialNode> Children = new List<ISpatialNode>();
      // Implementing IRenderOpenGL
      public IRenderOpenGL Geometry = null;
      // Hidden and Visable 
      private Boolean Visable = true;
      public Boolean IsVisable
      {
         get { return Visable; }
         set { Visable = value; }
      }
      public SpatialBaseContainer()
      {
         HWorld = AGE_Matrix_44.Identity();
         HModel = AGE_Matrix_44.Identity();
         TemparyHModel = AGE_Matrix_44.Identity();
         ResetHModel = AGE_Matrix_44.Identity();
      }
      // Control of Spatial Matrix
      private void UpdateHModel()
      {
         // Perform the Following:
         // HModel = HModel*TempHModel
         // ResetTempMatrix to Identity
         // Indicate that HModel is updated
         HModel*=TemparyHModel;
         TemparyHModel = AGE_Matrix_44.Identity();
         IsHModelUpdated = true;
         IsHTotalUpdated = false;
      }
      private void UpdateHTotal()
      {
         // IF Total matrix is not updated, incdicate this and setup the 
         // childe nodes
         // Double indicate that HModel is updated
         if (!IsHModelUpdated) UpdateHModel();
         // Children are cast to SpatialBaseContainer here, so every child added must be of that
         // type.
         HTotal = HWorld * HModel;
         foreach (SpatialBaseContainer node in Children)
            node.WorldTransform = HTotal;
         IsHTotalUpdated = true;
      }
      public void Set_Current_HModel_To_Default()
      {
         // Sets the current Model Transform Absoulute 
         if (!IsHModelUpdated) UpdateHModel();
         ResetHModel = AGE_Matrix_44.FromMattrix44(ref HModel);
      }
      /// <summary>
      /// Replaces HModel with the stored reset matrix and drops any pending operations.
      /// </summary>
      public void Reset_Default()
      {
         // Reseting The Model back from the Last Setup Transformation matrix
         HModel = AGE_Matrix_44.FromMattrix44(ref ResetHModel);
         TemparyHModel = AGE_Matrix_44.Identity();
         IsHModelUpdated = true;
         IsHTotalUpdated = false;
      }
      public void NowScale(AGE_Vector3Df Scale)
      {
         //don't just apply the scale, add it to the temporary matrix
         TemparyHModel.col[0][0]*=Scale._X;
         TemparyHModel.col[1][1]*=Scale._Y;
         TemparyHModel.col[2][2]*=Scale._Z;

         IsHModelUpdated = false;
         IsHTotalUpdated = false;
      }
      public void NowMove(AGE_Vector3Df Delta)
      {
         // Translation sits in column 3, which adds to the offset already pending.
         TemparyHModel.col[3][0] += Delta._X;
         TemparyHModel.col[3][1] += Delta._Y;
         TemparyHModel.col[3][2] += Delta._Z;
         IsHModelUpdated = false;
         IsHTotalUpdated = false;
      }
      // Different Rotation Schemes
      public void NowRotate(AGE_Vector3Df Axis, Single DeltaAngle)
      {
         AGE_Quaternion Q = new AGE_Quaternion(DeltaAngle, Axis);
         TemparyHModel *= AGE_Matrix_44.HRotation(ref Q);
         IsHModelUpdated = false;
         IsHTotalUpdated = false;
      }
      public void NowRotate(Single First_The_Xaxis_Angle, Single Next_The_Yaxis_Angle,
                        Single Finnaly_The_Zaxis_Angle)
      {
         TemparyHModel *= AGE_Matrix_44.HRotation(First_The_Xaxis_Angle,
                                                  Next_The_Yaxis_Angle,
                                                  Finnaly_The_Zaxis_Angle);
         IsHModelUpdated = false;
         IsHTotalUpdated = false;
      }
      #region Rendering the Container

      public void AddChildren(ISpatialNode NewKid)
      {
         // Adds a Cihld to this Node (IS HIS FAMILY...)
         Children.Add(NewKid);
         // The total matrix is marked stale so the next render hands the new child its world.
         IsHTotalUpdated = false;
      }

      /// <summary>
      /// Loads an absolute matrix rather than pushing one, so each node's HTotal must already
      /// include all parent transforms.
      /// </summary>
      public void RenderOpenGL()
      {
         Gl.glMatrixMode(Gl.GL_MODELVIEW);
         // Update Matrices if Any change happened
         if (!IsHModelUpdated) UpdateHModel();
         // Children receive their world matrix here, before they render below.
         if (!IsHTotalUpdated) UpdateHTotal();
         // Apply The matrix to the OpenGL Scene
         Gl.glLoadMatrixf(HTotal.GetListValues());
         // Apply The Geometry if Any...
         if (Geometry != null)
            Geometry.RenderOpenGL();
         // Now Render His family
         foreach (ISpatialNode node in Children)
            if (node.IsVisable) node.RenderOpenGL();
      }
      #endregion
   }
}
