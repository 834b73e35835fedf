/*
 * Names the matchmaking algorithm choices: simple or clustering.
 */
using System.Security.Cryptography;

namespace Talvitec.Jas.Meta.Model
{
    public enum MatchMakingAlgorithm
    {
        Simple,
        Clustering
    }
}
