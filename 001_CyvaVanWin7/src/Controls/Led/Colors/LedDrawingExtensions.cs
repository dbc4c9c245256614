using System;
using System.Windows;
using System.Windows.Media;

namespace CyvaVan.Win7.Controls.Led.Colors
{
    public static class LedDrawingExtensions
    {
        /// <summary>
        /// Draws a pie slice of the circle around center: from startAngle, sweepAngle degrees
        /// clockwise, where 0 points right.
        /// </summary>
        public static void DrawArc(this DrawingContext drawingContext, Brush brush, Pen pen, Point center, double radius, double startAngle, double sweepAngle)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(center, true, true);
                context.LineTo(PointOnCircle(center, radius, startAngle), true, false);
                context.ArcTo(PointOnCircle(center, radius, startAngle + sweepAngle), new Size(radius, radius), 0,
                    sweepAngle > 180, SweepDirection.Clockwise, true, false);
            }

            geometry.Freeze();
            drawingContext.DrawGeometry(brush, pen, geometry);
        }

        /// <summary>
        /// Scales the channels of every colour in place, saturating at 255. For example, (100,
        /// 200, 40) by 1.5 gives (150, 255, 60).
        /// </summary>
        public static void Multiply(this Color[] colors, float factor)
        {
            for (int i = 0; i < colors.Length; i++)
            {
                Color c = colors[i];
                colors[i] = Color.FromArgb(c.A, Scale(c.R, factor), Scale(c.G, factor), Scale(c.B, factor));
            }
        }

        private static byte Scale(byte channel, float factor)
        {
            return (byte)Math.Min(255, Math.Max(0, Math.Round(channel * factor)));
        }

        private static Point PointOnCircle(Point center, double radius, double angle)
        {
            double radians = angle * Math.PI / 180;
            return new Point(center.X + radius * Math.Cos(radians), center.Y + radius * Math.Sin(radians));
        }
    }
}
