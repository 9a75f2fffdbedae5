using UnityEngine;

/// <summary>
/// Holds the SelectLevel scene's level buttons; button i stands for level i + 1. The list opens
/// with the saved "CurLevel" chosen, as if it had been tapped.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public LevelItem[] levelGroup;

    public void InitLevel(System.Action<int, Level> callback)
    {
        for (int i = 0; i < levelGroup.Length; i++)
        {
            int index = i + 1;
            LevelItem item = levelGroup[i];
            item.level = Data.levelMap[index];
            // GameManager saves the best star count as "StarNum" + index and only betters it.
            item.level.starNum = PlayerPrefs.GetInt("StarNum" + index, 0);
            item.star.SetStar(item.level.starNum);
            UIEventListener.Get(item.gameObject).onClick = delegate (GameObject go)
            {
                callback(index, item.level);
            };
        }
        int n = PlayerPrefs.GetInt("CurLevel", 1);
        callback(n, Data.levelMap[n]);
    }
}
