/*
 * Exposes the program's icon and four bitmaps as typed read-only properties. Each getter asks one
 * shared ResourceManager for its object by name on every access and casts it to Icon or Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace Multi_Convert.Properties
{
    /// <summary>
    /// Typed access to the icon and images in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resources' name in this assembly, or the getters
        /// throw MissingManifestResourceException when first read.
        /// </summary>
        private static ResourceManager resourceMan = new ResourceManager("Multi_Convert.Properties.Resources", typeof(Resources).Assembly);

        internal static Icon Application
        {
            get { return (Icon)resourceMan.GetObject("Application"); }
        }

        internal static Bitmap Edit_Add_16
        {
            get { return (Bitmap)resourceMan.GetObject("Edit_Add_16"); }
        }

        internal static Bitmap Edit_16
        {
            get { return (Bitmap)resourceMan.GetObject("Edit_16"); }
        }

        internal static Bitmap Edit_Delete_16
        {
            get { return (Bitmap)resourceMan.GetObject("Edit_Delete_16"); }
        }

        internal static Bitmap Button_OK_16
        {
            get { return (Bitmap)resourceMan.GetObject("Button_OK_16"); }
        }
    }
}
