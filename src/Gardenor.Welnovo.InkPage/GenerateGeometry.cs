/*
 * Turns the two points of a drag into point lists for lines, rectangles, triangles, an ellipse and
 * a block arrow, and wraps single freehand points. Every method depends only on its arguments and
 * keeps no state. Closed outlines repeat their first point at the end, so joining consecutive
 * points also draws the last edge.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Gardenor.Welnovo.InkPage
{
    internal sealed class GenerateGeometry
    {
        public List<Point> GenerateLine(Point startPoint, Point endPoint)
        {
            return new List<Point>
            {
               new Point(startPoint.X, startPoint.Y),
               new Point(endPoint.X, endPoint.Y)
            };
        }

        /// <summary>
        /// 生成矩形
        /// </summary>
        /// <param name="startPoint">起点坐标</param>
        /// <param name="endPoint">终点坐标</param>
        /// <returns>矩形点集合</returns>
        public List<Point> GenerateRectangle(Point startPoint, Point endPoint)
        {
            // Corners run start, (start.X, end.Y), end, (end.X, start.Y), then back to start. For
            // (0,0) and (4,2) this gives (0,0),(0,2),(4,2),(4,0),(0,0).
            return new List<Point>
            {
                new Point(startPoint.X, startPoint.Y),
                new Point(startPoint.X, endPoint.Y),
                new Point(endPoint.X, endPoint.Y),
                new Point(endPoint.X, startPoint.Y),
                new Point(startPoint.X, startPoint.Y)
            };
        }

        public List<Point> GenerateCornerRectangle(Point startPoint, Point endPoint,double corner)
        {
            return new List<Point>
            {
                new Point(startPoint.X, startPoint.Y),
                new Point(startPoint.X, endPoint.Y),
                new Point(endPoint.X, endPoint.Y),
                new Point(endPoint.X, startPoint.Y),
                 new Point(startPoint.X, startPoint.Y)
            };
        }

        /// <summary>
        /// 生成椭圆
        /// </summary>
        /// <param name="startPoint">起点坐标</param>
        /// <param name="endPoint">终点坐标</param>
        /// <returns>椭圆点集列表</returns>
        public List<Point> GenerateEllipse(Point startPoint, Point endPoint)
        {
            // Radii are half the signed width and height, so dragging up or left gives negative
            // radii, which trace the same ellipse in mirrored order.
            var rx = 0.5*(endPoint.X - startPoint.X);
            var ry = 0.5 * (endPoint.Y - startPoint.Y);
            var pointList = new List<Point>();
            // The angle is sampled every 0.01 radian from 0 up to 2π, about 629 points. For (0,0)
            // and (200,100) the centre is (100,50), the radii are 100 and 50, and the first point
            // is (200,50).
            for (double i = 0; i <= 2*Math.PI; i += 0.01)
            {
                var point = new Point(0.5 * (startPoint.X + endPoint.X) + rx * Math.Cos(i),
                    0.5 * (startPoint.Y + endPoint.Y) + ry * Math.Sin(i));
                pointList.Add(point);
            }
            return pointList;
        }

        /// <summary>
        /// The right angle sits at (start.X, end.Y), and the fourth point closes the outline at
        /// start.
        /// </summary>
        public List<Point> GenerateRightTriangle(Point startPoint, Point endPoint)
        {
            return new List<Point>
            {
                new Point(startPoint.X, startPoint.Y),
                new Point(startPoint.X, endPoint.Y),
                new Point(endPoint.X, endPoint.Y),
                new Point(startPoint.X, startPoint.Y),
            };
        }

        /// <summary>
        /// The apex is the horizontal midpoint on the start row, and the base lies along end.Y. For
        /// (0,0) and (10,8) the points are (5,0),(0,8),(10,8),(5,0).
        /// </summary>
        public List<Point> GenerateIsoscelesTriangle(Point startPoint, Point endPoint)
        {
            return new List<Point>
            {
                new Point((endPoint.X - startPoint.X)/2+startPoint.X, startPoint.Y),
                new Point(startPoint.X, endPoint.Y),
                new Point(endPoint.X, endPoint.Y),
                new Point((endPoint.X - startPoint.X)/2+startPoint.X, startPoint.Y)
            };
        }

        /// <summary>
        /// 生成箭头
        /// </summary>
        /// <param name="startPoint">箭头的起始点</param>
        /// <param name="endPoint">箭头的尖的点假设向右</param>
        /// <returns></returns>
        public List<Point> GenerateArrows(Point startPoint, Point endPoint)
        {
            // The shaft covers 25% to 75% of the height and reaches 62.5% of the width, where the
            // head spans the full height and narrows to a tip at end.X, mid-height. For (0,0) and
            // (80,40) the outline is (0,10),(0,30),(50,30),(50,40),(80,20),(50,0),(50,10),(0,10).
            double deltaX = endPoint.X - startPoint.X;
            double deltaY = endPoint.Y - startPoint.Y;
            return new List<Point>
            {
                new Point(startPoint.X,startPoint.Y+deltaY*0.25),
                new Point(startPoint.X,startPoint.Y+deltaY*0.75),
                new Point(startPoint.X+deltaX*0.625, startPoint.Y+deltaY*0.75),
                new Point(startPoint.X+deltaX*0.625, startPoint.Y+deltaY),
                new Point(endPoint.X, startPoint.Y+deltaY*0.5),
                new Point(startPoint.X+deltaX*0.625, startPoint.Y),
                new Point(startPoint.X+deltaX*0.625, startPoint.Y+deltaY*0.25),
                new Point(startPoint.X, startPoint.Y+deltaY*0.25)
            };
        }
        /// <summary>
        /// Freehand input arrives one point at a time, wrapped in a one-element list.
        /// </summary>
        public List<Point> GenerateCurve(Point point)
        {
            return new List<Point>{point};
        }

    }
}
