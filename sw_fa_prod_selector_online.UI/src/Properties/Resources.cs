using System.Drawing;

namespace sw_fa_prod_selector_online.UI.Properties
{
    /// <summary>
    /// The forms' pictures. The art itself is missing: each one is a blank placeholder of the size it is shown at.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap logo => new Bitmap(24, 24);
        internal static Bitmap setup => new Bitmap(24, 24);
        internal static Bitmap personnel => new Bitmap(24, 24);
        internal static Bitmap loading => new Bitmap(64, 64);
        internal static Bitmap empty_03 => new Bitmap(120, 120);
    }
}
