/*
 * Handles drags on the chapter panel. Each drag moves the panel horizontally by the delta, clamped
 * to the controller's limit. On release, ChapterCurrentIndex moves one chapter in the drag
 * direction, staying within 1 to ChapterCount, and the rewards and chapter label are refreshed.
 */
using UnityEngine;

public class Move : MonoBehaviour
{

    public LevelSelect levelSelect;

    private Vector3 pos;
    // 判断当前拖拽方向
    protected bool isRight;
    protected static bool isOnDrag = false;
    protected ChapterController chapterController;

    void Awake()
    {
        chapterController = Singleton.getInstance("ChapterController") as ChapterController;
    }

    void OnDragStart()
    {
        isOnDrag = true;
    }

    void OnDrag(Vector2 delta)
    {
        // 判断左右滑动方向
        if (delta.x < -0.5f)
        {
            // Movements under 0.5 either way keep the previous direction.
            isRight = false;
        }
        else if (delta.x > 0.5f)
        {
            isRight = true;
        }
        // 滑动界面
        chapterController.ChapterPanel.transform.localPosition += new Vector3(delta.x, 0f, 0f);

        RangeLimit();
    }

    void OnDragEnd()
    {// 滑动完毕
        isOnDrag = false;
        // 每刷新一个章节
        if (Global.ChapterCurrentIndex < Global.ChapterCount && !isRight)
        {
            Global.ChapterCurrentIndex++;
        }
        if (Global.ChapterCurrentIndex > 1 && isRight)
        {
            Global.ChapterCurrentIndex--;
        }
        levelSelect.CheckWards();

        chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
        // Cleared so the next drag starts out as leftward.
        isRight = false;
    }

    void RangeLimit()
    {// 滑动范围限制
        pos = chapterController.ChapterPanel.transform.localPosition;

        // limit.x is the leftmost and limit.y the rightmost allowed panel position.
        pos.x = Mathf.Clamp(pos.x, chapterController.limit.x, chapterController.limit.y);
        chapterController.ChapterPanel.transform.localPosition = pos;
    }

}
