// The program's images (art missing: every entry is a blank placeholder PNG, Resources/blank.png).
namespace OilLabData.Properties
{
    using System.Drawing;
    using System.Resources;

    internal class Resources
    {
        /// <summary>
        /// Shared by all the image properties and created on first use by the getter below.
        /// </summary>
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created lazily from the embedded resources of this assembly.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("OilLabData.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each property asks the manager for its entry by name on every access and casts the
        /// result to Bitmap, so an entry of another type throws InvalidCastException.
        /// </summary>
        internal static Bitmap limsSplash { get { return (Bitmap)ResourceManager.GetObject("limsSplash"); } }
        internal static Bitmap label { get { return (Bitmap)ResourceManager.GetObject("label"); } }
        internal static Bitmap OilAnalysisRMS1 { get { return (Bitmap)ResourceManager.GetObject("OilAnalysisRMS1"); } }
        internal static Bitmap galvivio { get { return (Bitmap)ResourceManager.GetObject("galvivio"); } }
    }
}
