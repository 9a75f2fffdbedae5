namespace Assets.SWAT.GamePlay.CharacterRobot
{
    /// <summary>
    /// The state of the gun in hand.
    /// </summary>
    [System.Serializable]
    public class Gun
    {
        public bool Zooming;
    }
}
