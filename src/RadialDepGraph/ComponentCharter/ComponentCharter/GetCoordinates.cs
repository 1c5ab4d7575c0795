/*
 * Places a given number of points evenly on a circle inside a rectangle and returns their drawing
 * coordinates. getPoints first runs calculateRadiusAndCenterPoint, because getMyPoints reads the
 * radius field it sets. It then adds the stored center to each circle-relative offset. Radius and
 * center are instance fields, so every call overwrites them. Each computed value is also written
 * to the console.
 */
using System;
using System.Drawing;

namespace GetCoordinatesNS {
    internal class GetCoordinates {
        private Point centerPointXY = new Point();
        private double radius;

        private void calculateRadiusAndCenterPoint( Rectangle rec ) {
            // The diameter is three quarters of the height, and the width is ignored; for example,
            // a height of 200 gives a radius of 75.
            radius = 3.0 * rec.Height / 8.0;
            // Integer division, then a shift of 2 pixels up and left; for example, X 0 and width
            // 101 give 48.
            centerPointXY.X = rec.X + rec.Width / 2 - 2;
            centerPointXY.Y = rec.Y + rec.Height / 2 - 2;

            Console.WriteLine( "radius: {0}", radius );
            Console.WriteLine( "centerPointXY.X: {0}", centerPointXY.X );
            Console.WriteLine( "centerPointXY.Y: {0}", centerPointXY.Y );
        }

        private class MyPoint {
            public double Angle;
            public int X;
            public int Y;
        }

        private MyPoint[] getMyPoints( int NumberOfPoints ) {
            MyPoint[] myPoints = new MyPoint[NumberOfPoints];
            // A count of zero yields an empty array.
            for ( int i = 0; i < NumberOfPoints; i++ ) {
                myPoints[i] = new MyPoint();
                // Point i sits at i/N of a full turn, starting on the positive X axis; for
                // example, N = 4 gives 0, π/2, π and 3π/2.
                double myAngle = 2 * Math.PI * i / NumberOfPoints;
                myPoints[i].Angle = myAngle;
                // The cast truncates toward zero, so offsets lose their fraction.
                myPoints[i].X = (int)( radius * Math.Cos( myAngle ) );
                myPoints[i].Y = (int)( radius * Math.Sin( myAngle ) );
                Console.WriteLine( "\n\tAngle: {0}", myPoints[i].Angle );
                Console.WriteLine( "\tX: {0}", myPoints[i].X );
                Console.WriteLine( "\tY: {0}", myPoints[i].Y );
            }

            return myPoints;
        }

        public Point[] getPoints( Rectangle rec, int NumberOfPoints ) {
            calculateRadiusAndCenterPoint( rec );
            MyPoint[] myPoints = getMyPoints( NumberOfPoints );
            Point[] points = new Point[NumberOfPoints];
            for ( int i = 0; i < NumberOfPoints; i++ )
                points[i] = new Point( centerPointXY.X + myPoints[i].X, centerPointXY.Y + myPoints[i].Y );
            return points;
        }
    }
}
