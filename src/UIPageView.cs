using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Paged scroll view: each child of content is a page; a drag that ends to the left turns to the
/// next page, one that ends to the right to the previous one.
/// </summary>
public class UIPageView : MonoBehaviour, IEndDragHandler
{
    public Transform content;
    public Action<int> OnPageChanged;
    private int pageIndex;

    private void Awake()
    {
        content = transform.Find("Viewport/Content");
    }

    public void pageTo(int _index)
    {
        pageIndex = _index;
        if (OnPageChanged != null)
        {
            OnPageChanged(_index);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float dragX = eventData.position.x - eventData.pressPosition.x;
        if (dragX < 0 && pageIndex < content.childCount - 1)
        {
            pageTo(pageIndex + 1);
        }
        else if (dragX > 0 && pageIndex > 0)
        {
            pageTo(pageIndex - 1);
        }
    }
}
