/*
 * Provides the program's images as static properties, and each getter builds a blank Bitmap of a
 * fixed size. The logo and the waiting image are 64 by 64, the login background is 590 by 286,
 * close is 16 by 16, and the rest are 32 by 32.
 */
using System.Drawing;

namespace VLink.Properties
{
    /// <summary>
    /// The program's images. The art is not part of the sources: every image is a blank
    /// (transparent) placeholder of the size it is shown at.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each read constructs a new Bitmap, so two reads never share an object, and the caller
        /// owns and must dispose of what it gets.
        /// </summary>
        internal static Bitmap logo_64 { get { return new Bitmap(64, 64); } }
        internal static Bitmap waiting { get { return new Bitmap(64, 64); } }
        internal static Bitmap login_bg { get { return new Bitmap(590, 286); } }
        internal static Bitmap close { get { return new Bitmap(16, 16); } }
        internal static Bitmap device { get { return new Bitmap(32, 32); } }
        internal static Bitmap param { get { return new Bitmap(32, 32); } }
        internal static Bitmap test { get { return new Bitmap(32, 32); } }
        internal static Bitmap save { get { return new Bitmap(32, 32); } }
        internal static Bitmap log { get { return new Bitmap(32, 32); } }
        internal static Bitmap curve { get { return new Bitmap(32, 32); } }
        internal static Bitmap progress { get { return new Bitmap(32, 32); } }
        internal static Bitmap load { get { return new Bitmap(32, 32); } }
        internal static Bitmap report { get { return new Bitmap(32, 32); } }
        internal static Bitmap download { get { return new Bitmap(32, 32); } }
        internal static Bitmap scan { get { return new Bitmap(32, 32); } }
        internal static Bitmap start { get { return new Bitmap(32, 32); } }
        internal static Bitmap pause { get { return new Bitmap(32, 32); } }
        internal static Bitmap stop { get { return new Bitmap(32, 32); } }
    }
}
