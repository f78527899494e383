/// <summary>
/// Holds four fixed unsigned 32-bit constants, each named after a start-once script, for use as
/// compile-time keys.
/// </summary>
public class ScriptHash
{
    public const uint startOnce_scout_start = 3413039357;
    public const uint startOnce_food_synth_start = 3088437468;
    public const uint startOnce_formation_start = 2625490309;
    public const uint startOnce_monster_synth_start = 3632265887;
}
