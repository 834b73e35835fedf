/*
 * Registers the agro meta loader so client meta loading reads agro descriptions.
 */
using Talvitec.Jas.Client.CoreGameplay;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public static class AgroClientGameModule
  {
    public static void Init(ClientGameBuilder builder)
    {
      builder.AddLoadMetaSystem(new AgroLoadMetaDataSystem());
    }
  }
}
