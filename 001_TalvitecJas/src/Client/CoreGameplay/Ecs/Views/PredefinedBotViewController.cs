/*
 * Holds a team number for a bot placed in the scene.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class PredefinedBotViewController : MonoBehaviour
    {
        public int team;
    }
}
