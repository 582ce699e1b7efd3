/// <summary>
/// The game's biomes. The first three have their own colours; Extreme has none.
/// </summary>
public enum Biome
{
    Forest,
    Ice,
    Desert,
    Extreme
}
