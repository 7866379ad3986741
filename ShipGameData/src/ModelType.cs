/// <summary>
/// Identifies each renderable model, numbered from 0; MODEL_MAX is 25, the count of real models,
/// and MODEL_INVALID comes after it.
/// </summary>
public enum ModelType
{
    MODEL_SpaceEnv = 0,
    MODEL_WaterGround,
    MODEL_DesertGround,
    MODEL_Clouds,
    MODEL_Asteroid,
    MODEL_Planet,
    MODEL_PlanetClouds,
    MODEL_GasClouds,
    MODEL_SpawnPod,
    MODEL_RTBullet,
    MODEL_TrackBullet,
    MODEL_StraightBullet,
    MODEL_SpreadBullet,
    MODEL_Missile,
    MODEL_EnemyBullet,
    MODEL_Powerup1,
    MODEL_Shield,
    MODEL_PlayerShip,
    MODEL_FroggerShip,
    MODEL_MissileShip,
    MODEL_Chopper,
    MODEL_DoorHatchShip,
    MODEL_360GunShip,
    MODEL_AdvancedFighterShip,
    MODEL_RazorShip,
    MODEL_MAX,
    MODEL_INVALID,
}
