// Stand-in for Wwise's AkGameObj: the component that marks a game object as a Wwise sound emitter.
using UnityEngine;

public class AkGameObj : MonoBehaviour
{
}
