/// <summary>
/// The audio channels: GameManager_Audio has one AudioSource for each.
/// </summary>
public enum AudioList
{
    Fruit_Game, Fruit_Bomb, Background_Sound, Fruit_Squish,
}
