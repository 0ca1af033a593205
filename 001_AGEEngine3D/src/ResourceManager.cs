using System;
using System.Collections.Generic;
using AGE_Engine3D.Text;
using AGE_Engine3D.RenderObjects;
using System.Windows.Forms;

namespace AGE_Engine3D
{
   /// <summary>
   /// Global registry of search folders and loaded resources; Initialize must run before fonts can
   /// be built.
   /// </summary>
   public static class ResourceManager
   {
      public static Boolean IsInitialized = false;
      public static IntPtr DeviseContext = IntPtr.Zero;
      public static List<String> ResourcePath = new List<String>();
      public static List<IMeshResource> MeshResources = new List<IMeshResource>();
      public static List<ITextureResource> TextureResources = new List<ITextureResource>();
      public static List<ISoundResource> SoundResources = new List<ISoundResource>();
      public static List<IFont> FontResources = new List<IFont>();

      public static void Initialize(IntPtr CurrentDC)
      {
         DeviseContext = CurrentDC;
         //For now just clean the Resource Paths and initialize as required..
         ResourcePath.Clear();
         // Disposes every cached resource before the lists are cleared, so re-initializing
         // releases the old ones.
         CleanExistingResouses();
         GC.Collect();
         // Order matters: the Assets folder beside the program is searched first.
         AddAssetFolders(Application.StartupPath + "\\Assets\\");
         // Second set of folders two levels above the startup folder.
         System.IO.DirectoryInfo Dinfo =System.IO.Directory.GetParent(Application.StartupPath).Parent;
         AddAssetFolders(Dinfo.FullName + "\\Assets\\");

         IsInitialized = true;
         // Builds a default Verdana font right after the initialized flag is set, since font
         // loading is skipped until then.
         LoadFontOutLine("Verdana", 12, 0, 0, 0, 700, false, false, false);
      }
      /// <summary>
      /// Searches BasePath (ending with a separator), then its Meshes, Textures, Sounds and
      /// Compiled folders, in place of the folders Initialize laid out.
      /// </summary>
      public static void SetAssetPath(String BasePath)
      { 
         ResourcePath.Clear();
         AddAssetFolders(BasePath);
      }
      private static void AddAssetFolders(String BasePath)
      {
         ResourcePath.Add(BasePath);
         ResourcePath.Add(BasePath + "Meshes\\");
         ResourcePath.Add(BasePath + "Textures\\");
         ResourcePath.Add(BasePath + "Sounds\\");
         ResourcePath.Add(BasePath + "Compiled\\");
      }
      private static void CleanExistingResouses()
      {
         foreach (IMeshResource MR in MeshResources)
            MR.Dispose();
         MeshResources.Clear();
         foreach (ITextureResource TR in TextureResources)
            TR.Dispose();
         TextureResources.Clear();
         foreach (ISoundResource SR in SoundResources)
            SR.Dispose();
         SoundResources.Clear();
         foreach (IFont Fon in FontResources)
            Fon.Dispose();
         FontResources.Clear();
      }
      /// <summary>
      ///Loads a Mesh file into the reference resource Manager. 
      ///As of this verison the loader supports Wavefront Obj
      ///Later versions will Support All type files.
      /// </summary>
      /// <param name="FileName"></param>
      /// <returns>True or False Depending weather the operation succceeded or failed</returns>
      public static Boolean LoadMeshResouse(String FileName)
      {
         // Folders are searched in ResourcePath order and the first matching file with a supported
         // extension wins.
         Boolean Success = false;
         // Searching the Current Resource paths for a File with the passed name
         String FullFileName = "";
         MeshContainer NewMesh = null;
         foreach (String CPath in ResourcePath)
         {
            FullFileName = CPath + FileName;
            if (System.IO.File.Exists(FullFileName))
            {
               String TypeExt = System.IO.Path.GetExtension(FullFileName);
               // Only .OBJ is handled; files with other extensions are skipped and the search
               // continues in later folders.
               switch (TypeExt.ToUpper())
               {
                  case ".OBJ":
                     {
                        NewMesh = MeshContainer.LoadObjFile(FullFileName);
                        if (NewMesh != null)
                        {
                           NewMesh.Initialize(); // Start This function
                           MeshResources.Add(NewMesh);
                           Success = true;
                        }
                        break;
                     }
               }
               // Stops after the first successful load, so the same file name in later folders is
               // ignored.
               if (Success) break;
            }
         }
         return (Success);
      }
      /// <summary>
      /// Very dangerous function, don't use if you don't know what you doing
      /// The correct way of doing things is to Request a Clone of a resource 
      /// object and maniplate the clone rather than the original Mesh
      /// </summary>
      /// <param name="MeshName">The Mesh Name to Retrive</param>
      /// <returns>An IMeshObject , use only with RndMesh object.should not be called explictly</returns>
      public static IMeshResource GetMeshObject(String MeshName)
      {
         IMeshResource MeshObj = null;
         // Lookup is by file name without extension, so "cube.obj" and "cube" find the same mesh.
         String Name = System.IO.Path.GetFileNameWithoutExtension(MeshName);
         foreach (IMeshResource IMO in MeshResources)
         {
            if (IMO.ResourceName == Name)
            {
               MeshObj = IMO;
               break;
            }
         }
         return (MeshObj);
      }
      /// <summary>
      /// Loads an outline Type Font into the Resource manger. all further calles to 
      /// Draw text will use The font. Each Call to this will cause a memory allocation
      /// Don't call to often, 
      /// </summary>
      /// <param name="FontName"></param>
      /// <param name="FontHeight"></param>
      /// <param name="FontWidth"></param>
      /// <param name="AngleOfEscapement"></param>
      /// <param name="OrientationAngle"></param>
      /// <param name="FontWieght"></param>
      /// <param name="IsItalic"></param>
      /// <param name="IsUnderline"></param>
      /// <param name="IsStrikeout"></param>
      /// <returns></returns>
      public static Boolean LoadFontOutLine(String FontName,
                           Int32 FontHeight, Int32 FontWidth,
                           Int32 AngleOfEscapement, Int32 OrientationAngle,
                           Int32 FontWieght, Boolean IsItalic,
                           Boolean IsUnderline, Boolean IsStrikeout)
      {
         // Returns false both when not initialized and when a font of the same name already
         // exists.
         Boolean Success = false;
         if (IsInitialized)
         {
            Boolean FontExists = false;
            foreach (IFont Font in FontResources)
            {
               // Only the name is compared, so a second request with a different size or weight
               // does not build a new font.
               if (Font.FontName == FontName)
                  FontExists = true;
            }
            if (!FontExists)
            {
               OutLineTypeFont NewFont = new OutLineTypeFont();
               if (NewFont.BuildFont(DeviseContext, FontName, FontHeight, FontWidth,
                                   AngleOfEscapement, OrientationAngle,
                                   FontWieght, IsItalic, IsUnderline, IsStrikeout))
               {
                  FontResources.Add(NewFont);
                  Success = true;
               }
               else
               {
                  NewFont = null;
               }
               GC.Collect();
            }
         }
         return(Success);
      }

      public static IFont GetFont(string FontName)
      {
         // Returns null when no font with this exact name is loaded.
         IFont Tmp = null;
         foreach (IFont Font in FontResources)
         {
            if (Font.FontName == FontName)
            {
               Tmp = Font;
               break;
            }
         }
         return (Tmp);
      }
   }
}
