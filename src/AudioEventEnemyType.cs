/// <summary>
/// Enemy kinds for audio events; NONE is first, so it is the default value.
/// </summary>
public enum AudioEventEnemyType
{
    NONE,
    DDOS,
    SQL,
    TROJAN,
    NIBBLER,
    RAMSCRAPER,
    BRUTEFORCE
    
}
