/*
 * A ListView that draws into an off-screen buffer and does all painting in WM_PAINT, so refreshing
 * it does not flicker.
 */
using System.Windows.Forms;

namespace Boundary.BRATANIA
{
    /// <summary>
    /// 双缓冲的ListView，避免刷新闪烁
    /// </summary>
    public class DoubleBufferListView : ListView
    {
        public DoubleBufferListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
        }
    }
}
