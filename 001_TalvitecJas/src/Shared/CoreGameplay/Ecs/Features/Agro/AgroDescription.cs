/*
 * Inspector-editable agro settings: by default a 20-second window in 5 sections and a 100-unit
 * distance.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Agro
{
  public class AgroDescription : MonoBehaviour
  {
    [SerializeField] public float agroWindowSizeSeconds = 20;
    [SerializeField] public uint agroWindowSections = 5;
    [SerializeField] public float agroDistance = 100;
  }
}
