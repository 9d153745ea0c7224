// Stand-in for the recyclable scroll list library (RecyclableItemsScrollContent): the content of a vertical scroll view
// that stacks the data provider's items top to bottom and holds nodes only for the items inside the view, handing the
// nodes of items that scrolled out back to the provider to be filled with the items that scrolled in.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public interface IRecyclableItemsScrollContentDataProvider
{
    int DataCount { get; }

    // Height of the item at this index.
    float GetItemScale(int index);

    // Fills a node with the item at this index: recyclableItem is a node to reuse, or null to make a new one.
    RectTransform GetItem(int index, RectTransform recyclableItem);
}

public class RecyclableItemsScrollContent : UIBehaviour
{
    private IRecyclableItemsScrollContentDataProvider _provider;
    private readonly List<float> _itemTops = new List<float>();
    private readonly List<float> _itemHeights = new List<float>();
    private readonly Dictionary<int, RectTransform> _shownItems = new Dictionary<int, RectTransform>();
    private readonly List<RectTransform> _spareItems = new List<RectTransform>();

    public void Initialize(IRecyclableItemsScrollContentDataProvider provider)
    {
        _provider = provider;
        foreach (var node in _shownItems.Values)
        {
            Retire(node);
        }
        _shownItems.Clear();
        Measure();
        ShowItemsInView();
    }

    private void LateUpdate()
    {
        if (_provider == null)
        {
            return;
        }
        if (_provider.DataCount != _itemHeights.Count)
        {
            Measure();
        }
        ShowItemsInView();
    }

    // Lays the items out top to bottom and makes the content as tall as all of them.
    private void Measure()
    {
        _itemTops.Clear();
        _itemHeights.Clear();
        var top = 0f;
        var count = _provider.DataCount;
        for (var i = 0; i < count; i++)
        {
            var height = Mathf.Max(0f, _provider.GetItemScale(i));
            _itemTops.Add(top);
            _itemHeights.Add(height);
            top += height;
        }
        var rectTransform = GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, top);
    }

    private void ShowItemsInView()
    {
        // The content moves up as the list scrolls down: its y offset is how far the list has scrolled.
        var rectTransform = GetComponent<RectTransform>();
        var viewTop = Mathf.Max(0f, rectTransform.anchoredPosition.y);
        var viewBottom = viewTop + ViewHeight();

        var inView = new List<int>();
        for (var i = 0; i < _itemTops.Count; i++)
        {
            var top = _itemTops[i];
            var bottom = top + _itemHeights[i];
            // An item of no height at the top edge still counts as shown.
            if (top < viewBottom && (bottom > viewTop || (bottom == top && top >= viewTop)))
            {
                inView.Add(i);
            }
        }

        foreach (var index in new List<int>(_shownItems.Keys))
        {
            if (!inView.Contains(index))
            {
                Retire(_shownItems[index]);
                _shownItems.Remove(index);
            }
        }

        foreach (var index in inView)
        {
            if (_shownItems.ContainsKey(index))
            {
                continue;
            }
            RectTransform spare = null;
            if (_spareItems.Count > 0)
            {
                spare = _spareItems[0];
                _spareItems.RemoveAt(0);
            }
            var node = _provider.GetItem(index, spare);
            if (node == null)
            {
                continue;
            }
            node.SetParent(transform, false);
            node.anchoredPosition = new Vector2(node.anchoredPosition.x, -_itemTops[index]);
            node.gameObject.SetActive(true);
            _shownItems[index] = node;
        }
    }

    private void Retire(RectTransform node)
    {
        if (node == null)
        {
            return;
        }
        node.gameObject.SetActive(false);
        _spareItems.Add(node);
    }

    // Height of the scroll view's window. No layout pass sizes the view here, so it is taken as one phone screen,
    // the size the list's view has in the game.
    private static float ViewHeight()
    {
        return Screen.height;
    }
}
