using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// This delegate handles the snapped event of the scroller
    /// </summary>
    public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex, EnhancedScrollerCellView cellView);
}
