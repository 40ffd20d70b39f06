using UnityEngine;


namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// This delegate handles changes in the visibility of cell views.
    /// </summary>
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
}
