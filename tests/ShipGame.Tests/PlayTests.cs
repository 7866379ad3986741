/*
 * Plays the game through the shared GameFixture. Each test first puts the game into a known state
 * with Reset, StartLevel1 or StartQuietLevel1. It then taps, holds and releases keys that the
 * fixture feeds to the keyboard controller, advances frames, and checks state through
 * GlobalManagers and through fields read by name with Field. The "Game" collection makes xUnit run
 * these tests one at a time on one shared game, so no test may lean on what another left. Helpers
 * snapshot Objects<T> before an action and diff it afterwards to find what was spawned, or spawn
 * enemies, bullets and pickups directly to set up a case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ShipGameData;
using ShipGameData.Weapons;
using Xunit;
using static GameFixture;

/// <summary>
/// One test for each thing a player does, driven through the keyboard controller as a player
/// drives the game.
/// </summary>
[Collection("Game")]
public class PlayTests
{
    /// <summary>
    /// The one game harness shared by every test in the collection; xUnit passes it to the
    /// constructor.
    /// </summary>
    readonly GameFixture Fixture;

    public PlayTests(GameFixture fixture)
    {
        Fixture = fixture;
    }

    /// <summary>
    /// HighlightedOption is read as object. Convert.ToInt32 turns whatever number or enum it holds
    /// into an int, so asserts can compare it with option indices, where 0 is the first entry.
    /// </summary>
    static int Highlighted(object Menu)
    {
        return Convert.ToInt32(Field<object>(Menu, "HighlightedOption"));
    }

    /// <summary>
    /// An enemy that holds its place on the screen.
    /// </summary>
    static EnemyShip SpawnTarget(Vector3 Position)
    {
        EnemyShip Target = (EnemyShip)GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyBy), Position);
        // Zeroing the velocity after the spawn leaves the target where it was put, so offsets
        // worked out from the ship stay valid while the test runs frames.
        Target.Velocity = Vector3.Zero;
        return Target;
    }

    [Fact]
    public void StartShowsTheMainMenuWithItsMusic()
    {
        // Five frames give the menu time to come up and start its track before the asserts.
        Fixture.Reset();
        Fixture.Frames(5);

        Assert.Equal(GameState.GAME_STATE_MainMenu, GlobalManagers.GameManager.State);
        Assert.NotNull(GlobalManagers.GameManager.MainMenu);
        Assert.Equal("Track3_mainmenu", GlobalManagers.SoundManager.MusicTrack.Name);
        Assert.True(GlobalManagers.SoundManager.MusicTrack.IsPlaying);
    }

    [Fact]
    public void MenuHighlightMovesAndSelectsWhileExitAndEscapeEndTheGame()
    {
        Fixture.Reset();
        MainMenu Menu = GlobalManagers.GameManager.MainMenu;

        Fixture.Tap(Keys.Down);
        Assert.Equal(1, Highlighted(Menu));
        Fixture.Tap(Keys.Up);
        Assert.Equal(0, Highlighted(Menu));
        // A second Up from index 0 still reads 0: the highlight stops at the top rather than
        // wrapping.
        Fixture.Tap(Keys.Up);
        Assert.Equal(0, Highlighted(Menu));

        Fixture.Tap(Keys.Down);
        // Index 1 opens the high score screen. After B returns from it, the menu counts itself as
        // the active screen.
        Fixture.Tap(Keys.A);
        Assert.IsType<HighScoreScreen>(Field<object>(Menu, "ActiveScreen"));
        Fixture.Tap(Keys.B);
        Assert.Same(Menu, Field<object>(Menu, "ActiveScreen"));

        for (int i = 0; i < 4; i++)
        {
            Fixture.Tap(Keys.Down);
        }
        // Index 4 is the exit entry, and ExitRequests stays 0 until A is pressed on it.
        Assert.Equal(4, Highlighted(Menu));
        Assert.Equal(0, Fixture.ExitRequests);
        Fixture.Tap(Keys.A);
        Assert.True(Fixture.ExitRequests > 0);

        Fixture.Reset();
        // Escape held for a single frame is enough to request exit.
        Fixture.Hold(Keys.Escape);
        Fixture.Frames(1);
        Assert.True(Fixture.ExitRequests > 0);
        // Reset again so no held key or pending exit carries into the next test.
        Fixture.Reset();
    }

    [Fact]
    public void LevelSelectShowsTheLevelsReachedAndBacksOut()
    {
        Fixture.Reset();
        // FreshScores leaves no saved progress, so only Level 1 should be offered.
        Fixture.FreshScores();
        MainMenu Menu = GlobalManagers.GameManager.MainMenu;

        // A on Start Game swaps the menu for the level list: Start Game fades to alpha 0, Level 1
        // shows at 255, and the highlight jumps to 5, the first level entry. Down stays at 5
        // because no later level has been reached.
        Fixture.Tap(Keys.A);
        Assert.Equal(255, Field<UIObject>(Menu, "Level1").RenderColor.A);
        Assert.Equal(0, Field<UIObject>(Menu, "StartGame").RenderColor.A);
        Assert.Equal(5, Highlighted(Menu));
        Fixture.Tap(Keys.Down);
        Assert.Equal(5, Highlighted(Menu));

        // B backs out, reversing both alphas and returning the highlight to 0.
        Fixture.Tap(Keys.B);
        Assert.Equal(0, Field<UIObject>(Menu, "Level1").RenderColor.A);
        Assert.Equal(255, Field<UIObject>(Menu, "StartGame").RenderColor.A);
        Assert.Equal(0, Highlighted(Menu));

        // Reach level 2 and leave it from the pause screen, which saves the score.
        Fixture.StartLevel1();
        // LevelComplete followed by A moves the game on to Level 2, and leaving through pause
        // saves that progress.
        GlobalManagers.GameManager.LevelComplete();
        Fixture.Tap(Keys.A);
        Assert.Equal("Level 2", GlobalManagers.GameManager.CurrentLevel.LevelName);
        Fixture.ExitFromPause();
        Assert.Equal(GameState.GAME_STATE_MainMenu, GlobalManagers.GameManager.State);

        // The menu is read again after returning from the game rather than reusing the earlier
        // reference.
        Menu = GlobalManagers.GameManager.MainMenu;
        Fixture.Tap(Keys.A);
        // Now Level 2 shows and Level 3 stays hidden, so Down moves from 5 to 6 and stops there.
        Assert.Equal(255, Field<UIObject>(Menu, "Level2").RenderColor.A);
        Assert.Equal(0, Field<UIObject>(Menu, "Level3").RenderColor.A);
        Fixture.Tap(Keys.Down);
        Assert.Equal(6, Highlighted(Menu));
        Fixture.Tap(Keys.Down);
        Assert.Equal(6, Highlighted(Menu));
    }

    [Fact]
    public void LeftStickMovesTheShipUpToTheSafeRegionWhileTheCameraScrolls()
    {
        PlayerShip Ship = Fixture.StartLevel1();
        float CameraZ = GlobalManagers.CameraManager.LookAt.Z;
        float StartX = Ship.Position.X;

        Fixture.Hold(Keys.Right);
        // Ten frames are enough to see movement; the next ninety carry the ship to the edge of its
        // safe region.
        Fixture.Frames(10);
        Assert.True(Ship.Position.X > StartX);
        Fixture.Frames(90);
        float EdgeX = Ship.Position.X;
        // Ten more frames with the key still held must not move the ship, so the later X matches
        // EdgeX exactly.
        Fixture.Frames(10);
        Fixture.Release(Keys.Right);

        Assert.Equal(EdgeX, Ship.Position.X);
        Assert.True(Ship.IsInSafeRegion(Ship.Position));
        // Three units further right lies outside the safe region, which shows the ship sits on its
        // boundary.
        Assert.False(Ship.IsInSafeRegion(Ship.Position + new Vector3(3, 0, 0)));
        // Meanwhile the camera's LookAt has moved toward -Z, which is how the level scrolls.
        Assert.True(GlobalManagers.CameraManager.LookAt.Z < CameraZ);

        // The offset is measured against the camera, since the camera keeps moving and raw Z would
        // change with no input at all. Up must bring the ship toward -Z relative to the view.
        float StartZ = Ship.Position.Z - GlobalManagers.CameraManager.LookAt.Z;
        Fixture.Tap(Keys.Up);
        Assert.True(Ship.Position.Z - GlobalManagers.CameraManager.LookAt.Z < StartZ);
    }

    [Fact]
    public void PodsReleaseEnemiesThatMoveShootAndFallToShots()
    {
        PlayerShip Ship = Fixture.StartLevel1();
        List<SpawnPod> Pods = GlobalManagers.GameManager.CurrentLevel.SpawnPods;

        // The first pod disables itself once it has released its enemy, within 300 frames, while
        // the second pod is still active. Exactly one FlyBy then exists; Single fails otherwise.
        Fixture.Until(() => Pods[0].IsDisabled, 300);
        Assert.False(Pods[1].IsDisabled);
        EnemyShip Enemy = Objects<Enemy_FlyBy>().Single();
        // Kept relative to the camera so that scrolling alone does not count as the enemy moving.
        Vector3 Seen = Enemy.Position - GlobalManagers.CameraManager.LookAt;

        Fixture.Until(() => Objects<EnemyBullet>().Any(), 300);
        // By the time the enemy has shot, its on-screen position has changed.
        Assert.NotEqual(Seen, Enemy.Position - GlobalManagers.CameraManager.LookAt);

        // Under the enemy, firing up at it.
        Ship.SetPosition(new Vector3(Enemy.Position.X, Ship.Position.Y, Enemy.Position.Z + 60));
        Fixture.Hold(Keys.A);
        // The wait ends on either sign of death: the destroy flag, or the enemy no longer being
        // listed.
        Fixture.Until(() => Enemy.bDestroy || !Objects<Enemy_FlyBy>().Contains(Enemy), 120);
        Fixture.Release(Keys.A);
        // The score is at least ScoreValue, since the multiplier starts at 1.
        Assert.True(Ship.Score >= Enemy.ScoreValue);

        // The second pod releases the FlyByToPoint kind.
        Fixture.Until(() => Pods[1].IsDisabled, 400);
        Assert.NotEmpty(Objects<Enemy_FlyByToPoint>());

        // One that reaches its screen point turns to its exit, its heading a number all the way.
        Fixture.StartQuietLevel1();
        // Spawned 250 units up the screen from the camera's look-at point, with collision off so
        // nothing destroys it before it reaches its end state.
        Enemy_FlyByToPoint ToPoint = (Enemy_FlyByToPoint)GlobalManagers.ObjectManager.Spawn(typeof(Enemy_FlyByToPoint), GlobalManagers.CameraManager.LookAt + new Vector3(0, 0, -250));
        ToPoint.TravelPoint = 1;
        ToPoint.ExitDecision = 0;
        ToPoint.bDoCollision = false;
        Fixture.Until(() => Field<object>(ToPoint, "CurState").ToString() == "TravelingToEnd", 600);
        // Two hundred further frames let it turn toward its exit, and a NaN rotation would show up
        // here.
        Fixture.Frames(200);
        Assert.False(float.IsNaN(ToPoint.Rotation.Y));
    }

    /// <summary>
    /// Holds the key until new projectiles of the type appear, and counts that volley.
    /// </summary>
    int Volley<T>(Keys Key) where T : Projectile
    {
        // Projectiles already in flight are set aside so only this volley is counted. Until waits
        // up to 60 frames for the first new one, and the count is every new projectile present
        // once the key is let go; if none came, the count is 0.
        List<T> Before = Objects<T>();
        Fixture.Hold(Key);
        Fixture.Until(() => Objects<T>().Except(Before).Any(), 60);
        Fixture.Release(Key);
        int Count = Objects<T>().Except(Before).Count();
        // A few frames pass before the caller fires again.
        Fixture.Frames(3);
        return Count;
    }

    [Fact]
    public void WeaponsFireCycleToggleUpgradeAndLockOnMissiles()
    {
        PlayerShip Ship = Fixture.StartLevel1();

        // The straight weapon fires 2 bullets a volley, and one upgrade makes it 3.
        Assert.Equal(2, Volley<StraightBullet>(Keys.A));
        Ship.UpgradeWeapon();
        Assert.Equal(3, Volley<StraightBullet>(Keys.A));

        // The weapon starts in power mode: the first X turns it off and the second turns it back
        // on.
        Fixture.Tap(Keys.X);
        Assert.False(Ship.GetActiveWeapon().IsInPowerMode());
        Fixture.Tap(Keys.X);
        Assert.True(Ship.GetActiveWeapon().IsInPowerMode());

        // E steps forward through the weapons: Spread with 3 bullets, Track with 1, then Robotron,
        // then back to Straight. Q steps back, from Straight to Robotron.
        Fixture.Tap(Keys.E);
        Assert.IsType<WeaponSpread>(Ship.GetActiveWeapon());
        Assert.Equal(3, Volley<SpreadBullet>(Keys.A));
        Fixture.Tap(Keys.E);
        Assert.IsType<WeaponTrack>(Ship.GetActiveWeapon());
        Assert.Equal(1, Volley<TrackBullet>(Keys.A));
        Fixture.Tap(Keys.E);
        Assert.IsType<WeaponRobotron>(Ship.GetActiveWeapon());
        // A leaves the Robotron weapon to the right stick.
        Fixture.Hold(Keys.A);
        Fixture.Frames(20);
        Fixture.Release(Keys.A);
        Assert.Empty(Objects<RTBullet>());
        Fixture.Tap(Keys.E);
        Assert.IsType<WeaponStraight>(Ship.GetActiveWeapon());
        Fixture.Tap(Keys.Q);
        Assert.IsType<WeaponRobotron>(Ship.GetActiveWeapon());

        // The right stick aims and fires the Robotron weapon: up the screen is -Z.
        List<RTBullet> Before = Objects<RTBullet>();
        Fixture.Hold(Keys.I);
        Fixture.Until(() => Objects<RTBullet>().Except(Before).Any(), 60);
        Fixture.Release(Keys.I);
        // The right stick held up (I) aims straight up the screen, so the shot's forward vector is
        // almost all -Z.
        RTBullet Shot = Objects<RTBullet>().Except(Before).First();
        Assert.True(Shot.Orientation.Forward.Z < -0.9f);

        // Holding the trigger over an enemy locks on; letting go fires a missile at it.
        EnemyShip Target = SpawnTarget(Ship.Position + new Vector3(0, 0, -40));
        // High health keeps the target alive through any hits while the lock-on runs.
        Target.Health = 1000;
        Fixture.Hold(Keys.Space);
        // Holding Space, the trigger, turns the reticule's targeting on within three frames.
        Fixture.Frames(3);
        Assert.True(Ship.Reticule.bTargetting);
        Fixture.Hold(Keys.I);
        Fixture.Until(() => Vector3.Distance(Field<Vector3>(Ship.Reticule, "WorldPosition"), Target.Position) < 10, 60);
        Fixture.Release(Keys.I);
        // The trigger stays held for 45 more frames before release. Letting go ends targeting and
        // fires one missile aimed at the locked enemy.
        Fixture.Frames(45);
        Fixture.Release(Keys.Space);
        Fixture.Frames(3);
        Assert.False(Ship.Reticule.bTargetting);
        Assert.Same(Target, Objects<Missile>().Single().Target);
    }

    /// <summary>
    /// Shorthand for the game's tuning values, used as expected numbers.
    /// </summary>
    static GameStats Stats => GlobalManagers.GameManager.GameStats;

    /// <summary>
    /// An enemy bullet that has reached the given point.
    /// </summary>
    static void EnemyShot(Vector3 At, int Damage)
    {
        // Spawning the bullet right at the point means it hits whatever is there within the next
        // frames.
        EnemyBullet Bullet = (EnemyBullet)GlobalManagers.ObjectManager.Spawn(typeof(EnemyBullet), At);
        // The bullet is given an owner, a new EnemyShip that is not in the world.
        Bullet.Shooter = new EnemyShip();
        Bullet.Damage = Damage;
    }

    void PickUp(PlayerShip Ship, PowerupType Type)
    {
        // Spawned on the ship so it is collected at once. The wait ends when the pickup leaves the
        // object list, within 10 frames.
        Powerup Pickup = (Powerup)GlobalManagers.ObjectManager.Spawn(typeof(Powerup), Ship.Position);
        Pickup.Type = Type;
        Fixture.Until(() => !Objects<Powerup>().Contains(Pickup), 10);
    }

    [Fact]
    public void BombDamagesWhatIsOnScreenAndEachPowerupDoesWhatItSays()
    {
        PlayerShip Ship = Fixture.StartQuietLevel1();
        EnemyShip Target = SpawnTarget(Ship.Position + new Vector3(40, 0, -70));
        Target.Health = 100;

        // The ship starts with one bomb: B spends it, and the target takes exactly BombDamage,
        // once.
        Fixture.Tap(Keys.B);
        Assert.Equal(0, Ship.Bombs);
        Fixture.Until(() => Target.Health < 100, 60);
        Assert.Equal(100 - Stats.BombDamage, Target.Health);
        // A second B with no bombs left changes nothing over 30 frames.
        Fixture.Tap(Keys.B);
        Fixture.Frames(30);
        Assert.Equal(100 - Stats.BombDamage, Target.Health);
        // The target and any enemy bullets are removed so that only the test's own shots can touch
        // the ship's health below.
        Target.bDestroy = true;
        Objects<EnemyBullet>().ForEach(Bullet => Bullet.bDestroy = true);

        PickUp(Ship, PowerupType.POWERUP_Bomb);
        Assert.Equal(1, Ship.Bombs);
        PickUp(Ship, PowerupType.POWERUP_Life);
        // Lives go from the starting 3 to 4.
        Assert.Equal(4, Ship.Lives);
        PickUp(Ship, PowerupType.POWERUP_WeaponUpgrade);
        Assert.Equal(WeaponLevel.WEAPON_LEVEL_2, Ship.GetActiveWeapon().GetWeaponLevel());

        int Before = Ship.Health;
        EnemyShot(Ship.Position, 30);
        Fixture.Frames(2);
        // A 30-damage shot costs exactly 30 health, and the Health powerup then refills to the
        // full Health_Player value.
        Assert.Equal(Before - 30, Ship.Health);
        PickUp(Ship, PowerupType.POWERUP_Health);
        Assert.Equal(Stats.Health_Player, Ship.Health);

        PickUp(Ship, PowerupType.POWERUP_Shield);
        // Single asserts that the pickup made exactly one Shield. While the shield lasts, a hit
        // lowers the shield's health and leaves the ship's alone.
        Shield Shield = Objects<Shield>().Single();
        EnemyShot(Ship.Position, 10);
        Fixture.Frames(2);
        Assert.Equal(Stats.Health_Player, Ship.Health);
        Assert.True(Shield.Health < Stats.Health_Shield);
    }

    [Fact]
    public void HitsCostHealthDeathsCostLivesAndTheLastEndsTheGame()
    {
        PlayerShip Ship = Fixture.StartQuietLevel1();
        // A 10-damage hit leaves Health_Player - 10.
        EnemyShot(Ship.Position, 10);
        Fixture.Frames(2);
        Assert.Equal(Stats.Health_Player - 10, Ship.Health);

        // Ramming a boss is death.
        GameObject Boss = GlobalManagers.ObjectManager.Spawn(typeof(EnemyBoss_HatchDoor), Ship.Position);
        // One frame of overlap with the boss costs a life, 3 to 2, and drops health to 0. The boss
        // is then removed so it cannot ram again.
        Fixture.Frames(1);
        Boss.bDestroy = true;
        Assert.Equal(2, Ship.Lives);
        Assert.Equal(0, Ship.Health);
        // Health refills to full when the ship comes back, and the test waits for the ship's state
        // to return to Idle before the next hit.
        Fixture.Until(() => Ship.Health == Stats.Health_Player, 400);
        Fixture.Until(() => Field<object>(Ship, "CurState").ToString() == "Idle", 400);

        // The last life goes to a shot, which the game handles after the ship.
        Ship.Lives = 1;
        // With one life left, a shot worth full health takes that life, and within the same frame
        // the state becomes GameOver.
        EnemyShot(Ship.Position, Stats.Health_Player);
        Fixture.Frames(1);
        Assert.Equal(0, Ship.Lives);
        Assert.Equal(GameState.GAME_STATE_GameOver, GlobalManagers.GameManager.State);
        Assert.NotNull(GlobalManagers.GameManager.GameOverScreen);

        // A on the game over screen returns to the menu and clears PlayerShip.
        Fixture.Tap(Keys.A);
        Assert.Equal(GameState.GAME_STATE_MainMenu, GlobalManagers.GameManager.State);
        Assert.Null(GlobalManagers.GameManager.PlayerShip);
    }

    [Fact]
    public void HudShowsHealthLivesBombsScoreAndMultiplierAsTheyChange()
    {
        PlayerShip Ship = Fixture.StartQuietLevel1();
        // Two frames let the HUD take in the new ship's values.
        Fixture.Frames(2);
        PlayerDataHUDPanel Panel = Field<PlayerDataHUDPanel>(Ship.HUD, "PlayerDataPanel");
        Func<string, string> Text = Name => Field<UIObject>(Panel, Name).Text;
        Func<float> BarWidth = () => Field<UIObject>(Panel, "HealthBarInner").GetSize().X;
        // The lives box shows one less than Lives: x2 with the starting 3, and x3 once a Life
        // pickup makes 4.
        Assert.Equal("x2", Text("LivesTextBox"));
        Assert.Equal("x1", Text("BombTextBox"));
        Assert.Equal("0", Text("ScoreTextBox"));
        Assert.Equal("x1", Text("ScoreModTextBox"));
        // The bar width at full health is the reference for the half-health check.
        float FullBar = BarWidth();

        EnemyShot(Ship.Position, Stats.Health_Player / 2);
        // A hit of half of Health_Player must shrink the inner bar to half that width, within 2,
        // and the bar is given up to 60 frames to get there.
        Fixture.Until(() => Math.Abs(BarWidth() - FullBar / 2) < 2, 60);

        // Twelve kills, each by damage equal to the target's health, raise the score multiplier
        // from x1 to x2.
        for (int Kill = 0; Kill < 12; Kill++)
        {
            EnemyShip Target = SpawnTarget(Ship.Position + new Vector3(-60, 0, -80));
            Target.TakeDamage(Target.Health, null);
        }
        // The bomb takes the count from x1 to x0, and the pickup adds a life.
        Fixture.Tap(Keys.B);
        PickUp(Ship, PowerupType.POWERUP_Life);
        Fixture.Frames(2);

        Assert.Equal("x3", Text("LivesTextBox"));
        Assert.Equal("x0", Text("BombTextBox"));
        Assert.Equal(Ship.Score.ToString(), Text("ScoreTextBox"));
        Assert.Equal("x2", Text("ScoreModTextBox"));
    }

    [Fact]
    public void StartPausesAndFreezesTheLevelUntilResumeAndExitSavesTheScore()
    {
        PlayerShip Ship = Fixture.StartLevel1();
        Fixture.Frames(10);

        // Enter pauses: the state becomes Paused and the music pauses. Twenty frames then leave
        // both the ship and the camera exactly where they were.
        Fixture.Tap(Keys.Enter);
        Assert.Equal(GameState.GAME_STATE_Paused, GlobalManagers.GameManager.State);
        Assert.True(GlobalManagers.SoundManager.MusicTrack.IsPaused);
        Vector3 ShipAt = Ship.Position, CameraAt = GlobalManagers.CameraManager.LookAt;
        Fixture.Frames(20);
        Assert.Equal(ShipAt, Ship.Position);
        Assert.Equal(CameraAt, GlobalManagers.CameraManager.LookAt);

        // A resumes, and five frames later the camera has moved on again.
        Fixture.Tap(Keys.A);
        Assert.Equal(GameState.GAME_STATE_Game, GlobalManagers.GameManager.State);
        Assert.True(GlobalManagers.SoundManager.MusicTrack.IsPlaying);
        Fixture.Frames(5);
        Assert.NotEqual(CameraAt, GlobalManagers.CameraManager.LookAt);

        // Leaving from pause adds exactly one entry to the score list.
        int Saved = GlobalManagers.GameManager.Scores.Scores.Count;
        Fixture.ExitFromPause();
        Assert.Equal(GameState.GAME_STATE_MainMenu, GlobalManagers.GameManager.State);
        Assert.Equal(Saved + 1, GlobalManagers.GameManager.Scores.Scores.Count);
    }

    [Fact]
    public void KillingEachFinalBossLeadsToTheNextLevelAndAfterTheLastToVictory()
    {
        Fixture.StartLevel1();
        // Each pass kills the current level's final boss. Levels 1 to 3 end in LevelComplete,
        // where A starts the next level with music playing and LevelAchieved one higher; level 4
        // ends in Victory.
        for (int Level = 1; Level <= 4; Level++)
        {
            Assert.Equal("Level " + Level, GlobalManagers.GameManager.CurrentLevel.LevelName);
            Assert.Equal("Track2_level", GlobalManagers.SoundManager.MusicTrack.Name);
            KillFinalBoss();
            // The boss's death is given up to 400 frames to end the Game state, and the level
            // music is stopped by then.
            Fixture.Until(() => GlobalManagers.GameManager.State != GameState.GAME_STATE_Game, 400);
            Assert.True(GlobalManagers.SoundManager.MusicTrack.IsStopped);
            if (Level < 4)
            {
                Assert.Equal(GameState.GAME_STATE_LevelComplete, GlobalManagers.GameManager.State);
                Fixture.Tap(Keys.A);
                Assert.Equal(GameState.GAME_STATE_Game, GlobalManagers.GameManager.State);
                Assert.Equal(Level + 1, GlobalManagers.GameManager.PlayerShip.LevelAchieved);
                Assert.True(GlobalManagers.SoundManager.MusicTrack.IsPlaying);
            }
        }
        Assert.Equal(GameState.GAME_STATE_Victory, GlobalManagers.GameManager.State);
        Fixture.Tap(Keys.A);
        Assert.Equal(GameState.GAME_STATE_MainMenu, GlobalManagers.GameManager.State);
    }

    /// <summary>
    /// Brings the level's last pod just ahead of the screen, waits for its boss to fly on and
    /// destroys it.
    /// </summary>
    void KillFinalBoss()
    {
        // The final pod is the last in the list and must carry the final-boss flag.
        SpawnPod Final = GlobalManagers.GameManager.CurrentLevel.SpawnPods.Last();
        Assert.True(Final.bIsFinalBoss);
        // The pod is moved 250 units up the screen from the camera's look-at point, so its boss
        // appears within 60 frames.
        Final.Position = GlobalManagers.CameraManager.LookAt + new Vector3(0, 0, -250);
        Fixture.Until(() => Objects<EnemyShip>().Any(Enemy => Enemy.bIsFinalBoss), 60);
        // Single also checks that there is only one final boss.
        EnemyShip Boss = Objects<EnemyShip>().Single(Enemy => Enemy.bIsFinalBoss);
        Fixture.Until(() => GlobalManagers.CameraManager.IsPositionOnScreen(Boss.Position), 600);
        // Damage equal to its health destroys the boss at once, as the flag shows.
        Boss.TakeDamage(Boss.Health, null);
        Assert.True(Boss.bDestroy);
    }

    [Fact]
    public void ASavedScoreIsOnTheHighScoreScreenAfterLoading()
    {
        PlayerShip Ship = Fixture.StartLevel1();
        // Leaving from pause writes the table to ScoreTable.sko under the fixture's save folder.
        Ship.Score = 4321;
        Fixture.ExitFromPause();
        string Folder = System.IO.Path.Combine(Fixture.SaveFolder, "SavedGames", "Melmelin");
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Folder, "ScoreTable.sko")));

        // A game that ends before a new table has loaded adds its score to the saved ones.
        Ship = Fixture.StartLevel1();
        // Even though the table is new and empty at exit, the file still ends up with both 4321
        // and 55, as the load below shows.
        GlobalManagers.GameManager.Scores = new ScoreTable();
        Ship.Score = 55;
        Fixture.ExitFromPause();

        // A new table, as at the next start, loads the saved file after its start-up delay.
        GlobalManagers.GameManager.Scores = new ScoreTable();
        // A fresh table fills from the file after its start-up delay, and 200 frames allow for it.
        Fixture.Until(() => GlobalManagers.GameManager.Scores.Scores.Any(s => s.Score == 4321), 200);
        Assert.Contains(GlobalManagers.GameManager.Scores.Scores, s => s.Score == 55);

        // Loading a file that is not there fails and leaves it free to be written.
        string Missing = System.IO.Path.Combine(Folder, "Missing.sko");
        // ThrowsAny accepts InvalidOperationException or any subclass of it.
        Assert.ThrowsAny<InvalidOperationException>(() => XML_IO.LoadData_XBOX(Missing, typeof(List<ScoreTable.ScoreData>)));
        XML_IO.SaveData_XBOX(Missing, new List<ScoreTable.ScoreData>());

        // Back on the menu, Down and A open the high score screen, whose rows must list 4321.
        Fixture.Tap(Keys.Down);
        Fixture.Tap(Keys.A);
        HighScoreScreen Screen = (HighScoreScreen)Field<object>(GlobalManagers.GameManager.MainMenu, "ActiveScreen");
        // The text of each row's Score UIObject is gathered for the check.
        var Rows = Field<System.Collections.IList>(Screen, "Scores").Cast<object>().Select(Row => Field<UIObject>(Row, "Score").Text);
        Assert.Contains("4321", Rows);
    }

    [Fact]
    public void ControlsAndCreditsOpenAndCloseFromTheMenuAndControlsFromPause()
    {
        Fixture.Reset();
        MainMenu Menu = GlobalManagers.GameManager.MainMenu;
        // The UIManager's list of active UI objects, which a screen must leave when it closes.
        List<UIObject> Shown = Field<List<UIObject>>(GlobalManagers.UIManager, "ActiveUIObjects");

        // Index 2 opens the controls screen and B closes it. Index 3 then opens the credits, which
        // A closes.
        Fixture.Tap(Keys.Down);
        Fixture.Tap(Keys.Down);
        Fixture.Tap(Keys.A);
        ControlScreen Controls = Assert.IsType<ControlScreen>(Field<object>(Menu, "ActiveScreen"));
        Fixture.Tap(Keys.B);
        Assert.Same(Menu, Field<object>(Menu, "ActiveScreen"));
        Assert.DoesNotContain(Controls, Shown);

        Fixture.Tap(Keys.Down);
        Fixture.Tap(Keys.A);
        CreditsScreen Credits = Assert.IsType<CreditsScreen>(Field<object>(Menu, "ActiveScreen"));
        Fixture.Tap(Keys.A);
        Assert.Same(Menu, Field<object>(Menu, "ActiveScreen"));
        Assert.DoesNotContain(Credits, Shown);

        Fixture.StartLevel1();
        // Read again after the level starts.
        Shown = Field<List<UIObject>>(GlobalManagers.UIManager, "ActiveUIObjects");
        // Enter pauses, and the pause menu's second entry opens its controls screen, which then
        // appears in the list.
        Fixture.Tap(Keys.Enter);
        Fixture.Tap(Keys.Down);
        Fixture.Tap(Keys.A);
        PauseScreen Pause = GlobalManagers.GameManager.PauseScreen;
        Controls = Pause.ControlScreen;
        Assert.Contains(Controls, Shown);
        // Down and A close that screen: the pause menu drops its reference, the list loses it, the
        // game stays paused, and the pause highlight is still on entry 1.
        Fixture.Tap(Keys.Down);
        Fixture.Tap(Keys.A);
        Assert.Null(Pause.ControlScreen);
        Assert.DoesNotContain(Controls, Shown);
        Assert.Equal(GameState.GAME_STATE_Paused, GlobalManagers.GameManager.State);
        Assert.Equal(1, Convert.ToInt32(Field<object>(Pause, "HighlightedOption")));
    }

    [Fact]
    public void ShotAndExplosionCuesPlayAndAnExplosionsParticlesLiveAndEnd()
    {
        PlayerShip Ship = Fixture.StartLevel1();

        Fixture.Hold(Keys.A);
        // Holding fire plays the laser1_0 cue within 60 frames.
        Fixture.Until(() => PlayingCues().Contains("laser1_0"), 60);
        Fixture.Release(Keys.A);

        EnemyShip Target = SpawnTarget(Ship.Position + new Vector3(60, 0, -80));
        // A kill plays explosion1 straight away and adds an explosion particle system, taken as
        // the last one listed.
        Target.TakeDamage(Target.Health, null);
        Assert.Contains("explosion1", PlayingCues());
        Explosion_ParticleSystem Explosion = ParticleSystems().OfType<Explosion_ParticleSystem>().Last();
        Fixture.Frames(5);
        Assert.True(Explosion.bIsActive);
        // The system is still active after 5 frames, and it leaves the list within 120.
        Fixture.Until(() => !ParticleSystems().Contains(Explosion), 120);

        // A particle dying moves the free index back; the next ones step over live slots.
        ParticleSystem Pool = new ParticleSystem();
        // A bare pool, used to test slot reuse on its own.
        Pool.Init();
        Particle[] First = { new Particle { Life = 1000 }, new Particle { Life = 10 }, new Particle { Life = 1000 } };
        foreach (Particle Each in First)
        {
            Pool.AddParticle(Each);
        }
        // One 16 ms step: the particle with Life 10 dies, which frees slot 1, while slots 0 and 2
        // stay live.
        Pool.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
        // The first new particle takes slot 1. The second skips live slot 2 and goes to slot 3, so
        // four are live and First[2] is not overwritten.
        Pool.AddParticle(new Particle { Life = 1000 });
        Pool.AddParticle(new Particle { Life = 1000 });
        Particle[] Live = Field<Particle[]>(Pool, "Particles").Where(Each => Each.bIsActive).ToArray();
        Assert.Equal(4, Live.Length);
        Assert.Contains(First[2], Live);
    }
}
