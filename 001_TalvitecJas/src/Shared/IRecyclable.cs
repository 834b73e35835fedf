/*
 * An object that can be recycled through one Recycle call.
 */
namespace Talvitec.Jas.Shared
{
	public interface IRecyclable
	{
		void Recycle();
	}
}
