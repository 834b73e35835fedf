/*
 * Converts DTOs of any type to and from a string form.
 */
namespace Talvitec.Jas.Meta.Model
{
    public interface IBundleDtoSerializer
    {
        string Serialize<T>(T dto);

        T Deserialize<T>(string data);
    }
}
