/*
 * Draws a parametric die-cut carton layout and exposes it to a host through the IPlugin and
 * IPluginExt1 interfaces, along with fixed metadata, its own source text read from an embedded
 * resource, and an unused thumbnail slot. The host reads Parameters to get a stack of four named
 * values (A, H, g, p) with defaults, and passes a stack back to CreateFactoryEntities. That method
 * derives a panel width l and corner cut e from A, then lays out eight side panels of width l and
 * height H separated by creases. It adds a tapered glue flap on the left, a regular octagon of
 * side l above and below the third panel, and tapered flaps of depth p on the other seven panels.
 * Everything is drawn into a local PicFactory, and the result is handed to the caller's factory in
 * a single final call. Apart from the stored host reference and the two angle-conversion
 * constants, no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sharp3D.Math.Core;
using Pic.Plugin;
using Pic.Factory2D;

namespace Pic.Plugin.C1050
{
    /// <summary>
    /// Ecma C1050 Parametric Component
    /// </summary>
    public class Plugin : IPlugin, IPluginExt1
    {
        #region IPlugin Member
        /// <summary>
        /// Holds whatever the host assigns through the Host property; nothing else in this class
        /// reads it.
        /// </summary>
        IPluginHost myHost = null;
        /// <summary>
        /// 2·asin(1) is π, so this is π/180; for example 45 · deg2rad ≈ 0.7854 radians, which is
        /// what cosd(45) feeds to Math.Cos.
        /// </summary>
        private double deg2rad = 2.0 * System.Math.Asin(1.0) / 180;
        /// <summary>
        /// The inverse factor, 180/π, used by the arc functions below to turn radians back into
        /// degrees.
        /// </summary>
        private double rad2deg = 180 / (2.0 * System.Math.Asin(1.0));

        /// <summary>
        /// Constructor
        /// </summary>
        public Plugin() { }

        /// <summary>
        /// Fixed metadata strings returned on every read; none of them depends on the parameters.
        /// </summary>
        public string Description { get { return ("Ecma C1050 Parametric Component"); } }
        public string Author { get { return ("dorrevio"); } }
        public string Name { get { return ("C1050"); } }
        public string Version { get { return ("1.0.0.0"); } }
        public string SourceCode
        {
            get
            {
                // The resource name must match the manifest name embedded in this assembly. If it
                // does not, GetManifestResourceStream returns null and the StreamReader
                // constructor throws ArgumentNullException. Each read of SourceCode opens and
                // reads the resource again.
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("pluginCode.cs");
                System.IO.StreamReader sr = new System.IO.StreamReader(stream);
                string source = sr.ReadToEnd();
                // The reader is closed before the stream it wraps, and the text already read stays
                // in source.
                sr.Close();
                stream.Close();
                return (source);
            }
        }
        /// <summary>
        /// Reports no embedded image, which agrees with Thumbnail returning null below.
        /// </summary>
        public bool HasEmbeddedThumbnail { get { return (false); } }
        public Bitmap Thumbnail { get { return (null); } }

        /// <summary>
        /// Initialize and Dispose do no work; the only setup this class receives is the host
        /// reference assigned through Host.
        /// </summary>
        public void Initialize()
        {
        }
        public void Dispose()
        {
        }
        /// <summary>
        /// Plain get/set over myHost with no checks, so a null assignment is stored as-is.
        /// </summary>
        public IPluginHost Host { get { return (myHost); } set { myHost = value; } }

        #endregion
        #region Maxima functions


        /// <summary>
        /// Degree-based wrappers: the argument is in degrees and is converted with deg2rad before
        /// calling System.Math; for example, cosd(45) ≈ 0.70711.
        /// </summary>
        private double sind(double x)
        {
            return System.Math.Sin(x * deg2rad);
        }
        private double cosd(double x)
        {
            return System.Math.Cos(x * deg2rad);
        }
        private double tand(double x)
        {
            return System.Math.Tan(x * deg2rad);
        }
        /// <summary>
        /// Capitalised variants behave exactly like the lower-case ones above.
        /// </summary>
        private double Sind(double x)
        {
            return System.Math.Sin(x * deg2rad);
        }
        private double Cosd(double x)
        {
            return System.Math.Cos(x * deg2rad);
        }
        private double Tand(double x)
        {
            return System.Math.Tan(x * deg2rad);
        }
        /// <summary>
        /// Returns the square root of x, the same result as Sqrt below; a negative x yields NaN per
        /// Math.Sqrt.
        /// </summary>
        private double sqr(double x)
        {
            return System.Math.Sqrt(x);
        }
        /// <summary>
        /// Result is in degrees. Inputs outside [-1, 1] give NaN, as Math.Asin and Math.Acos do.
        /// </summary>
        private double asind(double x)
        {
            return System.Math.Asin(x) * rad2deg;
        }
        private double acosd(double x)
        {
            return System.Math.Acos(x) * rad2deg;
        }
        /// <summary>
        /// Math.Atan returns values in (-π/2, π/2), so the result lies in (-90, 90) degrees.
        /// </summary>
        private double atand(double x)
        {
            return System.Math.Atan(x) * rad2deg;
        }
        private double Sqrt(double x)
        {
            return System.Math.Sqrt(x);
        }
        private double Asind(double x)
        {
            return System.Math.Asin(x) * rad2deg;
        }
        private double Acosd(double x)
        {
            return System.Math.Acos(x) * rad2deg;
        }
        private double Atand(double x)
        {
            return System.Math.Atan(x) * rad2deg;
        }


        #endregion
        #region IPluginExt1 Member

        /// <summary>
        /// Plugin GUID
        /// </summary>
        public Guid Guid { get { return (new Guid("d00ab8db-9b6f-433e-b62e-0168731d9941")); } }

        /// <summary>
        /// Plugin parameters
        /// </summary>
        public ParameterStack Parameters
        {
            // A new stack is built on every read, so changes a caller makes to a returned stack
            // never alter these defaults.
            get
            {
                ParameterStack stack = new ParameterStack();

                // Defaults are A=160, H=180, g=20, p=20. These names are the exact keys
                // CreateFactoryEntities reads back, so renaming one here requires the same change
                // there.
                stack.AddDoubleParameter("A", "A", 160, 0);
                stack.AddDoubleParameter("H", "H", 180, 0);
                stack.AddDoubleParameter("g", "g", 20, 0);
                stack.AddDoubleParameter("p", "p", 20, 0);
                return (stack);
            }
        }

        /// <summary>
        /// Create Factory Entities
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="stack"></param>
        /// <param name="transform"></param>
        public void CreateFactoryEntities(PicFactory factory, ParameterStack stack, Transform2D transform)
        {
            // All segments go into this local factory in their own coordinate frame; the caller's
            // transform is applied only when they are handed over at the end.
            PicFactory pg = new PicFactory();

            //parameters
            double A = stack.GetDoubleParameterValue("A");
            double H = stack.GetDoubleParameterValue("H");
            double g = stack.GetDoubleParameterValue("g");
            double p = stack.GetDoubleParameterValue("p");

            //internal
            double l = A / (1 + 2 * cosd(45));
            // l is chosen so that an octagon with sides l and 45° corner cuts of e = l·cos45 spans
            // A: e + l + e = l(1 + 2·cos45) = A. With A=160, l ≈ 66.27 and e ≈ 46.86, and each
            // diagonal has length e·√2 = l.
            double e = l * cosd(45);
            // ff is the depth of every tapered flap above and below the panel band.
            double ff = p;
            // Keys 3 to 82 identify each segment. SortedList.Add throws ArgumentException on a
            // repeated key, so a new segment needs an unused number.
            SortedList<uint, PicEntity> pe = new SortedList<uint, PicEntity>();

            //drawing
            double x1 = (double)(0.0);  //this is a dummy
            double y1 = (double)(0.0);  //this is a dummy
            double x2 = (double)(0.0);  //this is a dummy
            double y2 = (double)(0.0);  //this is a dummy

            // Coordinates are offsets from the base point (-182.465, -241.367). Taking X0 = base x
            // + g and Y0 = base y + e + l + e = base y + A, the band's lower edge is Y0 and its
            // upper edge is Y0 + H. With defaults, X0 = -162.465, Y0 = -81.367, and the upper edge
            // is at 98.633. These four creases run along Y0 from X0 to X0+4l.
            x1 = -182.465 + g; x2 = -182.465 + g + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(3, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l; x2 = -182.465 + g + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(4, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l; x2 = -182.465 + g + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(5, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l; x2 = -182.465 + g + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(6, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // Vertical crease at X0+4l, followed by the upper-edge creases running back toward X0.
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + H; pe.Add(7, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(8, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l; x2 = -182.465 + g + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(9, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l; x2 = -182.465 + g; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(10, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // Vertical creases at X0, X0+l, X0+2l and X0+3l (together with X0+4l above) mark the
            // panel boundaries of the left half.
            x1 = -182.465 + g; x2 = -182.465 + g; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e; pe.Add(11, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l; x2 = -182.465 + g + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + H; pe.Add(12, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l; x2 = -182.465 + g + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e; pe.Add(13, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l; x2 = -182.465 + g + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + H; pe.Add(14, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // The glue flap: two slanted cuts step in by about 3.31 at each end down to a vertical
            // cut at base x. The outer edge stays fixed while g widens the flap and moves every
            // panel to the right.
            x1 = -182.465 + g; x2 = -182.465; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + -3.31347; pe.Add(15, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g; x2 = -182.465; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + 3.31348; pe.Add(16, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465; x2 = -182.465; y1 = -241.367 + e + l + e + 3.31348; y2 = -241.367 + e + l + e + H + -3.31347; pe.Add(17, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Creases along Y0 and Y0+H for the right half, panels X0+4l to X0+8l, drawn in the
            // same manner as the left half.
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(18, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(19, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(20, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(21, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(22, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(23, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e; pe.Add(24, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // Vertical creases at X0+6l and X0+5l, with X0+7l drawn just above, complete the
            // internal panel boundaries, eight panels in all.
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + H; pe.Add(25, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e; pe.Add(26, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(27, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // The right edge at X0+8l is a cut rather than a crease, closing the band. With
            // defaults it lies at -162.465 + 8·66.27 ≈ 367.73.
            x1 = -182.465 + g + l + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e; pe.Add(28, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + l; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e; pe.Add(29, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // This upper-edge crease over the panel from X0+2l to X0+3l doubles as the shared side
            // of the top octagon.
            x1 = -182.465 + g + l + l; x2 = -182.465 + g + l + l + l; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H; pe.Add(30, pg.AddSegment(LT.LT_CREASING, 1, 1, x1, y1, x2, y2));
            // Top octagon, cut counter-clockwise from (X0+3l, Y0+H): a diagonal out to X0+3l+e
            // (written 2l - e + A), a vertical of length l, a diagonal in, the top side at Y0+H+A,
            // and the mirrored left side back to X0+2l. Its width is (3l+e) - (2l-e) = l + 2e = A,
            // which is 160 with defaults.
            x1 = -182.465 + g + l + l + l; x2 = -182.465 + g + l + l - e + A; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + e; pe.Add(31, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e + A; x2 = -182.465 + g + l + l - e + A; y1 = -241.367 + e + l + e + H + e; y2 = -241.367 + e + l + e + H + e + l; pe.Add(32, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e + A; x2 = -182.465 + g + l + l + l; y1 = -241.367 + e + l + e + H + e + l; y2 = -241.367 + e + l + e + H + e + l + e; pe.Add(33, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l; x2 = -182.465 + g + l + l; y1 = -241.367 + e + l + e + H + e + l + e; y2 = -241.367 + e + l + e + H + e + l + e; pe.Add(34, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l; x2 = -182.465 + g + l + l - e; y1 = -241.367 + e + l + e + H + e + l + e; y2 = -241.367 + e + l + e + H + e + l; pe.Add(35, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e; x2 = -182.465 + g + l + l - e; y1 = -241.367 + e + l + e + H + e + l; y2 = -241.367 + e + l + e + H + e; pe.Add(36, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e; x2 = -182.465 + g + l + l; y1 = -241.367 + e + l + e + H + e; y2 = -241.367 + e + l + e + H; pe.Add(37, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Top tuck flaps: each one rises ff from a panel corner, stepping in by a fixed amount
            // of about 5.52 that does not scale with any parameter, and is closed by a horizontal
            // cut at Y0+H+ff. These three cuts form the flap on the last panel.
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + 5.52246; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(38, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + l + -5.52197; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(39, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + l + -5.52197; x2 = -182.465 + g + l + l + l + l + l + l + l + 5.52246; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(40, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Flap on the panel from X0+6l to X0+7l, with the same shape as the one above.
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + 5.52341; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(41, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + -5.52347; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(42, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + -5.52344; x2 = -182.465 + g + l + l + l + l + l + l + 5.52344; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(43, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Flaps on the panels starting at X0+5l and X0+4l.
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + -5.52249; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(44, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + 5.52243; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(45, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + 5.52246; x2 = -182.465 + g + l + l + l + l + l + l + -5.52246; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(46, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + -5.52246; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(47, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l + l + 5.52246; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(48, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + 5.52246; x2 = -182.465 + g + l + l + l + l + l + -5.52246; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(49, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // The flap on the panel from X0+3l to X0+4l has only one slanted cut. Its horizontal
            // stops at X0+3l+ff, the point where octagon diagonal 31 (rising e over e at 45°)
            // reaches height ff, so that diagonal serves as the flap's left side. This meeting
            // holds only while p ≤ e (20 ≤ 46.86 with defaults).
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l + l + -5.52249; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(50, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + -5.52246; x2 = -182.465 + g + l + l + l + ff; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(51, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Flap on the first panel, from X0 to X0+l.
            x1 = -182.465 + g; x2 = -182.465 + g + 5.52271; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(52, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l; x2 = -182.465 + g + l + -5.52246; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(53, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + -5.52246; x2 = -182.465 + g + 5.52271; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(54, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // The flap on the panel from X0+l to X0+2l ends at X0+2l-ff, where octagon diagonal 37
            // falls through height ff, so that diagonal closes the flap on the right.
            x1 = -182.465 + g + l; x2 = -182.465 + g + l + 5.52245; y1 = -241.367 + e + l + e + H; y2 = -241.367 + e + l + e + H + ff; pe.Add(55, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + 5.52246; x2 = -182.465 + g + l + l + -ff; y1 = -241.367 + e + l + e + H + ff; y2 = -241.367 + e + l + e + H + ff; pe.Add(56, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Bottom flaps mirror the top ones about Y0, using -ff, starting with the last two
            // panels.
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + 5.52341; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(57, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + -5.52347; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(58, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + -5.52344; x2 = -182.465 + g + l + l + l + l + l + l + 5.52344; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(59, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + 5.52246; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(60, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + l + l + -5.52197; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(61, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + l + l + l + -5.52197; x2 = -182.465 + g + l + l + l + l + l + l + l + 5.52246; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(62, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Bottom octagon, mirroring the top one below the panel from X0+2l to X0+3l, sharing
            // crease 5 and spanning Y0-A to Y0. With defaults it runs from y = -241.367 to -81.367
            // and from x ≈ -76.78 to 83.22.
            x1 = -182.465 + g + l + l + l; x2 = -182.465 + g + l + l - e + A; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l; pe.Add(63, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e + A; x2 = -182.465 + g + l + l - e + A; y1 = -241.367 + e + l; y2 = -241.367 + e; pe.Add(64, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e + A; x2 = -182.465 + g + l + l + l; y1 = -241.367 + e; y2 = -241.367 + 0; pe.Add(65, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // This bottom side lies at the base y itself, the lowest point of the layout for any
            // A.
            x1 = -182.465 + g + l + l + l; x2 = -182.465 + g + l + l; y1 = -241.367 + 0; y2 = -241.367 + 0; pe.Add(66, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l; x2 = -182.465 + g + l + l - e; y1 = -241.367 + 0; y2 = -241.367 + e; pe.Add(67, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e; x2 = -182.465 + g + l + l - e; y1 = -241.367 + e; y2 = -241.367 + e + l; pe.Add(68, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l - e; x2 = -182.465 + g + l + l; y1 = -241.367 + e + l; y2 = -241.367 + e + l + e; pe.Add(69, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Bottom flaps on the panels starting at X0+5l and X0+4l, mirroring keys 44 to 49.
            x1 = -182.465 + g + l + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + l + -5.52249; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(70, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + 5.52243; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(71, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l + 5.52246; x2 = -182.465 + g + l + l + l + l + l + l + -5.52246; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(72, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + l; x2 = -182.465 + g + l + l + l + l + l + -5.52249; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(73, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l + l + 5.52243; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(74, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + 5.52246; x2 = -182.465 + g + l + l + l + l + l + -5.52246; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(75, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // As on top, this flap's horizontal stops at X0+3l+ff on diagonal 63, which again
            // needs p ≤ e.
            x1 = -182.465 + g + l + l + l + l; x2 = -182.465 + g + l + l + l + l + -5.52249; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(76, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + l + l + l + -5.52246; x2 = -182.465 + g + l + l + l + ff; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(77, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Mirrors keys 55 and 56: the horizontal ends at X0+2l-ff on diagonal 69.
            x1 = -182.465 + g + l; x2 = -182.465 + g + l + 5.52245; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(78, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + 5.52246; x2 = -182.465 + g + l + l + -ff; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(79, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Bottom flap on the first panel, mirroring keys 52 to 54.
            x1 = -182.465 + g; x2 = -182.465 + g + 5.52271; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(80, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l; x2 = -182.465 + g + l + -5.52247; y1 = -241.367 + e + l + e; y2 = -241.367 + e + l + e + -ff; pe.Add(81, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            x1 = -182.465 + g + l + -5.52246; x2 = -182.465 + g + 5.52271; y1 = -241.367 + e + l + e + -ff; y2 = -241.367 + e + l + e + -ff; pe.Add(82, pg.AddSegment(LT.LT_CUT, 1, 1, x1, y1, x2, y2));
            // Hands the whole local drawing to the caller's factory with the given transform; none
            // of the coordinates above apply that transform themselves.
            factory.AddEntities(pg, transform);
        }
        /// <summary>
        /// Calculate image X offset
        /// </summary>
        /// <param name="stack"></param>
        /// <returns></returns>
        public double ImpositionOffsetX(ParameterStack stack) { return (0); }

        /// <summary>
        /// Calculate image Y offset
        /// </summary>
        /// <param name="stack"></param>
        /// <returns></returns>
        public double ImpositionOffsetY(ParameterStack stack) { return (0); }
        #endregion
    }
}
