using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// This delegate handles actions before cell views are recycled
    /// </summary>
    public delegate void CellViewWillRecycleDelegate(EnhancedScrollerCellView cellView);
}
