/// <summary>
/// The skins SkinComponent can apply; an image with no NIGHT sprite falls back to DAY.
/// </summary>
public enum SkinType
{
    DAY,
    NIGHT
}
