/// <summary>
/// Two-value status for a bridge, either open or closed.
/// </summary>
public enum BridgeStatus
{
    OPEN,
    CLOSED
}
