namespace FruitRanger
{
    /// <summary>
    /// The game modes as DataManager stores them: 0 endless (Classic), 1 time challenge (Arcade).
    /// </summary>
    public enum GameMode
    {
        Classic = 0, Arcade = 1,
    }
}
