/*
 * Pickup kinds; POWERUP_MAX is 5, and POWERUP_INVALID is one past it, at 6.
 */
namespace ShipGameData
{
    public enum PowerupType
    {
        POWERUP_Life,
        POWERUP_Health,
        POWERUP_Shield,
        POWERUP_Bomb,
        POWERUP_WeaponUpgrade,

        POWERUP_MAX,
        POWERUP_INVALID = POWERUP_MAX + 1
    }
}
