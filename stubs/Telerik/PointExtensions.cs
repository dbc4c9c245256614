// Stands in for Telerik.Windows.Diagrams.Core's point extensions: point arithmetic and snapping to a grid.
using System;
using System.Windows;

namespace Telerik.Windows.Diagrams.Core
{
    public static class PointExtensions
    {
        public static Point Add(this Point point, Point other)
        {
            return new Point(point.X + other.X, point.Y + other.Y);
        }

        public static Point Substract(this Point point, Point other)
        {
            return new Point(point.X - other.X, point.Y - other.Y);
        }

        /// <summary>
        /// Moves each coordinate to the nearest multiple of gridSize. For example, with the
        /// default 10, (14, 26) becomes (10, 30).
        /// </summary>
        public static Point SnapToGrid(this Point point, double gridSize = 10)
        {
            return new Point(Math.Round(point.X / gridSize) * gridSize, Math.Round(point.Y / gridSize) * gridSize);
        }
    }
}
