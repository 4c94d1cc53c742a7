/*
 * Keeps a row of page-indicator toggles, one per page, and lights the current page's toggle by
 * installing itself as the page view's change callback; Start builds count toggles, and
 * ClearToggleAndData followed by CreateToggleAndData rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageViewMark : MonoBehaviour
{

    public ToggleGroup toggleGroup;
    public Toggle togglePrefab;
    public PageView pageView;
    public int count = 1;

    List<Toggle> toggleList = new List<Toggle>();

    void OnScrollPageChanged(int currentPageIndex)
    {
        // Negative indices are ignored; any other index must be below the number of toggles built.
        if (currentPageIndex >= 0)
        {
            toggleList[currentPageIndex].isOn = true;
        }
    }

    Toggle CreateToggle()
    {
        Toggle t = Instantiate(togglePrefab);
        t.gameObject.SetActive(true);
        t.transform.SetParent(toggleGroup.transform);
        t.transform.localScale = Vector3.one;
        t.transform.localPosition = Vector3.zero;
        return t;
    }

    public void ClearToggleAndData()
    {
        toggleList.Clear();
        int childCount = toggleGroup.transform.childCount;
        // Begins at 1, so the group's first child stays; Destroy removes the rest at the end of
        // the frame.
        for (int i = 1; i < childCount; i++)
        {
            GameObject.Destroy(toggleGroup.transform.GetChild(i).gameObject);
        }
    }

    public void CreateToggleAndData()
    {
        for (int i = 0; i < count; i++)
        {
            toggleList.Add(CreateToggle());
        }
        pageView.OnPageChanged = OnScrollPageChanged;
        // Lights the first indicator before any page change arrives.
        OnScrollPageChanged(0);
    }

    void Start()
    {
        for (int i = 0; i < count; i++)
        {
            toggleList.Add(CreateToggle());

        }
        pageView.OnPageChanged = OnScrollPageChanged;
        OnScrollPageChanged(0);
    }

    void Update()
    {
    }
}
