// Stand-in for the host program's libraries, which are not to be had: the entities, the factory and the round tool of Pic.Factory2D.
using System;
using System.Collections.Generic;
using Sharp3D.Math.Core;

namespace Pic.Factory2D
{
    public enum LT
    {
        LT_CUT,
        LT_CREASING
    }

    public abstract class PicEntity
    {
        protected PicEntity(LT lineType, short group, short layer)
        {
            LineType = lineType; Group = group; Layer = layer;
        }

        public LT LineType { get; }
        public short Group { get; }
        public short Layer { get; }

        internal abstract PicEntity Transform(Transform2D transform);
    }

    public class PicSegment : PicEntity
    {
        public PicSegment(LT lineType, short group, short layer, double x1, double y1, double x2, double y2)
            : base(lineType, group, layer)
        {
            X1 = x1; Y1 = y1; X2 = x2; Y2 = y2;
        }

        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }

        internal override PicEntity Transform(Transform2D transform)
        {
            var (x1, y1) = transform.TransformPoint(X1, Y1);
            var (x2, y2) = transform.TransformPoint(X2, Y2);
            return new PicSegment(LineType, Group, Layer, x1, y1, x2, y2);
        }
    }

    /// <summary>
    /// Arc running counter-clockwise from Angle0 to Angle1, in degrees
    /// </summary>
    public class PicArc : PicEntity
    {
        public PicArc(LT lineType, short group, short layer, double xCenter, double yCenter, double radius, double angle0, double angle1)
            : base(lineType, group, layer)
        {
            XCenter = xCenter; YCenter = yCenter; Radius = radius; Angle0 = angle0; Angle1 = angle1;
        }

        public double XCenter { get; }
        public double YCenter { get; }
        public double Radius { get; }
        public double Angle0 { get; }
        public double Angle1 { get; }

        internal override PicEntity Transform(Transform2D transform)
        {
            var (x, y) = transform.TransformPoint(XCenter, YCenter);
            double turn = transform.RotationAngle;
            return new PicArc(LineType, Group, Layer, x, y, Radius, Angle0 + turn, Angle1 + turn);
        }
    }

    public class PicFactory
    {
        private readonly List<PicEntity> entities = new List<PicEntity>();

        public IReadOnlyList<PicEntity> Entities { get { return entities; } }

        public PicSegment AddSegment(LT lineType, short group, short layer, double x1, double y1, double x2, double y2)
        {
            PicSegment segment = new PicSegment(lineType, group, layer, x1, y1, x2, y2);
            entities.Add(segment);
            return segment;
        }

        public PicArc AddArc(LT lineType, short group, short layer, double xCenter, double yCenter, double radius, double angle0, double angle1)
        {
            PicArc arc = new PicArc(lineType, group, layer, xCenter, yCenter, radius, angle0, angle1);
            entities.Add(arc);
            return arc;
        }

        /// <summary>
        /// Copies the entities of another factory into this one through the transform
        /// </summary>
        public void AddEntities(PicFactory factory, Transform2D transform)
        {
            foreach (PicEntity entity in factory.entities)
                entities.Add(entity.Transform(transform));
        }

        public void ProcessTool(PicToolRound tool)
        {
            tool.ProcessFactory(this);
        }
    }

    /// <summary>
    /// Fillets two segments with an arc of the given radius, tangent to both
    /// </summary>
    public class PicToolRound
    {
        private readonly PicEntity entity1, entity2;
        private readonly double radius;

        public PicToolRound(PicEntity entity1, PicEntity entity2, double radius)
        {
            this.entity1 = entity1; this.entity2 = entity2; this.radius = radius;
        }

        internal void ProcessFactory(PicFactory factory)
        {
            PicSegment s1 = (PicSegment)entity1, s2 = (PicSegment)entity2;
            // crossing (ix, iy) of the two lines
            double d1x = s1.X2 - s1.X1, d1y = s1.Y2 - s1.Y1, d2x = s2.X2 - s2.X1, d2y = s2.Y2 - s2.Y1;
            double t = ((s2.X1 - s1.X1) * d2y - (s2.Y1 - s1.Y1) * d2x) / (d1x * d2y - d1y * d2x);
            double ix = s1.X1 + t * d1x, iy = s1.Y1 + t * d1y;
            bool startIsNear1 = StartIsNear(s1, ix, iy), startIsNear2 = StartIsNear(s2, ix, iy);
            var (u1x, u1y) = Away(s1, startIsNear1, ix, iy);
            var (u2x, u2y) = Away(s2, startIsNear2, ix, iy);
            // half the angle between the segments, seen from the crossing
            double half = Math.Acos(u1x * u2x + u1y * u2y) / 2;
            double toTangent = radius / Math.Tan(half);
            double toCenter = radius / Math.Sin(half);
            double bx = u1x + u2x, by = u1y + u2y, bl = Distance(bx, by);
            double cx = ix + bx / bl * toCenter, cy = iy + by / bl * toCenter;
            // tangent points, where the nearer ends move
            double t1x = ix + u1x * toTangent, t1y = iy + u1y * toTangent;
            double t2x = ix + u2x * toTangent, t2y = iy + u2y * toTangent;
            MoveNearEnd(s1, startIsNear1, t1x, t1y);
            MoveNearEnd(s2, startIsNear2, t2x, t2y);
            double angle1 = Angle(t1x - cx, t1y - cy);
            double angle2 = Angle(t2x - cx, t2y - cy);
            double sweep = Normalize(angle2 - angle1);
            if (sweep > 180)
            {
                angle1 = angle2;
                sweep = 360 - sweep;
            }
            factory.AddArc(s1.LineType, s1.Group, s1.Layer, cx, cy, radius, angle1, angle1 + sweep);
        }

        private static bool StartIsNear(PicSegment s, double ix, double iy)
        {
            return Distance(s.X1 - ix, s.Y1 - iy) < Distance(s.X2 - ix, s.Y2 - iy);
        }

        /// <summary>
        /// Unit vector from the crossing toward the segment's far end
        /// </summary>
        private static (double, double) Away(PicSegment s, bool startIsNear, double ix, double iy)
        {
            double dx = (startIsNear ? s.X2 : s.X1) - ix, dy = (startIsNear ? s.Y2 : s.Y1) - iy;
            double length = Distance(dx, dy);
            return (dx / length, dy / length);
        }

        private static void MoveNearEnd(PicSegment s, bool startIsNear, double x, double y)
        {
            if (startIsNear) { s.X1 = x; s.Y1 = y; }
            else { s.X2 = x; s.Y2 = y; }
        }

        private static double Distance(double dx, double dy)
        {
            return Math.Sqrt(dx * dx + dy * dy);
        }

        private static double Angle(double dx, double dy)
        {
            return Normalize(Math.Atan2(dy, dx) * 180 / Math.PI);
        }

        private static double Normalize(double degrees)
        {
            return (degrees % 360 + 360) % 360;
        }
    }
}
