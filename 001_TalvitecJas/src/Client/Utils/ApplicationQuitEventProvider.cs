/*
 * Keeps one object alive across scene loads and raises the static AppQuit event when Unity quits.
 * Subscribers stay attached until they unsubscribe.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Utils
{
    public sealed class ApplicationQuitEventProvider : MonoBehaviour
    {
        public static event Action AppQuit;
        
        void Awake()
        {
            DontDestroyOnLoad(this);
        }

        void OnApplicationQuit()
        {
            AppQuit?.Invoke();
        }
    }
}
