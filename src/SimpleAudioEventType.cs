/// <summary>
/// Simple audio event kinds; OUTRO and DOOR are raised by the level triggers.
/// </summary>
public enum SimpleAudioEventType
{
    INTRO, OUTRO, IDLE, HEALTH,LOWHITRATE,HIGHHITRATE, DOOR, EXPOSED
}
