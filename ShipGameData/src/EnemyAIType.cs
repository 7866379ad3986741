/// <summary>
/// Lists the enemy behaviours; ENEMY_AI_MAX has the value 11, the count of entries before it, and
/// ENEMY_AI_INVALID follows it.
/// </summary>
public enum EnemyAIType
{
    ENEMY_AI_FlyBy,
    ENEMY_AI_Follow,
    ENEMY_AI_SideToSide,
    ENEMY_AI_SideToSideWithTarget,
    ENEMY_AI_Boss_360Shooter,
    ENEMY_AI_Boss_MissileShooter,
    ENEMY_AI_Boss_HatchDoor,
    ENEMY_AI_AdvancedFighter,
    ENEMY_AI_FlyByType1,
    ENEMY_AI_FlyByType2,
    ENEMY_AI_FlyByType3,
    ENEMY_AI_MAX,
    ENEMY_AI_INVALID,
}
