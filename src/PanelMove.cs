/*
 * While no drag is active, each frame eases the chapter panel toward the current chapter's x by 8
 * × deltaTime of the remaining gap, about 13% at 60 fps.
 */
using UnityEngine;

public class PanelMove : Move {
    void Update()
    {
        if (Move.isOnDrag)
            return;

        Time.timeScale = 1;
        chapterController.ChapterPanel.transform.localPosition = Vector3.Lerp(chapterController.ChapterPanel.transform.localPosition,
            new Vector3(-(Global.ChapterCurrentIndex - 1) * Global.ChapterOffset, 0, 0), Time.deltaTime * 8);
    }
}
