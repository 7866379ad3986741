using Microsoft.Xna.Framework;

namespace ShipGameData
{
    /// <summary>
    /// Base of the bosses. A boss flies onto the screen to its first travel point, then alternates
    /// between idling for IdleMin to IdleMax milliseconds and moving to its next travel point.
    /// Travel points are screen positions, turned into world points as the camera moves on.
    /// </summary>
    public class EnemyBoss : EnemyShip
    {
        public enum EnemyState
        {
            ENEMY_STATE_Moving,
            ENEMY_STATE_Idle,
        }

        private const float BOSS_SPEED = 40.0f;
        private const float ARRIVE_DISTANCE = 5.0f;
        private const int IDLE_MIN_BASE = 2000;
        private const int IDLE_MAX_BASE = 4000;

        /// <summary>
        /// Travel points 1 to 8 as fractions of the viewport; point 8 is the boss location, where
        /// every boss first flies to.
        /// </summary>
        private static readonly Vector2[] TRAVEL_POINTS =
        {
            new Vector2(0.25f, 0.2f),
            new Vector2(0.75f, 0.2f),
            new Vector2(0.25f, 0.4f),
            new Vector2(0.75f, 0.4f),
            new Vector2(0.1f, 0.3f),
            new Vector2(0.9f, 0.3f),
            new Vector2(0.5f, 0.45f),
            new Vector2(0.5f, 0.25f),
        };
        private const int BOSS_LOCATION = 8;

        public int IdleMin;
        public int IdleMax;
        public bool bHasEnteredScreen;
        public EnemyState CurState;

        private int TravelPoint;
        private int IdleTimeLeft;

        public override void Initialize()
        {
            base.Initialize();

            ShipSpeed = BOSS_SPEED;
            Velocity = Vector3.Zero;
            IdleMin = IDLE_MIN_BASE;
            IdleMax = IDLE_MAX_BASE;

            bHasEnteredScreen = false;
            CurState = EnemyState.ENEMY_STATE_Moving;
            TravelPoint = BOSS_LOCATION;
        }

        public override void UpdateAI(GameTime gameTime)
        {
            base.UpdateAI(gameTime);

            switch (CurState)
            {
                case EnemyState.ENEMY_STATE_Moving:
                    Vector3 ToTravelPoint = GetTravelPosition(TravelPoint) - Position;
                    ToTravelPoint.Y = 0.0f;

                    if (ToTravelPoint.Length() < ARRIVE_DISTANCE)
                    {
                        bHasEnteredScreen = true;
                        Velocity = Vector3.Zero;
                        IdleTimeLeft = GlobalManagers.RandClass.Next(IdleMin, IdleMax);
                        CurState = EnemyState.ENEMY_STATE_Idle;
                    }
                    else
                    {
                        // Bosses keep a zero rotation, so this velocity is already in world space.
                        ToTravelPoint.Normalize();
                        Velocity = ToTravelPoint * ShipSpeed;
                    }
                    break;

                case EnemyState.ENEMY_STATE_Idle:
                    IdleTimeLeft -= gameTime.ElapsedGameTime.Milliseconds;
                    if (IdleTimeLeft <= 0)
                    {
                        TravelPoint = GetNextTravelPoint();
                        CurState = EnemyState.ENEMY_STATE_Moving;
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks any of the travel points at random.
        /// </summary>
        public virtual int GetNextTravelPoint()
        {
            return GlobalManagers.RandClass.Next(1, TRAVEL_POINTS.Length + 1);
        }

        private Vector3 GetTravelPosition(int TravelPointIndex)
        {
            Vector2 ScreenFraction = TRAVEL_POINTS[TravelPointIndex - 1];
            Point ScreenPoint = new Point(
                (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Width * ScreenFraction.X),
                (int)(GlobalManagers.Graphics.GraphicsDevice.Viewport.Height * ScreenFraction.Y));

            return GlobalManagers.CameraManager.ScreenToWorldCoords(ScreenPoint);
        }
    }
}
