/*
 * Maps a requested ViewDescription to the ViewDescription to use.
 */
using Talvitec.Jas.Client.Core.GUI.System;

namespace Talvitec.Jas.Client.UI
{
    public interface IGuiViewResolver
    {
        ViewDescription GetViewDescription(ViewDescription viewDescription);
    }
}
