/*
 * A grid that, on every resize, stretches its last visible, non-frozen column to take up the
 * leftover width. ForceResize runs the same layout without any change in size.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Calranex.Unity.Connection.MessageShuttle
{
    public class CustomDataGridView : DataGridView
    {
        public void ForceResize()
        {
            OnResize(new EventArgs());
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (Columns.Count == 0)
                return;

            DataGridViewColumn lFillColumn = null;

            foreach (DataGridViewColumn oCol in Columns)
            {
                if (oCol.Visible && !oCol.Frozen)
                {
                    lFillColumn = oCol;
                }
            }
            if (lFillColumn == null)
            {
                return;
            }
            // The fill column is first sized to its content, so its width is the content width
            // before any leftover space is added.
            lFillColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            AutoResizeColumn(lFillColumn.Index);

            // The sum includes the fill column itself. For example, a grid 500 wide with visible
            // columns of 100, 150 and 120 leaves 500 - 370 - 3 = 127, so the fill column becomes
            // 247. If no space is left, the column keeps its content width.
            var lOtherWidth = Columns.Cast<DataGridViewColumn>().Where(oCol => oCol.Visible).Sum(oCol => oCol.Width);
            var lAvailableWidth = Size.Width - lOtherWidth - 3;
            if (VerticalScrollBar.Visible)
            {
                lAvailableWidth -= VerticalScrollBar.Width;
            }
            if (RowHeadersVisible)
            {
                lAvailableWidth -= RowHeadersWidth;
            }
            if (lAvailableWidth > 0)
            {
                var lFillWidth = lFillColumn.Width + lAvailableWidth;
                // Autosizing is turned off so the width set next is not overwritten by the
                // AllCells mode.
                lFillColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                lFillColumn.Width = lFillWidth;
            }
        }
    }
}
