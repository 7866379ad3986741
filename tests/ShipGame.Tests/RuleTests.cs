/*
 * Checks the rules under play by calling game code directly rather than through keys: the
 * kill-streak multiplier, score table order and level filtering, powerup drops fed by scripted
 * random numbers, boss stages and movement, and the camera's mapping between screen and world. The
 * tests share the one game of the "Game" collection and set it up with StartQuietLevel1. The
 * global random source they swap is put back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using ShipGameData;
using ShipGameData.Managers;
using Xunit;
using static GameFixture;

/// <summary>
/// The rules that play rests on: scoring, the score table, powerup drops, the bosses and the camera.
/// </summary>
[Collection("Game")]
public class RuleTests
{
    readonly GameFixture Fixture;

    public RuleTests(GameFixture fixture)
    {
        Fixture = fixture;
    }

    static GameStats Stats => GlobalManagers.GameManager.GameStats;

    /// <summary>
    /// Casts the spawned object to the requested type; a mismatch throws InvalidCastException.
    /// </summary>
    static T Spawn<T>(Vector3 Position) where T : GameObject
    {
        return (T)GlobalManagers.ObjectManager.Spawn(typeof(T), Position);
    }

    [Fact]
    public void KillStreakRaisesTheMultiplierEveryTwelveKillsAndDeathResetsIt()
    {
        PlayerShip Ship = Fixture.StartQuietLevel1();
        // An enemy that is never spawned, used only for its ScoreValue.
        EnemyShip Enemy = new Enemy_FlyBy();

        for (int Kill = 0; Kill < 11; Kill++)
        {
            // Eleven kills at multiplier 1 give 11 × ScoreValue.
            Ship.RecordKill(Enemy);
        }
        Assert.Equal(1, Ship.ScoreModifier);
        Assert.Equal(11 * Enemy.ScoreValue, Ship.Score);

        // The twelfth kill raises the multiplier to 2 and is scored at that multiplier: 11 + 2 =
        // 13 × ScoreValue.
        Ship.RecordKill(Enemy);
        Assert.Equal(2, Ship.ScoreModifier);
        Assert.Equal(13 * Enemy.ScoreValue, Ship.Score);

        // Ramming a boss is death.
        Spawn<EnemyBoss_HatchDoor>(Ship.Position);
        // The boss on the ship costs a life, 3 to 2. The next kill is back at multiplier 1, while
        // ScoreMultiplierAchieved keeps the 2 that was reached.
        Fixture.Frames(1);
        Assert.Equal(2, Ship.Lives);
        Ship.RecordKill(Enemy);
        Assert.Equal(1, Ship.ScoreModifier);
        Assert.Equal(2, Ship.ScoreMultiplierAchieved);
        Assert.False(GlobalManagers.GameManager.bQueueVictory);
    }

    [Fact]
    public void ScoreTableKeepsHighestFirstAndCountsOnlyThePlayersOwnLevels()
    {
        PlayerShip Ship = Fixture.StartQuietLevel1();
        ScoreTable Table = new ScoreTable();
        // Each pair is a score and the multiplier reached, and SaveScores takes both from the
        // ship.
        int[][] Saves = { new[] { 50, 1 }, new[] { 200, 2 }, new[] { 100, 3 }, new[] { 200, 4 } };
        foreach (int[] Save in Saves)
        {
            Ship.Score = Save[0];
            Ship.ScoreMultiplierAchieved = Save[1];
            Table.SaveScores();
        }
        // The table is ordered highest first, and the two 200s keep their save order: multiplier 2
        // before 4.
        Assert.Equal(new[] { 200, 200, 100, 50 }, Table.Scores.Select(s => s.Score));
        Assert.Equal(new[] { 2, 4, 3, 1 }, Table.Scores.Select(s => s.ModAchieved));

        // One entry under the current user name at level 3, and one under another name at level 4.
        Table.Scores.Add(new ScoreTable.ScoreData { PlayerName = Environment.UserName, LevelAchieved = 3 });
        Table.Scores.Add(new ScoreTable.ScoreData { PlayerName = "Guest", LevelAchieved = 4 });
        // GetHighestLevelAchieved answers 1 until LoadScores runs, then 3: the other name's level
        // 4 is not counted.
        Assert.Equal(1, Table.GetHighestLevelAchieved());
        Table.LoadScores();
        Assert.Equal(3, Table.GetHighestLevelAchieved());
    }

    /// <summary>
    /// Hands out the given values in turn, in place of the game's random numbers.
    /// </summary>
    class ScriptedRandom : Random
    {
        /// <summary>
        /// The values waiting to be handed out, first in, first out.
        /// </summary>
        readonly Queue<int> Values;

        public ScriptedRandom(params int[] values)
        {
            Values = new Queue<int>(values);
        }

        /// <summary>
        /// Ignores maxValue and returns the next queued value. Once the queue is empty, Dequeue
        /// throws InvalidOperationException. The other overloads of Random are not scripted.
        /// </summary>
        public override int Next(int maxValue)
        {
            return Values.Dequeue();
        }
    }

    [Fact]
    public void PowerupsDropUnderSevenInAHundredWithTheTypeOfTheirRange()
    {
        PlayerShip Ship = Fixture.StartQuietLevel1();
        Random Saved = GlobalManagers.RandClass;
        // Each drop queues two values, first the chance value and then the type value. It spawns
        // at a point 80 units up the screen from the ship and returns the new powerup, or null if
        // none appeared.
        Func<int, int, Powerup> Drop = (Chance, Type) =>
        {
            GlobalManagers.RandClass = new ScriptedRandom(Chance, Type);
            List<Powerup> Before = Objects<Powerup>();
            GlobalManagers.GameManager.SpawnPowerup(Ship.Position + new Vector3(0, 0, -80));
            Powerup Dropped = Objects<Powerup>().Except(Before).SingleOrDefault();
            if (Dropped != null)
            {
                // The drop is removed at once so it does not stay in the world for later checks.
                Dropped.bDestroy = true;
            }
            return Dropped;
        };
        try
        {
            // A chance value of 7 gives no drop, while 6 does in every case below.
            Assert.Null(Drop(7, 0));
            // Each edge of a type's range is tried from both sides (9 and 10, 24 and 25, 39 and
            // 40, 69 and 70), along with the texture that must match.
            var Ranges = new[]
            {
                (9, PowerupType.POWERUP_Life, TextureType.TEXTURE_PowerupLife),
                (10, PowerupType.POWERUP_Shield, TextureType.TEXTURE_PowerupShield),
                (24, PowerupType.POWERUP_Shield, TextureType.TEXTURE_PowerupShield),
                (25, PowerupType.POWERUP_Bomb, TextureType.TEXTURE_PowerupBomb),
                (39, PowerupType.POWERUP_Bomb, TextureType.TEXTURE_PowerupBomb),
                (40, PowerupType.POWERUP_Health, TextureType.TEXTURE_PowerupHealth),
                (69, PowerupType.POWERUP_Health, TextureType.TEXTURE_PowerupHealth),
                (70, PowerupType.POWERUP_WeaponUpgrade, TextureType.TEXTURE_PowerupWeapon),
            };
            foreach (var Range in Ranges)
            {
                Powerup Dropped = Drop(6, Range.Item1);
                Assert.Equal(Range.Item2, Dropped.Type);
                Assert.Equal(Range.Item3, Dropped.BaseTextureID);
            }
        }
        finally
        {
            // The game's own random source is put back even if an assert fails.
            GlobalManagers.RandClass = Saved;
        }
    }

    [Fact]
    public void BossesStepUpTheirAttackAsTheirHealthFallsThroughTheStages()
    {
        Fixture.StartQuietLevel1();
        Vector3 OnScreen = GlobalManagers.CameraManager.LookAt + new Vector3(0, 0, -60);

        EnemyBoss_HatchDoor Hatch = Spawn<EnemyBoss_HatchDoor>(OnScreen);
        int[] Troops = new int[3];
        float[] Smoke = new float[3], Track = new float[3];
        for (int Stage = 0; Stage < 3; Stage++)
        {
            // Down to 70%, 45% and 20% of full health.
            Hatch.TakeDamage(Stage == 0 ? Stats.Health_HatchDoor * 30 / 100 : Stats.Health_HatchDoor * 25 / 100, null);
            // After each stage the test records the troop cap, the ScaleEnd of the smoke system
            // attached to the boss, and the weapon's fire interval.
            Troops[Stage] = Field<int>(Hatch, "MaxTroopsAllowed");
            Smoke[Stage] = ParticleSystems().OfType<Smoke_ParticleSystem>().Single(s => s.AttachedTo == Hatch).ScaleEnd;
            Track[Stage] = Field<float>(Hatch.Weapon, "FireRate_InMS");
        }
        // Each stage brings more troops, bigger smoke and a shorter fire interval.
        Assert.Equal(new[] { 5, 6, 7 }, Troops);
        Assert.Equal(new[] { 10f, 20f, 35f }, Smoke);
        Assert.Equal(new[] { 400f, 300f, 200f }, Track);
        Hatch.bDestroy = true;

        EnemyBoss_MissileShooter Shooter = Spawn<EnemyBoss_MissileShooter>(OnScreen);
        float[] Launcher = new float[3], Gun = new float[3];
        for (int Stage = 0; Stage < 3; Stage++)
        {
            // The missile shooter takes the same three hits, and both its launcher and its
            // secondary gun fire more often at each stage.
            Shooter.TakeDamage(Stage == 0 ? Stats.Health_MissileShooter * 30 / 100 : Stats.Health_MissileShooter * 25 / 100, null);
            Launcher[Stage] = Field<float>(Shooter.Weapon, "FireRate_InMS");
            Gun[Stage] = Field<float>(Field<Weapon>(Shooter, "SecondaryWeapon"), "FireRate_InMS");
        }
        Assert.Equal(new[] { 6500f, 6000f, 5500f }, Launcher);
        Assert.Equal(new[] { 400f, 300f, 200f }, Gun);
    }

    [Fact]
    public void BossesFlyOnToTheirPlaceThenIdleAndTravelAndTheThirdShootsAllAround()
    {
        Fixture.StartQuietLevel1();
        CameraManager Camera = GlobalManagers.CameraManager;
        EnemyBoss_HatchDoor Boss = Spawn<EnemyBoss_HatchDoor>(Camera.LookAt + new Vector3(0, 0, -250));
        // Short idle bounds, so the boss starts its next move within the test's waits.
        Boss.IdleMin = 100;
        Boss.IdleMax = 200;
        // The boss arrives in the Moving state.
        Assert.Equal(EnemyBoss.EnemyState.ENEMY_STATE_Moving, Boss.CurState);

        Fixture.Until(() => Boss.bHasEnteredScreen, 600);
        Assert.Equal(EnemyBoss.EnemyState.ENEMY_STATE_Idle, Boss.CurState);
        Vector2 Place = Camera.WorldToScreenCoords(Boss.Position);
        // The boss location, to within the distance that counts as arrived.
        Assert.Equal(640, Place.X, 20f);
        Assert.Equal(180, Place.Y, 20f);

        Fixture.Until(() => Boss.CurState == EnemyBoss.EnemyState.ENEMY_STATE_Moving, 60);
        Fixture.Until(() => Boss.CurState == EnemyBoss.EnemyState.ENEMY_STATE_Idle, 600);
        Place = Camera.WorldToScreenCoords(Boss.Position);
        // Five places the boss may move to, as points on the 1280 × 720 screen: quarter and
        // three-quarter width at 144 and 288 down, and 640, 180.
        Vector2[] HatchPoints = { new Vector2(320, 144), new Vector2(960, 144), new Vector2(320, 288), new Vector2(960, 288), new Vector2(640, 180) };
        Assert.Contains(HatchPoints, Point => Vector2.Distance(Point, Place) < 20);
        Boss.bDestroy = true;

        EnemyBoss_360Shooter Shooter = Spawn<EnemyBoss_360Shooter>(Camera.LookAt + new Vector3(0, 0, -250));
        Fixture.Until(() => Shooter.bHasEnteredScreen, 600);
        HashSet<int> Headings = new HashSet<int>();
        Fixture.Until(() =>
        {
            // Only bullets whose shooter is this boss count.
            foreach (EnemyBullet Bullet in Objects<EnemyBullet>().Where(b => b.Shooter == Shooter))
            {
                Vector3 Heading = Bullet.Orientation.Forward;
                // Atan2 gives an angle from -π to π. Adding π and dividing by π/2 gives 0 to 4, so
                // the floor is a quarter from 0 to 3, and % 4 folds the exact top edge of 4 into
                // 0. A bullet heading +X has angle 0, so it lands in quarter 2.
                Headings.Add((int)Math.Floor((Math.Atan2(Heading.Z, Heading.X) + Math.PI) / (Math.PI / 2)) % 4);
            }
            // Done once bullets have gone into all four quarters.
            return Headings.Count == 4;
        }, 200);
    }

    [Fact]
    public void CameraMapsScreenAndPlayPlaneBothWaysAndKnowsWhatIsOnScreen()
    {
        Fixture.StartQuietLevel1();
        // Thirty frames of scrolling put LookAt at negative Z.
        Fixture.Frames(30);
        CameraManager Camera = GlobalManagers.CameraManager;
        Assert.True(Camera.LookAt.Z < 0);

        // The screen centre maps onto the look-at point, to within two decimal places.
        Vector3 Centre = Camera.ScreenToWorldCoords(new Point(640, 360));
        Assert.Equal(0, Vector3.Distance(Centre, Camera.LookAt), 2);
        // The top-left corner lands on the Y = 0 plane, left of and up the screen from the look-at
        // point, at ViewRadius from it.
        Vector3 TopLeft = Camera.ScreenToWorldCoords(Point.Zero);
        Assert.Equal(0, TopLeft.Y, 2);
        Assert.True(TopLeft.X < Camera.LookAt.X && TopLeft.Z < Camera.LookAt.Z);
        Assert.Equal(Camera.ViewRadius, Vector3.Distance(TopLeft, Camera.LookAt), 2);

        // Screen to world and back returns the same pixel, to within 1.
        Vector2 Back = Camera.WorldToScreenCoords(Camera.ScreenToWorldCoords(new Point(200, 500)));
        Assert.Equal(200, Back.X, 1f);
        Assert.Equal(500, Back.Y, 1f);

        // A point just inside the bottom-right corner counts as on screen, while points past the
        // right edge or above the top do not.
        Assert.True(Camera.IsPositionOnScreen(Camera.ScreenToWorldCoords(new Point(1270, 710))));
        Assert.False(Camera.IsPositionOnScreen(Camera.ScreenToWorldCoords(new Point(1300, 360))));
        Assert.False(Camera.IsPositionOnScreen(Camera.ScreenToWorldCoords(new Point(640, -10))));
    }
}
