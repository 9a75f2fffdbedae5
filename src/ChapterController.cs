/*
 * Finds ChapterPanel at start and, through its root, the chapter label, then shows chapter names
 * chosen by a 1-based index.
 */
using UnityEngine;

public class ChapterController : MonoBehaviour 
{
    public GameObject ChapterPanel;
    public UILabel _chapterIndexLbl;
    public Vector2 limit = new Vector2(-3600, 0);
    public string[] chapterIndex = new string[] { "Chapter One", "Chapter Two", "Chapter Three", "Chapter Four", "Chapter Five" };

	void Start ()
    {
        ChapterPanel = GameObject.Find("ChapterPanel");
        if (ChapterPanel)
        {
            _chapterIndexLbl = ChapterPanel.transform.root.Find("Chapter/ChapterIndexLbl").GetComponent<UILabel>();
        }
	}

    public void SetChapterIndexLbl(int index)
    {
        // Does nothing if the panel or label wasn't found at start.
        if (!_chapterIndexLbl)
        {
            return;
        }
        // Example: index 1 shows "Chapter One". An index outside 1 to the array length throws.
        _chapterIndexLbl.text = chapterIndex[index - 1];
    }
	
}
