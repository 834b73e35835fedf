// Stand-in for RootMotion.FinalIK.CCDIK: the component that owns a CCD solver. Its owner drives it here: Init, then
// UpdateSolverExternal once a frame.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class CCDIK : MonoBehaviour
    {
        public IKSolverCCD solver = new IKSolverCCD();

        public void Init()
        {
            foreach (var bone in solver.bones)
                bone.transform?.GetComponent<RotationLimit>()?.Disable();
        }

        public void UpdateSolverExternal()
        {
            solver.Update();
            foreach (var bone in solver.bones)
                bone.transform?.GetComponent<RotationLimit>()?.Apply();
        }
    }
}
