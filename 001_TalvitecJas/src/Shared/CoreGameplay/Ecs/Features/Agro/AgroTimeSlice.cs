/*
 * Holds one timestamped agro amount. The timestamp is fixed at creation and the amount Argo can
 * change.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroTimeSlice
  {
    public readonly int TimeStamp;
    public int Argo;

    public AgroTimeSlice(int timeStamp, int agro)
    {
      TimeStamp = timeStamp;
      Argo = agro;
    }
  }
}
