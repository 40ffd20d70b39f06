/*
 * Callback signature for a cell button click that passes an integer value.
 */
using UnityEngine.UI;

namespace EnhancedScrollerDemos.CellEvents
{
    public delegate void CellButtonIntegerClickedDelegate(int value);
}
