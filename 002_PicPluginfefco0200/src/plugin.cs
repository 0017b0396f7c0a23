using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Pic.Factory2D;
using Pic.Plugin;
using Sharp3D.Math.Core;

namespace Pic.Plugin.fefco0200
{
	public class Plugin : IPlugin, IPluginExt1
	{
		/// <summary>
		/// refers to the global Pic dll functionalities that we can make use of
		/// </summary>
		private IPluginHost myHost = null;
		/// <summary>
		/// Math.Asin(1.0) is pi/2, so this is pi/180. rad2deg below is its reciprocal.
		/// </summary>
		private double deg2rad = 2.0 * Math.Asin(1.0) / 180.0;
		private double rad2deg = 180.0 / (2.0 * Math.Asin(1.0));
		
		public Plugin()
		{

		}
		
		#region Plugin implentation of IPlugin
		
		public string Description
		{
			get { return "Fefco 0200 Parametric Component"; }
		}
		
		public string Author
		{
			get { return "dorrevio"; }
		}
		
		public string Name
		{
			get { return "fefco0200"; }
		}
		
		public string Version
		{
			get { return "1.0.0.0"; }
		}
		
		public string SourceCode
		{
			get // GET THE ASSEMBLY SOURCE
			{
				// The resource name must match the embedded file name exactly. If the resource is
				// missing, the StreamReader constructor receives a null stream and throws.
				Stream asm = Assembly.GetExecutingAssembly().GetManifestResourceStream ("pluginCode.cs");
				StreamReader sr = new StreamReader(asm);
				string text = sr.ReadToEnd();
				sr.Close (); asm.Close ();
				
				return text;
			}
		}
		
		/// <summary>
		/// Indicates whether a thumbnail can be provided by the component
		/// </summary>
		public bool HasEmbeddedThumbnail
		{
			get { return false; }
		}
		
		/// <summary>
		/// This thumbnail will be shown on the component selection dialogue
		/// </summary>
		/// <remarks>the Bitmap size can be any dimension, but make sure that it is square and 
		///          has a decent size for a thumbnail 128x128 pixels or 256x256 or 512x512 pixels
		/// </remarks>
		public System.Drawing.Bitmap Thumbnail
		{
			get { return null; }
		}
		
		/// <summary>
		/// This Method gets Called Immediates after the plugin assembly has been
		/// loaded in memory. This method should be used to perform initialization
		/// </summary>
		public void Initialize()
		{

		}

		/// <summary>
		/// The plugin releases all the allocated resources done within
		/// this Dispose method
		/// </summary>
		public void Dispose()
		{

		}
		/// <summary>
		/// You should call one of the Show() method instead of this Host property directly
		/// </summary>
		public IPluginHost Host
		{
			get { return myHost; }
			set { myHost = value; }
		}
		
		#endregion
		
		
		#region dorrevio engineering functions & dorrevio computations

		/// <summary>
		/// Sinus trigonometric calculation in degree
		/// </summary>
		/// <param name="x">angle in degree</param>
		private double sind (double x)
		{
			return Math.Sin (x * deg2rad);
		}
		/// <summary>
		/// Cosinus trigonometric calculation in degree
		/// </summary>
		/// <param name="x">angle in degree</param>
		private double cosd (double x)
		{
			return Math.Cos (x * deg2rad);
		}
		/// <summary>
		/// Tangent trigonometric calculation in degree
		/// </summary>
		/// <param name="x">angle in degree</param>
		private double tand (double x)
		{
			return Math.Tan (x * deg2rad);
		}

		/// <summary>
		/// Sinus trigonometric calculation in degree
		/// </summary>
		/// <param name="x">angle in degree</param>
		private double Sind (double x)
		{
			return Math.Sin (x * deg2rad);
		}
		/// <summary>
		/// Cosinus trigonometric calculation in degree
		/// </summary>
		/// <param name="x">angle in degree</param>
		private double Cosd (double x)
		{
			return Math.Cos (x * deg2rad);
		}
		/// <summary>
		/// Tangent trigonometric calculation in degree
		/// </summary>
		/// <param name="x">angle in degree</param>
		private double Tand (double x)
		{
			return Math.Tan (x * deg2rad);
		}

		/// <summary>
		/// Square Root calculation
		/// </summary>
		private double sqr (double x)
		{
			return Math.Sqrt (x);
		}
		/// <summary>
		/// ArcSinus trigonometric calculation in degree
		/// </summary>
		private double asind (double x)
		{
			return Math.Asin (x) * rad2deg;
		}
		/// <summary>
		/// ArcCosinus trigonometric calculation in degree
		/// </summary>
		private double acosd (double x)
		{
			return Math.Acos (x) * rad2deg;
		}
		/// <summary>
		/// ArcTangent trigonometric calculation in degree
		/// </summary>
		private double atand (double x)
		{
			return Math.Atan (x) * rad2deg;
		}
		/// <summary>
		/// Square Root calculation
		/// </summary>
		private double Sqrt (double x)
		{
			return Math.Sqrt (x);
		}
		/// <summary>
		/// ArcSinus trigonometric calculation in degree
		/// </summary>
		private double Asind (double x)
		{
			return Math.Asin (x) * rad2deg;
		}
		/// <summary>
		/// ArcCosinus trigonometric calculation in degree
		/// </summary>
		private double Acosd (double x)
		{
			return Math.Acos (x) * rad2deg;
		}
		/// <summary>
		/// ArcTangent trigonometric calculation in degree
		/// </summary>
		private double Atand (double x)
		{
			return Math.Atan (x) * rad2deg;
		}
	
		#endregion

		/// <summary>
		/// unique id generated for this plugin : do not change it
		/// will be used to generate the new factory id
		/// </summary>
		public Guid Guid
		{
			// The factory id is derived from this value, so changing it gives the component a new
			// identity.
			get { return new Guid("8dc3b7f6-0f2f-4528-8f69-87461e551168"); }
		}
		
		/// <summary>
		/// define parameter list
		/// format("syntax", "label", default value, max characters)
		/// </summary>
		public ParameterStack Parameters
		{
			get
			{
				// A new stack is built on every get. Changes made to a returned stack never affect
				// later reads.
				ParameterStack myStack = new ParameterStack();
				// format("syntax", "label", value, maxChar)
				myStack.AddDoubleParameter("L", "L", 400, 0);
				myStack.AddDoubleParameter("B", "B", 300, 0);
				myStack.AddDoubleParameter("H", "H", 200, 0);
				myStack.AddDoubleParameter("g", "g", 35, 0);
				myStack.AddDoubleParameter("ang", "ang", 15, 0);
				myStack.AddDoubleParameter("sl", "sl", 8, 0);
				myStack.AddDoubleParameter("m1", "m1", 4, 0);
				myStack.AddDoubleParameter("m2", "m2", 4, 0);
				myStack.AddDoubleParameter("m3", "m3", 3, 0);
				myStack.AddDoubleParameter("m4", "m4", 3, 0);
				myStack.AddDoubleParameter("m5", "m5", 5, 0);
				myStack.AddDoubleParameter("m6", "m6", 4, 0);
				myStack.AddDoubleParameter("m7", "m7", 4, 0);
				myStack.AddDoubleParameter("m8", "m8", 2, 0);
				
				return myStack;
			}
		}

		/// <summary>
		/// Constructs the factory entities to be plotted
		/// </summary>
		/// <param name="factory"></param>
		/// <param name="stack"></param>
		/// <param name="transform">is an already calculated transformation</param>
		public void CreateFactoryEntities(PicFactory factory, ParameterStack stack, Transform2D transform)
		{
			// Segments are first built in a local factory in untransformed coordinates. Only at
			// the end are they copied into the caller's factory through transform.
			PicFactory myFactory = new PicFactory();
			double B = stack.GetDoubleParameterValue("B");
			double H = stack.GetDoubleParameterValue("H");
			double L = stack.GetDoubleParameterValue("L");
			double ang = stack.GetDoubleParameterValue("ang");
			double g = stack.GetDoubleParameterValue("g");
			double m1 = stack.GetDoubleParameterValue("m1");
			double m2 = stack.GetDoubleParameterValue("m2");
			double m3 = stack.GetDoubleParameterValue("m3");
			double m4 = stack.GetDoubleParameterValue("m4");
			double m5 = stack.GetDoubleParameterValue("m5");
			double m6 = stack.GetDoubleParameterValue("m6");
			double m7 = stack.GetDoubleParameterValue("m7");
			double m8 = stack.GetDoubleParameterValue("m8");
			double sl = stack.GetDoubleParameterValue("sl");
			
			double dx1, dx2, dx3, dx4, dy1, xs1, xs2, xh1, dx;
			// Panel widths along x in the order L, B, L, B. Each dimension is widened by its own
			// allowance m1..m4. Defaults: 404, 304, 403, 303.
			dx1 = L + m1;
			dx2 = B + m2;
			dx3 = L + m3;
			dx4 = B + m4;
			// Body panel height. With the defaults, 200 + 5 = 205.
			dy1 = H + m5;
			// Flap depths are half the width B plus an allowance. With the defaults, xs1 = 154 and
			// xs2 = 154. xs1 sets how far the cut flap edges reach below the crease at y = -5 +
			// xs2. xs2 sets where that crease sits above y = -5.
			xs1 = B / 2 + m6;
			xs2 = B / 2 + m7;
			xh1 = sl / 2;
			// Vertical drop of the slanted glue-flap edge at x = 0, measured over the horizontal
			// run g - xh1 at angle ang in degrees. With the defaults (g=35, sl=8, ang=15): (35 -
			// 4) * tan 15° ≈ 8.31.
			dx = (g - xh1) * tand(ang);

			// The keys are unique ids for the segments. SortedList.Add throws on a repeated key,
			// so any new segment needs a fresh number.
			SortedList <uint, PicEntity>lignes = new SortedList <uint, PicEntity>();
			double x1 = 0;
			double y1 = 0;
			double x2 = 0;
			double y2 = 0;

			// The outline is a closed chain of cuts. Each segment starts where the previous one
			// ended, running left to right along the flap side, up the right edge, back across the
			// top, and down to the glue flap.
			x1 = g - xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + xh1;
			y2 = -5 + xs2 + m8;
			// Each box panel is bounded by two slots of width sl, centred on a panel crease. A
			// slot runs from the crease line at y = -5 + xs2 + m8 down to the flap edge at -5 +
			// xs2 - xs1, so xh1 = sl/2 sits on either side of the crease x.
			lignes.Add(3, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + xh1;
			y2 = -5 + xs2 - xs1;
			lignes.Add(4, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + xh1;
			y1 = -5 + xs2 - xs1;
			x2 = g + dx1 - xh1;
			y2 = -5 + xs2 - xs1;
			lignes.Add(5, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 - xh1;
			y1 = -5 + xs2 - xs1;
			x2 = g + dx1 - xh1;
			y2 = -5 + xs2 + m8;
			lignes.Add(6, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 - xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + dx1 + xh1;
			y2 = -5 + xs2 + m8;
			lignes.Add(7, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + dx1 + xh1;
			// On the B panels the flap edge is at y = -5, and on the L panels it is at -5 + xs2 -
			// xs1. The two match only when m6 == m7.
			y2 = -5;
			lignes.Add(8, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + xh1;
			y1 = -5;
			x2 = g + dx1 + dx2 - xh1;
			y2 = -5;
			lignes.Add(9, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 - xh1;
			y1 = -5;
			x2 = g + dx1 + dx2 - xh1;
			y2 = -5 + xs2 + m8;
			lignes.Add(10, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 - xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + dx1 + dx2 + xh1;
			y2 = -5 + xs2 + m8;
			lignes.Add(11, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + dx1 + dx2 + xh1;
			y2 = -5 + xs2 - xs1;
			lignes.Add(12, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + xh1;
			y1 = -5 + xs2 - xs1;
			x2 = g + dx1 + dx2 + dx3 - xh1;
			y2 = -5 + xs2 - xs1;
			lignes.Add(13, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + dx3 - xh1;
			y1 = -5 + xs2 - xs1;
			x2 = g + dx1 + dx2 + dx3 - xh1;
			y2 = -5 + xs2 + m8;
			lignes.Add(14, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + dx3 - xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + dx1 + dx2 + dx3 + xh1;
			y2 = -5 + xs2 + m8;
			lignes.Add(15, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + dx3 + xh1;
			y1 = -5 + xs2 + m8;
			x2 = g + dx1 + dx2 + dx3 + xh1;
			y2 = -5;
			lignes.Add(16, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + dx3 + xh1;
			y1 = -5;
			// The last panel's outer edge has no half-slot offset, because no slot follows it.
			x2 = g + dx1 + dx2 + dx3 + dx4;
			y2 = -5;
			lignes.Add(17, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + dx3 + dx4;
			y1 = -5;
			x2 = g + dx1 + dx2 + dx3 + dx4;
			y2 = -5 + xs2 + dy1;
			lignes.Add(18, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = g + dx1 + dx2 + dx3 + dx4;
			y1 = -5 + xs2 + dy1;
			// Ends at x = 0, the free edge of the glue flap of width g.
			x2 = 0;
			y2 = -5 + xs2 + dy1;
			lignes.Add(19, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = 0;
			y1 = -5 + xs2 + dy1;
			x2 = 0;
			y2 = -5 + xs2 + m8 + dx;
			lignes.Add(20, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			x1 = 0;
			y1 = -5 + xs2 + m8 + dx;
			x2 = g - xh1;
			y2 = -5 + xs2 + m8;
			// This slanted cut meets the first slot's left end at (g - xh1, -5 + xs2 + m8), which
			// closes the outline.
			lignes.Add(21, myFactory.AddSegment(LT.LT_CUT, 0, 1, x1, y1, x2, y2));
			
			// Vertical creases between the glue flap and the panels. They span from the top edge
			// down to the slot ends, so they never cross a slot.
			x1 = g;
			y1 = -5 + xs2 + dy1;
			x2 = g;
			y2 = -5 + xs2 + m8;
			lignes.Add(22, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			
			x1 = g + dx1;
			y1 = -5 + xs2 + dy1;
			x2 = g + dx1;
			y2 = -5 + xs2 + m8;
			lignes.Add(23, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			
			x1 = g + dx1 + dx2;
			y1 = -5 + xs2 + dy1;
			x2 = g + dx1 + dx2;
			y2 = -5 + xs2 + m8;
			lignes.Add(24, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			
			x1 = g + dx1 + dx2 + dx3;
			y1 = -5 + xs2 + dy1;
			x2 = g + dx1 + dx2 + dx3;
			y2 = -5 + xs2 + m8;
			lignes.Add(25, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));

			// The horizontal fold between body and flaps lies m8 below the slot ends. Each segment
			// stops at the slot sides so it never crosses a cut.
			x1 = g + xh1;
			y1 = -5 + xs2;
			x2 = g + dx1 - xh1;
			y2 = -5 + xs2;
			lignes.Add(26, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			
			x1 = g + dx1 + xh1;
			y1 = -5 + xs2;
			x2 = g + dx1 + dx2 - xh1;
			y2 = -5 + xs2;
			lignes.Add(27, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			
			x1 = g + dx1 + dx2 + xh1;
			y1 = -5 + xs2;
			x2 = g + dx1 + dx2 + dx3 - xh1;
			y2 = -5 + xs2;
			lignes.Add(28, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			
			x1 = g + dx1 + dx2 + dx3 + xh1;
			y1 = -5 + xs2;
			x2 = g + dx1 + dx2 + dx3 + dx4;
			y2 = -5 + xs2;
			lignes.Add(29, myFactory.AddSegment(LT.LT_CREASING, 0, 1, x1, y1, x2, y2));
			// Coordinates are in the units of the parameters. The fixed -5 offset is part of every
			// y value and is not exposed as a parameter.
			factory.AddEntities(myFactory, transform);
		}
		
		/// <summary>
		/// used solely for showing the array constructions
		/// </summary>
		public double ImpositionOffsetX(ParameterStack stack)
		{
			return 0;
		}
		
		/// <summary>
		/// used solely for showing the array constructions
		/// </summary>
		public double ImpositionOffsetY(ParameterStack stack)
		{
			return 0;
		}
	}
}
