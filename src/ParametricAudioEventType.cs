/// <summary>
/// Parametric audio event kinds; BEHINDYOU is first, so it is the default value.
/// </summary>
public enum ParametricAudioEventType
{
    BEHINDYOU, KILLED

}
