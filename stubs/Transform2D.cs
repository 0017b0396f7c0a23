// Stand-in for the host program's libraries, which are not to be had: the 2D transform of Sharp3D.Math.Core.
using System;

namespace Sharp3D.Math.Core
{
    /// <summary>
    /// x' = a·x + b·y + tx, y' = c·x + d·y + ty
    /// </summary>
    public class Transform2D
    {
        private readonly double a, b, c, d, tx, ty;

        private Transform2D(double a, double b, double c, double d, double tx, double ty)
        {
            this.a = a; this.b = b; this.c = c; this.d = d; this.tx = tx; this.ty = ty;
        }

        public static Transform2D Identity { get { return new Transform2D(1, 0, 0, 1, 0, 0); } }

        /// <summary>
        /// Rotation about the origin, counter-clockwise, in degrees
        /// </summary>
        public static Transform2D Rotation(double degrees)
        {
            double angle = degrees * System.Math.PI / 180;
            return new Transform2D(System.Math.Cos(angle), -System.Math.Sin(angle), System.Math.Sin(angle), System.Math.Cos(angle), 0, 0);
        }

        public static Transform2D Translation(double dx, double dy)
        {
            return new Transform2D(1, 0, 0, 1, dx, dy);
        }

        /// <summary>
        /// p * q applies q first, then p
        /// </summary>
        public static Transform2D operator *(Transform2D p, Transform2D q)
        {
            return new Transform2D(
                p.a * q.a + p.b * q.c, p.a * q.b + p.b * q.d,
                p.c * q.a + p.d * q.c, p.c * q.b + p.d * q.d,
                p.a * q.tx + p.b * q.ty + p.tx, p.c * q.tx + p.d * q.ty + p.ty);
        }

        public (double X, double Y) TransformPoint(double x, double y)
        {
            return (a * x + b * y + tx, c * x + d * y + ty);
        }

        /// <summary>
        /// Angle in degrees by which the transform turns a direction
        /// </summary>
        public double RotationAngle { get { return System.Math.Atan2(c, a) * 180 / System.Math.PI; } }
    }
}
