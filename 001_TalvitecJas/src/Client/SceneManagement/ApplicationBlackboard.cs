/*
 * Holds the application container, fixed at construction, and a Main container that can be
 * reassigned and may be null.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.SceneManagement.Flow;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class ApplicationBlackboard
  {
    public readonly ApplicationContainer Application;

    [CanBeNull] public MainContainer Main;

    public ApplicationBlackboard(ApplicationContainer application)
    {
      Application = application;
    }
  }
}
