using UnityEngine;

/// <summary>
/// One level button of the SelectLevel scene.
/// </summary>
public class LevelItem : MonoBehaviour
{
    public Level level;
    public StarCtrl star;
}
