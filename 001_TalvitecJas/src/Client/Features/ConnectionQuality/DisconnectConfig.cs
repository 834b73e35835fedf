/*
 * Unity asset holding three disconnect timing values: button activation time, system delay and
 * dialog delay.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    public class DisconnectConfig : ScriptableObject
    {
        public int timeActivateDisconnectButtonInGame = 10;
        public float delayDisconnectSystem = 10f; 
        public float delayShowDialog = 1f;
    }
}
