/*
 * Two triggers for granting an offer: the player reaching an account level, or an offer finishing.
 */
namespace Talvitec.Jas.Client.Offers.Models
{
    public enum OfferGrantTrigger
    {
        PlayerReachedAccountLevel,
        OfferFinished
    }
}
