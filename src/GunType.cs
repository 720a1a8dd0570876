/// <summary>
/// Gun kinds numbered zero to five; the default value is BULLET, not NONE.
/// </summary>
public enum GunType
{
    BULLET = 0,
    SPIN = 1,
    MISSILE = 2,
    GRENADE = 3,
    HOMING = 4,
    NONE = 5
}
