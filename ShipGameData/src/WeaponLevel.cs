/*
 * Four weapon levels, numbered 0 to 3 in declaration order.
 */
namespace ShipGameData
{
    public enum WeaponLevel
    {
        WEAPON_LEVEL_1,
        WEAPON_LEVEL_2,
        WEAPON_LEVEL_3,
        WEAPON_LEVEL_4,
    }
}
