/// <summary>
/// Clip numbers of the effects PlaySounds, passed to EffectSignals.RaisePlaySound. BoxControl plays
/// clip 1 for a piece landing in a box.
/// </summary>
public static class SoundType
{
    // звук клика лопатой
    public const int Click = 0;
}
