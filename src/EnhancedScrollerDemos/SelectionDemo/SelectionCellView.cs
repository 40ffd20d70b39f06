/*
 * Callbacks for a cell's selected flag changing and for a cell being selected.
 */
using UnityEngine.UI;

namespace EnhancedScrollerDemos.SelectionDemo
{
    public delegate void SelectedChangedDelegate(bool val);
    public delegate void SelectedDelegate(EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView);
}
