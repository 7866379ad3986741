/*
 * Weapon identifiers named WEAPON_a_b followed by a _P or _W suffix, with a and b each running
 * from 1 to 4, listed after WEAPON_Invalid at 0.
 */
namespace ShipGameData
{
    public enum WeaponID
    {
        WEAPON_Invalid,
        /// <summary>
        /// Each _P entry comes right before its _W partner, so WEAPON_1_1_P is 1, WEAPON_1_1_W is
        /// 2, and WEAPON_4_4_W is 32.
        /// </summary>
        WEAPON_1_1_P,
        WEAPON_1_1_W,
        WEAPON_1_2_P,
        WEAPON_1_2_W,
        WEAPON_1_3_P,
        WEAPON_1_3_W,
        WEAPON_1_4_P,
        WEAPON_1_4_W,
        WEAPON_2_1_P,
        WEAPON_2_1_W,
        WEAPON_2_2_P,
        WEAPON_2_2_W,
        WEAPON_2_3_P,
        WEAPON_2_3_W,
        WEAPON_2_4_P,
        WEAPON_2_4_W,
        WEAPON_3_1_P,
        WEAPON_3_1_W,
        WEAPON_3_2_P,
        WEAPON_3_2_W,
        WEAPON_3_3_P,
        WEAPON_3_3_W,
        WEAPON_3_4_P,
        WEAPON_3_4_W,
        WEAPON_4_1_P,
        WEAPON_4_1_W,
        WEAPON_4_2_P,
        WEAPON_4_2_W,
        WEAPON_4_3_P,
        WEAPON_4_3_W,
        WEAPON_4_4_P,
        WEAPON_4_4_W,
    }
}
