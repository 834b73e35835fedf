/*
 * Stores objects under string ids, checks for them, and returns them as a caller-chosen type.
 */
namespace Talvitec.Jas.Client.Applications.Managers.BusReferences
{
    public interface IBusReferences
    {
        void Registry(string id, object entity);
        void UnRegistry(string id);
        T Get<T>(string id);
        bool Has(string id);
    }
}
