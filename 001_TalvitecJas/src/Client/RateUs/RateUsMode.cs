/*
 * State of the rate-us prompt: never shown, shown again on repeat, or completed.
 */
namespace Talvitec.Jas.Client.RateUs
{
    public enum RateUsMode
    {
        NeverShown,
        RepeatShow,
        Completed
    }
}
