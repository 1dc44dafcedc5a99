using System.Windows.Forms;
using System.Drawing;

namespace M3060_Menus
{
    /// <summary>
    /// Finds which rows are showing in a DataGrid by hit-testing points at the caller's x
    /// coordinate.
    /// </summary>
    public class DataGridUtils
    {
        /// <summary>
        /// Calculates the first visible row in a DataGrid
        /// If the DataGrid isn't filled then it returns -1
        /// </summary>
        /// <param name="dg">the DataGrid instance</param>
        /// <param name="zeroZeroCoordinates">the 0,0 Coordinates of the visual grid </param>
        /// <returns>first visible row</returns>
        public static int GetFirstVisibleRow(DataGrid dg, Point zeroZeroCoordinates)
        {
            // The point must lie inside the row area, below any column header; otherwise the hit
            // test returns row -1 even when rows exist.
            return dg.HitTest(zeroZeroCoordinates.X, zeroZeroCoordinates.Y).Row;
        }

        /// <summary>
        /// Calculates the last visible row in a DataGrid
        /// If the DataGrid isn't filled then it returns -1
        /// </summary>
        /// <param name="dg">the DataGrid instance</param>
        /// <param name="zeroZeroCoordinates">the 0,0 Coordinates of the visual grid </param>
        /// <returns>last visible row</returns>
        public static int GetLastVisibleRow(DataGrid dg, Point zeroZeroCoordinates)
        {
            // Stays -1 when VisibleRowCount is zero or the first probe misses. Row height is taken
            // from cell (0,0), so every row is assumed to share it.
            int lastVisibleRow = -1;

            // if we have at least 1 row in the grid 
            if (dg.VisibleRowCount > 0)
            {
                // get row height
                int rowHeight = dg.GetCellBounds(0, 0).Height;
                // start from the top of the first row
                int y = zeroZeroCoordinates.Y;
                DataGrid.HitTestInfo hti;
                // y steps down the y axis one row height per probe. For example, a start of 20
                // with a row height of 25 probes 20, 45, 70 and so on until a probe misses.
                while (true)
                {
                    // look for a row below the previous one
                    hti = dg.HitTest(zeroZeroCoordinates.X, y);
                    // A partly visible last row is still hit, so it counts as visible.
                    if (hti.Row == -1) // no row found
                        break;
                    else
                        lastVisibleRow = hti.Row;
                    // start looking after this row
                    y += rowHeight;
                }
            }

            return lastVisibleRow;
        }
    }
}
