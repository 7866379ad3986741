/*
 * Holds a level's spawn pods, terrain ids and camera track, and streams ground pieces ahead of the
 * camera. LevelLoaded spawns the first piece. Each Update then updates enabled spawn pods and,
 * unless bIsSpaceLevel is set, replaces the current piece once it leaves an enlarged view sphere,
 * keeping another piece queued one length further along -Z. The environment type and the
 * bIsSpaceLevel flag both come from TerrainIds[0] alone.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ShipGameData
{
    public class Level
    {
        public List<SpawnPod> SpawnPods = new List<SpawnPod>();

        /// <summary>
        /// Only element 0 is read, and it is cast to TerrainType, so the array needs at least one
        /// entry before LevelLoaded runs.
        /// </summary>
        public int[] TerrainIds;

        public CameraTrack Get_CamTrack
        {
            get
            {
                return CamTrack;
            }
        }
        public string LevelName = "TempLevelName";
        public int NextLevel;

        private CameraTrack CamTrack = new CameraTrack();
        /// <summary>
        /// The piece under the view and the one queued past it; NextVisibleGround stays null until
        /// UpdateVisibleTerrain spawns it.
        /// </summary>
        private GroundPiece VisibleGround;
        private GroundPiece NextVisibleGround;
        private int CurrentTerrainIndex;
        private bool bIsSpaceLevel;

        public Level()
        {

        }

        /// <summary>
        /// TerrainIds must be set before this call, because spawning the first piece reads it and
        /// sets bIsSpaceLevel.
        /// </summary>
        public void LevelLoaded()
        {
            VisibleGround = SpawnNextTerrainPiece();
            CurrentTerrainIndex = 0;
        }

        public SpawnPod FindClosestSpawnPod(Vector3 TestPosition)
        {
            SpawnPod ClosestSpawnPod = null;

            // Pods 10000 units away or farther are never returned; when no pod is closer than
            // that, the result is null.
            float ClosestSpawnPodDistance = 10000f;
            for(int i = 0; i < SpawnPods.Count; i++)
            {
                float DistToPod = (SpawnPods[i].Position - TestPosition).Length();

                if(DistToPod < ClosestSpawnPodDistance)
                {
                    ClosestSpawnPod = SpawnPods[i];
                    ClosestSpawnPodDistance = DistToPod;
                }
            }

            return ClosestSpawnPod;
        }

        public void Update(GameTime gameTime)
        {
            // Disabled pods are skipped but stay in the list, so FindClosestSpawnPod can still
            // return them.
            for (int i = 0; i < SpawnPods.Count; i++)
            {
                if (!SpawnPods[i].IsDisabled)
                {
                    SpawnPods[i].Update(gameTime);
                }
            }

            UpdateVisibleTerrain(gameTime);
        }

        private void UpdateVisibleTerrain(GameTime gameTime)
        {
            // Mountain and space terrain set this flag, so no ground pieces are streamed for them.
            if(bIsSpaceLevel)
            {
                return;
            }

            Vector3 VisibleGroundPosition = VisibleGround.Position;
            // Y is zeroed so the test uses the piece's ground-plane spot rather than its -250
            // height.
            VisibleGroundPosition.Y = 0.0f;

            // The piece counts as visible while a sphere with a radius of half its length overlaps
            // a sphere 1.5 times the camera's view radius around the look-at point.
            BoundingSphere VisibleGroundSphere = new BoundingSphere(VisibleGroundPosition, VisibleGround.Length*0.5f);
            BoundingSphere ViewSphere = new BoundingSphere(GlobalManagers.CameraManager.LookAt, GlobalManagers.CameraManager.ViewRadius*1.5f);

            if (!VisibleGroundSphere.Intersects(ViewSphere))
            {
                GlobalManagers.ObjectManager.RemoveObject(VisibleGround);
                // The queued piece takes over; clearing NextVisibleGround makes the block below
                // spawn a new one in this same call.
                VisibleGround = NextVisibleGround;
                NextVisibleGround = null;
            }

            if (bIsSpaceLevel)
            {
                return;
            }

            if (NextVisibleGround == null)
            {
                CurrentTerrainIndex++;
                NextVisibleGround = SpawnNextTerrainPiece();

                // The new piece keeps its spawned X and Y, and its Z is placed one length past the
                // current piece; a piece at Z=0 with Length 1000 puts the next one at Z=-1000.
                Vector3 NextPosition = new Vector3(NextVisibleGround.Position.X, NextVisibleGround.Position.Y, 0f);
                NextPosition.Z = VisibleGround.Position.Z - VisibleGround.Length;

                NextVisibleGround.SetPosition(NextPosition);
            }
        }

        private GroundPiece SpawnNextTerrainPiece()
        {
            // Black is the default buffer colour; only mountain terrain changes it.
            GlobalManagers.BufferColor = Color.Black;
            Vector3 EnvPosition = new Vector3(0f, -250f, 0f);
            Type EnvType = typeof(GroundPiece);

            // Terrain not listed here, such as TERRAIN_Desert, falls back to a plain GroundPiece
            // at (0,-250,0) and leaves bIsSpaceLevel false.
            switch ((TerrainType)TerrainIds[0])
            {
                case TerrainType.TERRAIN_Mountain:
                    bIsSpaceLevel = true;
                    GlobalManagers.BufferColor = new Color(0, 0, 75, 255);
                    EnvType = typeof(MountainGround);
                    break;
                case TerrainType.TERRAIN_Space:
                    bIsSpaceLevel = true;
                    EnvType = typeof(Space);
                    EnvPosition = new Vector3(100.0f, -5000f, -1000f);
                    break;
                case TerrainType.TERRAIN_SpaceNoPlanet:
                    bIsSpaceLevel = true;
                    EnvType = typeof(Space_NoPlanet);
                    EnvPosition = new Vector3(100.0f, -5000f, -1000f);
                    break;
                case TerrainType.TERRAIN_SpaceBigPlanet:
                    bIsSpaceLevel = true;
                    EnvType = typeof(Space_BigPlanet);
                    EnvPosition = new Vector3(100.0f, -5000f, -1000f);
                    break;
            }
            return GlobalManagers.ObjectManager.Spawn(EnvType, EnvPosition) as GroundPiece;
        }
    }
}
