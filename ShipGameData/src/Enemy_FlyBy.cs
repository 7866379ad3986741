/*
 * Fast enemy turned 180° in yaw, so its local -Z velocity carries it toward world +Z, firing a
 * tracking weapon aimed at the player ship on every update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ShipGameData.Weapons;

namespace ShipGameData
{
    public class Enemy_FlyBy : EnemyShip
    {
        public override void Initialize()
        {
            base.Initialize();
            Scale = 15f;
            ModelType = ModelType.MODEL_FroggerShip;
            BaseTextureID = TextureType.TEXTURE_Ship_Frogger;

            ShipSpeed = 50;
            CollisionSphere.Radius = DEFAULT_SIZE;
            // Initialize runs from the GameObject constructor, so GameManager, its GameStats and
            // its PlayerShip must already exist when this ship is created.
            Health = GlobalManagers.GameManager.GameStats.Health_Frogger;
            Velocity = new Vector3(0, 0, -ShipSpeed);
            Rotation.Y = MathHelper.ToRadians(180);

            Weapon = new EnemyWeapon_Track();
            Weapon.AssignOwner(this);
            ((EnemyWeapon_Track)Weapon).Target = GlobalManagers.GameManager.PlayerShip;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            Shoot(gameTime);
        }
    }
}
