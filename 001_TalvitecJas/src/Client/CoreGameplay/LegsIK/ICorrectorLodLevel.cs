/*
 * Accepts an integer level of detail through SetLodLevel.
 */
namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public interface ICorrectorLodLevel
    {
        void SetLodLevel(int lodLevel);
    }
}
