/*
 * Nine mount directions: four sides, four diagonals and Front.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Features.Weapons
{
    public enum WeaponMountPointDirections
    {
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Front,
    }
}
