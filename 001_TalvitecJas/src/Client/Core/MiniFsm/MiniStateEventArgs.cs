/*
 * Event arguments carrying an optional target state name; the parameterless constructor and the
 * shared Empty instance leave it null.
 */
namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public class MiniStateEventArgs : Talvitec.Jas.Client.Core.EventsSystem.Args.GameEventArgs
	{
		public MiniStateEventArgs()
		{
			this.RequiredState = null;
		}

		public MiniStateEventArgs(string requiredState) => this.RequiredState = requiredState;

		public string RequiredState;

		public static MiniStateEventArgs Empty { get; } = new MiniStateEventArgs();
	}
}
