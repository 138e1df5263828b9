/*
 * A singleton holding three switches, AD, Audio and PhoneShake, each true at start.
 */
using Toolkit;

public class GameDataManager : MonoSingleton<GameDataManager>
{
    public bool AD { get; set; } = true;

    public bool Audio { get; set; } = true;

    public bool PhoneShake { get; set; } = true;
}
