namespace FruitRanger
{
    /// <summary>
    /// The edge of play: a fruit that falls to Bottom, below the throwers, is gone.
    /// </summary>
    public static class Boundary
    {
        public const float Bottom = -7f;
    }
}
