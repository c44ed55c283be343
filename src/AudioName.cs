/// <summary>
/// The names of the sound clips that the scripts play.
/// </summary>
public static class AudioName
{
    public const string Fruit_Thud = "Fruit_Thud";
    public const string Bomb_Spark = "Bomb_Spark";
    public const string Fruit_Squish_1 = "Fruit_Squish_1";
    public const string Fruit_Squish_2 = "Fruit_Squish_2";
    public const string Coin = "Coin";
    public const string Freeze = "Freeze";
}
