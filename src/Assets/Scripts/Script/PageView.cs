/*
 * Lays out copies of a page template side by side, each a whole screen width from the page being
 * shown, and turns to the next or previous page when a horizontal drag ends. InitPage replaces
 * every page and shows page 0. LayoutGrid then fills the pages that exist with a rows by cols grid
 * of items numbered across all pages, so it has to run after InitPage. Callers learn of page turns
 * through OnPageChanged and fill each item through CreateItemCall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 翻页视图: 页面并排, 横向拖动翻到下一页或上一页
/// </summary>
public class PageView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Action<int> OnPageChanged;
    public Action<GameObject, int> CreateItemCall;

    List<GameObject> m_pages = new List<GameObject>();
    int m_curPage;
    int m_pageSize = 1;
    float m_beginX;

    public void InitPage(GameObject template, int pageCount)
    {
        clearPageAndList();
        for (int i = 0; i < pageCount; i++)
        {
            GameObject page = Instantiate(template, transform);
            page.name = "page_" + i;
            page.SetActive(true);
            m_pages.Add(page);
        }
        SetPage(0);
    }

    public void LayoutGrid(GameObject itemTemplate, int rows, int cols)
    {
        m_pageSize = rows * cols;
        for (int i = 0; i < m_pages.Count * m_pageSize; i++)
        {
            GameObject item = Instantiate(itemTemplate, m_pages[i / m_pageSize].transform);
            item.name = "item_" + i;
            int cell = i % m_pageSize;
            // Cells are 300 units apart and centred on the page: with 2 rows and 3 columns, cell 4
            // is column 1, row 1, so x = (1 - 1) * 300 = 0 and y = (0.5 - 1) * 300 = -150.
            item.transform.localPosition = new Vector3((cell % cols - (cols - 1) / 2f) * 300, ((rows - 1) / 2f - cell / cols) * 300, 0);
            item.SetActive(true);
            if (CreateItemCall != null)
            {
                CreateItemCall(item, i);
            }
        }
    }

    public GameObject GetGridParentByPos(int index)
    {
        // With 6 items per page, index 13 gives 13 / 6 = page 2.
        return m_pages[index / m_pageSize];
    }

    public void clearPageAndList()
    {
        for (int i = 0; i < m_pages.Count; i++)
        {
            Destroy(m_pages[i]);
        }
        m_pages.Clear();
    }

    void SetPage(int page)
    {
        m_curPage = page;
        for (int i = 0; i < m_pages.Count; i++)
        {
            m_pages[i].transform.localPosition = new Vector3((i - page) * Screen.width, 0, 0);
        }
        if (OnPageChanged != null)
        {
            OnPageChanged(page);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_beginX = eventData.position.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        float delta = eventData.position.x - m_beginX;
        // A drag to the left moves forward and one to the right moves back; a zero delta, or a
        // drag past the first or last page, leaves the page as it is.
        if (delta < 0 && m_curPage < m_pages.Count - 1)
        {
            SetPage(m_curPage + 1);
        }
        else if (delta > 0 && m_curPage > 0)
        {
            SetPage(m_curPage - 1);
        }
    }
}
