/// <summary>
/// PlaySound casts it to int: ButtonSound is source 0, LevelSound 1.
/// </summary>
public enum SoundType
{
    ButtonSound,
    LevelSound
}
