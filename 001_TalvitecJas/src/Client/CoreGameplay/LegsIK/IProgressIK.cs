/*
 * Accepts a float IK progress value through SetProgress.
 */
namespace Talvitec.Jas.Client.CoreGameplay.LegsIK
{
    public interface IProgressIK
    {
        void SetProgress(float progress);
    }
}
