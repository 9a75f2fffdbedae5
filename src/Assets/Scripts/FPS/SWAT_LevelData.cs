/*
 * Holds a serializable table of per-level missions with time limit, enemy, car and score targets
 * and a spawn point. GameManager reads it by level.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    [System.Serializable]
    public class SWAT_LevelData : MonoBehaviour
    {
        [System.Serializable]
        public struct LevelMission
        {
            public int LimitTime;
            public int KillEnemy;
            public int ShootCar;
            public int GetScore;
            public int PlayerPos;
        }

        public LevelMission[] Missions;
    }
}
