// Stand-in for the EnhancedScroller plug-in: ReloadData builds a view for every cell the delegate
// counts (no virtualisation), recycling earlier views; nothing scrolls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        public int dataIndex;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate, easeOutSine }

        private readonly List<EnhancedScrollerCellView> _activeCells = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> _recycledCells = new List<EnhancedScrollerCellView>();

        public IEnhancedScrollerDelegate Delegate { get; set; }

        public void ReloadData()
        {
            foreach (EnhancedScrollerCellView cell in _activeCells)
            {
                cell.gameObject.SetActive(false);
            }
            _recycledCells.InsertRange(0, _activeCells);
            _activeCells.Clear();
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = i;
                cell.transform.SetParent(transform);
                cell.gameObject.SetActive(true);
                _activeCells.Add(cell);
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cell = _recycledCells.Find(c => c.cellIdentifier == cellPrefab.cellIdentifier);
            if (cell != null)
            {
                _recycledCells.Remove(cell);
                return cell;
            }
            return Instantiate(cellPrefab);
        }

        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0, Action jumpComplete = null)
        {
            // Every position and tween argument is ignored and jumpComplete runs at once.
            // EnhancedScroller instead scrolls to the cell and calls jumpComplete when the jump or
            // its tween ends.
            jumpComplete?.Invoke();
        }
    }
}
