// Small working replacement of the Gamelogic.Grids library: RectPoint, a rect grid of cells indexed
// by RectPoint with its orthogonal neighbours, TileCell and GridBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gamelogic.Grids
{
    [Serializable]
    public struct RectPoint : IEquatable<RectPoint>
    {
        public int X;
        public int Y;

        public RectPoint(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static RectPoint operator -(RectPoint a, RectPoint b)
        {
            return new RectPoint(a.X - b.X, a.Y - b.Y);
        }

        public static RectPoint operator +(RectPoint a, RectPoint b)
        {
            return new RectPoint(a.X + b.X, a.Y + b.Y);
        }

        public static bool operator ==(RectPoint a, RectPoint b)
        {
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(RectPoint a, RectPoint b)
        {
            return !(a == b);
        }

        public bool Equals(RectPoint other)
        {
            return this == other;
        }

        public override bool Equals(object obj)
        {
            return obj is RectPoint p && this == p;
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }

        public override string ToString()
        {
            return "(" + X + ", " + Y + ")";
        }
    }

    public interface IGrid<TCell, TPoint> : IEnumerable<TPoint>
    {
        TCell this[TPoint point] { get; set; }
        bool Contains(TPoint point);
        IEnumerable<TPoint> GetNeighbors(TPoint point);
    }

    // A width x height grid; enumerates its points column by column.
    public class RectGrid<TCell> : IGrid<TCell, RectPoint>
    {
        private readonly TCell[,] cells;

        public RectGrid(int width, int height)
        {
            cells = new TCell[width, height];
        }

        public int Width
        {
            get { return cells.GetLength(0); }
        }

        public int Height
        {
            get { return cells.GetLength(1); }
        }

        public TCell this[RectPoint point]
        {
            get { return cells[point.X, point.Y]; }
            set { cells[point.X, point.Y] = value; }
        }

        public bool Contains(RectPoint point)
        {
            return point.X >= 0 && point.Y >= 0 && point.X < Width && point.Y < Height;
        }

        // The four orthogonal neighbours that lie inside the grid.
        public IEnumerable<RectPoint> GetNeighbors(RectPoint point)
        {
            RectPoint[] directions = { new RectPoint(1, 0), new RectPoint(0, 1), new RectPoint(-1, 0), new RectPoint(0, -1) };
            List<RectPoint> list = new List<RectPoint>();
            foreach (RectPoint d in directions)
            {
                if (Contains(point + d))
                {
                    list.Add(point + d);
                }
            }
            return list;
        }

        public IEnumerator<RectPoint> GetEnumerator()
        {
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    yield return new RectPoint(x, y);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TileCell : MonoBehaviour
    {
    }

    public class GridBehaviour<TPoint> : MonoBehaviour
    {
        // Set by whoever builds the grid's cells.
        public IGrid<TileCell, TPoint> Grid { get; set; }

        // The camera that shows the grid; Camera.main when not set.
        public Camera renderCamera;

        // The grid point whose cell lies nearest to the mouse.
        public TPoint MousePosition
        {
            get
            {
                Camera cam = renderCamera != null ? renderCamera : Camera.main;
                Vector3 mouse = cam.ScreenToWorldPoint(Input.mousePosition);
                TPoint best = default(TPoint);
                float bestDistance = float.PositiveInfinity;
                foreach (TPoint point in Grid)
                {
                    Vector3 diff = Grid[point].transform.position - mouse;
                    float d = diff.x * diff.x + diff.y * diff.y;
                    if (d < bestDistance)
                    {
                        bestDistance = d;
                        best = point;
                    }
                }
                return best;
            }
        }
    }
}
