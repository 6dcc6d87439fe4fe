using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one menu page at a time: HomePage, StagePage, GamePage, TrollPage, ModernPage.
/// </summary>
public class PageManager : Singleton<PageManager>
{
    public List<GameObject> Pages;

    void Start()
    {
        ShowPage("HomePage");
    }

    /// <summary>
    /// False when nothing changed: there is no such page, or it is already showing.
    /// </summary>
    public bool ShowPage(string pageName, bool hideOthers = true)
    {
        GameObject page = Pages.Find(p => p.name == pageName);
        if (page == null || page.activeSelf)
            return false;
        if (hideOthers)
        {
            foreach (GameObject other in Pages)
            {
                other.SetActive(false);
            }
        }
        page.SetActive(true);
        return true;
    }
}
