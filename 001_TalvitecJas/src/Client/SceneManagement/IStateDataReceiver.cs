/*
 * Lets a state accept data of type TData; the in modifier makes the interface contravariant in
 * TData.
 */
namespace Talvitec.Jas.Client.SceneManagement
{
    public interface IStateDataReceiver<in TData>
    {
        void SetStateData(TData data);
    }
}
