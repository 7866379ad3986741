/*
 * The two phases of a missile: launching, then following.
 */
namespace ShipGameData
{
    enum MissileStage
    {
        MISSILE_STAGE_Launch,
        MISSILE_STAGE_Follow
    }
}
