/*
 * How AI picks targets; the explicit values 0 and 1 pin each choice's number.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public enum AiTargetResolver
    {
        NearestVisible = 0,
        HighestAgro = 1
    }
}
