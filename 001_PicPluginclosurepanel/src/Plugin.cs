/*
 * Draws a rectangular closure panel, l wide and b high, with a top flap, using crease and cut
 * lines. It also reports its name, version, parameters and embedded source to the host.
 * CreateFactoryEntities reads the stack that Parameters describes and builds every line in a
 * private PicFactory. It then copies them into the host's factory through the transform. The flap
 * corners are either rounded by PicToolRound or drawn as explicit arcs, depending on how r
 * compares with cl - 0.5 - z1.
 */
using System;
using System.Drawing;
using Pic.Plugin;
using Pic.Factory2D;
using Sharp3D.Math.Core;
using System.Collections.Generic;
using System.IO;

namespace Pic.Plugin.closure_panel
{
	/// <summary>
	/// closure_panel v 1.0.0.0
	/// </summary>
	public class Plugin : IPlugin, IPluginExt1
	{
		/// <summary>
		/// Description of Plugin.
		/// </summary>
		#region Fields
		private IPluginHost myHost;
        #endregion 
        #region Constructor
        public Plugin()
		{
		}
		#endregion
		#region IPlugin interface implementation
		/// <summary>
		/// Plugin Description
		/// </summary>
		public string Description
		{
			get
			{
				return "closure_panel";
			}
		}
		/// <summary>
		/// Plugin Author
		/// </summary>
		public string Author
		{
			get
			{
				return "dorrevio";
			}
		}
		/// <summary>
		/// Plugin name
		/// </summary>
		public string Name
		{
			get
			{
				return "closure_panel";
			}
		}
		/// <summary>
		/// Plugin version
		/// </summary>
		public string Version
		{
			get
			{
				return "1.0.0.0";
			}
		}
        public string SourceCode
        {
            get
            {
                // Reads the embedded resource pluginCode.cs to the end and returns its text,
                // closing the reader and stream first.
                Stream plgStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("pluginCode.cs");
                StreamReader reader = new StreamReader(plgStream);
                string source = reader.ReadToEnd();
                reader.Close();
                plgStream.Close();
                return source;
            }
        }
        public bool HasEmbeddedThumbnail
		{
			get
			{
				return false;
			}
		}
		public Bitmap Thumbnail
		{
			get
			{
				return null;
			}
		}
		public void Initialize()
		{
		}
		public void Dispose()
		{
		}
		public IPluginHost Host
		{
			get
			{
				return myHost;
			}
			set
			{
				myHost=value;
			}
		}
        private double sind(double x)
        {
            return Math.Sin(x * deg2rad);
        }
        private double cosd(double x)
        {
            return Math.Cos(x * deg2rad);
        }
        private double tand(double x)
        {
            return Math.Tan(x * deg2rad);
        }
        private double Sind(double x)
        {
            return Math.Sin(x * deg2rad);
        }
        private double Cosd(double x)
        {
            return Math.Cos(x * deg2rad);
        }
        private double Tand(double x)
        {
            return Math.Tan(x * deg2rad);
        }
        private double sqr(double x)
        {
            return Math.Sqrt(x);
        }
        private double asind(double x)
        {
            return Math.Asin(x) * rad2deg;
        }
        private double acosd(double x)
        {
            return Math.Acos(x) * rad2deg;
        }
        private double atand(double x)
        {
            return Math.Atan(x) * rad2deg;
        }
        private double Sqrt(double x)
        {
            return Math.Sqrt(x);
        }
        private double Asind(double x)
        {
            return Math.Asin(x) * rad2deg;
        }
        private double Acosd(double x)
        {
            return Math.Acos(x) * rad2deg;
        }
        private double Atand(double x)
        {
            return Math.Atan(x) * rad2deg;
        }
        /// <summary>
        /// 2 * Asin(1) is pi, so this is pi / 180; the degree helpers above all scale through these
        /// two fields.
        /// </summary>
        private double deg2rad = 2 * Math.Asin(1) / 180;
        private double rad2deg = 180 / (2 * Math.Asin(1));

		public Guid Guid
		{
			get
			{
				return new Guid("23a7ebcd-2ffe-4508-b7f7-eae882c32e27");
			}
		}
		public ParameterStack Parameters
		{
			get
			{
				ParameterStack stack = new ParameterStack();
				// Defaults give a 160 by 48 panel with a 20 high flap and corner radius 40. The
				// names are the keys CreateFactoryEntities reads back.
				stack.AddDoubleParameter("l", "l", 160, 0);
				stack.AddDoubleParameter("b", "b", 48, 0);
				stack.AddDoubleParameter("cl", "cl", 20, 0);
				stack.AddDoubleParameter("d", "d", 0.5, 0);
				stack.AddDoubleParameter("e", "e", 0.5, 0);
				stack.AddDoubleParameter("v", "v", 7, 0);
				stack.AddDoubleParameter("z1", "z1", 1, 0);
				stack.AddDoubleParameter("z2", "z2", 1, 0);
				stack.AddDoubleParameter("r", "r", 40, 0);
				return stack;
			}
		}
		public void CreateFactoryEntities(PicFactory factory, ParameterStack stack, Sharp3D.Math.Core.Transform2D transform)
		{
			// Entities are drawn here in panel coordinates so that transform is applied once, when
			// they are copied into factory at the end.
			PicFactory tmp_factory = new PicFactory();
			
			double l = stack.GetDoubleParameterValue("l");
			double b = stack.GetDoubleParameterValue("b");
			double cl = stack.GetDoubleParameterValue("cl");
			double d = stack.GetDoubleParameterValue("d");
			double e = stack.GetDoubleParameterValue("e");
			double v = stack.GetDoubleParameterValue("v");
			double z1 = stack.GetDoubleParameterValue("z1");
			double z2 = stack.GetDoubleParameterValue("z2");
			double r = stack.GetDoubleParameterValue("r");

			double r00;

			// r00 is how far the straight top edge of the flap is shortened at each end. With
			// defaults the threshold is 20 - 0.5 - 1 = 18.5, and r = 40 exceeds it. So r00 = 40 -
			// sqrt(1600 - 342.25) ≈ 4.535. Otherwise r00 is r itself.
			if ( (r ) > ( cl -0.5 -z1  ) )
			{
			 r00 = r -Sqrt((r) * (r) -(cl -z1 -0.5) * (cl -z1 -0.5) );
			}
			else
			{
			 r00 = r;
			}


			// Keys are fixed handles used below to fetch segments 9, 33 and 34 again; Add throws
			// if a key repeats.
			SortedList<uint, PicEntity> temporaryHash = new SortedList<uint, PicEntity>();



			double x11 = 0;
			double y11 = 0;
			double x12 = 0;
			double y12 = 0;


			x11 = 0;
			y11 = d;
			x12 = l;
			y12 = d;
			// Crease across the full width at height d; the next crease is the flap fold at b -
			// z1, between the two v-wide notches.
			temporaryHash.Add(3, tmp_factory.AddSegment(LT.LT_CREASING, 0, 1, x11, y11, x12, y12));

			x11 = l -v;
			y11 = b -z1;
			x12 = v;
			y12 = b -z1;
			temporaryHash.Add(4, tmp_factory.AddSegment(LT.LT_CREASING, 0, 1, x11, y11, x12, y12));

			x11 = v;
			y11 = b -z1 -z2;
			x12 = v;
			y12 = b;
			temporaryHash.Add(5, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			x11 = v;
			y11 = b;
			x12 = 0;
			y12 = b;
			temporaryHash.Add(6, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			x11 = 0;
			y11 = b;
			x12 = 0;
			y12 = 0;
			temporaryHash.Add(7, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			x11 = l -e -r00;
			y11 = b -z1 +cl;
			x12 = e +r00;
			y12 = b -z1 +cl;
			// Top edge of the flap at y = b - z1 + cl, inset e + r00 from each side; with defaults
			// y = 67 and x runs from 154.965 to 5.035.
			temporaryHash.Add(9, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			x11 = l;
			y11 = 0;
			x12 = l;
			y12 = b;
			temporaryHash.Add(11, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			x11 = l;
			y11 = b;
			x12 = l -v;
			y12 = b;
			temporaryHash.Add(12, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			x11 = l -v;
			y11 = b;
			x12 = l -v;
			y12 = b -z1 -z2;
			temporaryHash.Add(13, tmp_factory.AddSegment(LT.LT_CUT, 0, 1, x11, y11, x12, y12));

			// Short cuts at x = e and x = l - e, just above b, are the partners that segment 9 is
			// rounded against.
			x11 = e ;
			y11 = b +(0.500031);
			x12 = e;
			y12 = b;
			temporaryHash.Add(33, tmp_factory.AddSegment(LT.LT_CUT, 2, 1, x11, y11, x12, y12));


			x11 = l -e ;
			y11 = b +(0.500031);
			x12 = l -e;
			y12 = b;
			temporaryHash.Add(34, tmp_factory.AddSegment(LT.LT_CUT, 2, 1, x11, y11, x12, y12));

			double cc11;
			double cc12;
			double cr;

            if ( (r ) < ( cl -0.5 -z1  ) )
			{
			tmp_factory.ProcessTool(new PicToolRound(temporaryHash[9] , temporaryHash[34]    , r));
			tmp_factory.ProcessTool(new PicToolRound(temporaryHash[9] , temporaryHash[33]    , r));
			 }
			else
			{
			// Arc 8 is centred r inside the right side at b + 0.5 and sweeps from 0 to a, where
			// r·sin a = cl - z1 - 0.5. Its end therefore lands at y = b - z1 + cl, the end of
			// segment 9. With defaults a ≈ 27.55° and the end is near x = 154.96.
			cc11 = l -e -r;
			cc12 = b +0.5;
			cr = r;
			double a = Asind((cl -z1 -0.5) / r);
			temporaryHash.Add(8, tmp_factory.AddArc(LT.LT_CUT, 0, 1, cc11, cc12, cr, 0, a));
			cc11 = e +r;
			cc12 = b +0.5;
			cr = r;
			// Arc 10 mirrors arc 8 about the panel's centre line, sweeping from 180 - a to 180
			// around a centre r inside the left side.
			double start = ( 180 -a );
			a = 180;
			temporaryHash.Add(10, tmp_factory.AddArc(LT.LT_CUT, 0, 1, cc11, cc12, cr, start, a));

			}

            factory.AddEntities(tmp_factory, transform);
        }
        public double ImpositionOffsetX(ParameterStack stack)
        {
            // Neither axis gets an imposition offset, whatever the parameters.
            return 0;
        }
        public double ImpositionOffsetY(ParameterStack stack)
        {
            return 0;
        }
        #endregion 
    }
}
