/*
 * When the object starts, fills the news buttons from the patch data's news text and links, then
 * lays the grid out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsButtonsGUI : MonoBehaviour
{
    public List<NewsButton> newsButtons;
    public UIGrid grid;


    void Start ()
    {
        LoadNewsStories();
    }


    void LoadNewsStories()
    {
        // Entry i drives button i, so newsButtons and newsUrls need at least as many entries as
        // newsContent; empty text hides that button.
        for (int i = 0; i < UpdateManager.Instance.rlPatch.newsContent.Length; i++)
        {
            if (string.IsNullOrEmpty(UpdateManager.Instance.rlPatch.newsContent[i]))
            {
                NGUITools.SetActive(newsButtons[i].gameObject, false);
            }
            else
            {
                NGUITools.SetActive(newsButtons[i].gameObject, true);
                newsButtons[i].SetupButton(UpdateManager.Instance.rlPatch.newsContent[i], UpdateManager.Instance.rlPatch.newsUrls[i]);
            }
        }
        
        grid.Reposition();
    }
}
