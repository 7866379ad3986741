using Microsoft.Xna.Framework;

namespace ShipGameData
{
    /// <summary>
    /// Class will store the stats for each weapon system and enable XML saving
    /// of this file. This means we can have a central data storage system that can
    /// be loaded into modes and localtables.
    /// </summary>
    public class GameStats
    {
        /// <summary>
        /// The _W and _P suffixes pair each weapon's damage values; all of these are filled from
        /// the XML stats file.
        /// </summary>
        public int BulletDamage_Straight_W;
        public int BulletDamage_Straight_P;

        public int BulletDamage_Spread_W;
        public int BulletDamage_Spread_P;

        public int BulletDamage_Track_W;
        public int BulletDamage_Track_P;

        public int BulletDamage_RT_W;
        public int BulletDamage_RT_P;

        public int BulletDamage_EnemyShot;
        public int BulletDamage_EnemyBossShot;

        public int MissileDamage;
        public int MissileHealth;

        /// <summary>
        /// Shield ramming damage in Shield is half of Health_Shield.
        /// </summary>
        public int Health_Shield;
        public int Health_Player;
        public int Health_Chopper;
        public int Health_Frogger;
        public int Health_Razor;
        public int Health_360Shooter;
        public int Health_HatchDoor;
        public int Health_MissileShooter;
        public int Health_AdvancedFighter;

        public int BombDamage;
    }
}
