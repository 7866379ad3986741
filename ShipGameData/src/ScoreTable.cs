using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace ShipGameData
{
    /// <summary>
    /// High score table, stored on the selected storage device
    /// </summary>
    public class ScoreTable
    {
        /// <summary>
        /// Declared limit; the table shown here never trims to it.
        /// </summary>
        private const int MAX_SCORES = 5;

        /// <summary>
        /// Serializable so the list can be written to and read from storage.
        /// </summary>
        [Serializable]
        public struct ScoreData
        {
            public string PlayerName;
            public int Score;
            public int ModAchieved;
            public int LevelAchieved;
        }

        public List<ScoreData> Scores = new List<ScoreData>();

        private bool bHasLoadedOnce;
        private bool bSaveRequested;
        private bool bLoadRequested;

        private IAsyncResult SyncResult;
        private StorageDevice StorageDevice;

        private int LoadTimer;

        public void Update(GameTime gameTime)
        {
            // Load the scores a little after startup
            if (!bHasLoadedOnce)
            {
                LoadTimer += gameTime.ElapsedGameTime.Milliseconds;
                // Loading waits one second after startup; bHasLoadedOnce is only set once the
                // selector actually opens, so this retries every frame until then.
                if (LoadTimer > 1000)
                {
                    LoadScores();
                }
            }

            // Wait for the storage device selection before saving
            if (bSaveRequested && SyncResult.IsCompleted)
            {
                StorageDevice = Guide.EndShowStorageDeviceSelector(SyncResult);
                bSaveRequested = false;

                // A cancelled selector leaves StorageDevice null, so saving is skipped until a
                // later request. No device was held, so the stored scores were never loaded: they
                // are merged in first, or the save would overwrite them.
                if (StorageDevice != null && StorageDevice.IsConnected)
                {
                    FinalizeScoreLoading();
                    FinalizeScoreSaving();
                }
            }

            // Wait for the storage device selection before loading
            if (bLoadRequested && SyncResult.IsCompleted)
            {
                StorageDevice = Guide.EndShowStorageDeviceSelector(SyncResult);
                bLoadRequested = false;

                if (StorageDevice != null && StorageDevice.IsConnected)
                {
                    FinalizeScoreLoading();
                }
            }
        }

        /// <summary>
        /// Add the current player's score to the table and save it
        /// </summary>
        public void SaveScores()
        {
            ScoreData NewScore = new ScoreData();

            if (GlobalManagers.InputManager != null && GlobalManagers.InputManager.CurPlayerTag != null)
            {
                NewScore.PlayerName = GlobalManagers.InputManager.CurPlayerTag;
            }

            NewScore.Score = GlobalManagers.GameManager.PlayerShip.Score;
            NewScore.ModAchieved = GlobalManagers.GameManager.PlayerShip.ScoreMultiplierAchieved;
            NewScore.LevelAchieved = GlobalManagers.GameManager.PlayerShip.LevelAchieved;

            Scores.Add(NewScore);
            // Sort after adding so the file always holds the table highest first.
            SortScores();

            // Writes immediately when a device is already chosen; otherwise this returns and the
            // selector below is opened.
            FinalizeScoreSaving();

            // Ask for a storage device if we don't have one yet
            if (!Guide.IsVisible && !bSaveRequested && StorageDevice == null)
            {
                bSaveRequested = true;
                // The save completes in Update once the player picks a device.
                SyncResult = Guide.BeginShowStorageDeviceSelector(null, null);
            }
        }

        /// <summary>
        /// Request a storage device to load the scores from
        /// </summary>
        public void LoadScores()
        {
            // Skipped while the guide is open or a device is already held; the caller's timer
            // retries.
            if (!Guide.IsVisible && !bLoadRequested && StorageDevice == null)
            {
                bLoadRequested = true;
                SyncResult = Guide.BeginShowStorageDeviceSelector(null, null);
                bHasLoadedOnce = true;
            }
        }

        private void FinalizeScoreSaving()
        {
            if (StorageDevice == null)
            {
                return;
            }

            // Save the data to the container
            // Disposed when the method ends, also when writing or reading throws.
            using StorageContainer Container = StorageDevice.OpenContainer("Melmelin");
            // The same container and file name are used for loading; changing one breaks reading
            // old saves.
            string FileName = Path.Combine(Container.Path, "ScoreTable.sko");
            XML_IO.SaveData_XBOX(FileName, Scores);
            Container.Dispose();
        }

        private void FinalizeScoreLoading()
        {
            if (StorageDevice == null)
            {
                return;
            }

            // Load the data from the container
            using StorageContainer Container = StorageDevice.OpenContainer("Melmelin");
            string FileName = Path.Combine(Container.Path, "ScoreTable.sko");
            // A missing file keeps the current in-memory table.
            if (!File.Exists(FileName))
            {
                Container.Dispose();
                return;
            }

            // The stored scores go before any added before the load finished, and the table is
            // sorted again.
            Scores.InsertRange(0, (List<ScoreData>)XML_IO.LoadData_XBOX(FileName, Scores.GetType()));
            SortScores();
            Container.Dispose();
        }

        /// <summary>
        /// Sort the scores by their values, so the highest is always first
        /// </summary>
        private void SortScores()
        {
            // Insertion sort, highest first; equal scores keep their original order because ties
            // go after existing entries.
            List<ScoreData> SortedTable = new List<ScoreData>();

            // Save the score data in a sorted list
            for( int i = 0; i < Scores.Count; i++ )
            {
                bool bFilled = false;
                int CurScore = Scores[i].Score;
                for( int j = 0; j < SortedTable.Count; j++ )
                {
                    if( CurScore > SortedTable[j].Score )
                    {
                        SortedTable.Insert( j, Scores[i] );
                        bFilled = true;
                        break;
                    }
                }

                if( !bFilled )
                {
                    SortedTable.Add( Scores[i] );
                }
            }

            // Replace the existing score table
            Scores = SortedTable;
        }

        public int GetHighestLevelAchieved()
        {
            // Return constant for first run
            if (!bHasLoadedOnce)
            {
                // Level 1 is the default before the table has loaded or when no gamer is signed in
                // on player one.
                return 1;
            }

            // Return constant if no signed in gamer
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
            {
                return 1;
            }

            // Find the highest map beat by this user, do nothing - just search
            int HighestLevel = 1;
            string CurGamertag = Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
            for (int i = 0; i < Scores.Count; i++)
            {
                // Matches by gamertag, so guest entries never count for a signed-in player.
                if (Scores[i].PlayerName == CurGamertag)
                {
                    if (HighestLevel < Scores[i].LevelAchieved)
                    {
                        HighestLevel = Scores[i].LevelAchieved;
                    }
                }
            }

            return HighestLevel;
        }
    }
}
