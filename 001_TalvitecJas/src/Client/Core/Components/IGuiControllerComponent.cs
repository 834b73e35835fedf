/*
 * GUI controller component: exposes its ModelComponentBase, is set up by Init with an
 * IDependencyInjector and is torn down by Uninit.
 */
namespace Talvitec.Jas.Client.Core.Components
{
    public interface IGuiControllerComponent
    {
        ModelComponentBase ModelBase { get; }
        void Init(IDependencyInjector factory);
        void Uninit();
    }
}
