/*
 * Four weapon types, numbered 0 to 3 in declaration order.
 */
namespace ShipGameData
{
    public enum WeaponType
    {
        WEAPON_TYPE_1,
        WEAPON_TYPE_2,
        WEAPON_TYPE_3,
        WEAPON_TYPE_4,
    }
}
