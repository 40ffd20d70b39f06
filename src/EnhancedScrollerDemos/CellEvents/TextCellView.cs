/*
 * Callback signature for a cell button click that passes a string value.
 */
using UnityEngine.UI;

namespace EnhancedScrollerDemos.CellEvents
{
    public delegate void CellButtonTextClickedDelegate(string value);
}
