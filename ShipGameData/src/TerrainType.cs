/// <summary>
/// Level casts its terrain ids to these values to choose which environment to spawn.
/// </summary>
public enum TerrainType
{
    TERRAIN_Space,
    TERRAIN_Mountain,
    TERRAIN_SpaceNoPlanet,
    TERRAIN_SpaceBigPlanet,
    TERRAIN_Desert,
}
