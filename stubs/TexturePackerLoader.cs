// Stand-in for the sprite-sheet loader plugin: ParkingSpot and StartingPosHelper import its
// namespace and call nothing in it.
namespace TexturePacker_Loader
{
    internal static class Loader
    {
    }
}
