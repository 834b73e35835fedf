/*
 * Asset listing the offer descriptions, loaded from the Location resources path.
 */
namespace Talvitec.Jas.Client.Offers;

using System.Collections.Generic;
using Models;
using UnityEngine;

[CreateAssetMenu(menuName = "JAS/Settings/Offers", fileName = nameof(OffersConfig), order = 0)]
public sealed class OffersConfig : ScriptableObject
{
    [SerializeField] private List<PlayerOfferDescription> offers;

    public IReadOnlyList<PlayerOfferDescription> Offers => offers;

    public const string Location = "Settings/OffersConfig";
}
