/*
 * Turns progress within one loading step into overall progress, weighting each step relative to
 * the others. SetWeightSteps must run first. GetTotalProgress then adds the weights of the
 * finished steps to the current step's weighted fraction and divides the total by the sum of all
 * weights.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class ProgressLoadingCalculator
    {
        private readonly Dictionary<int, float> _stepsWeight = new Dictionary<int, float>();
        private float _stepWeightSum;

        public void SetWeightSteps(List<float> weights)
        {
            _stepsWeight.Clear();
            _stepWeightSum = 0f;
            for (int i = 0; i < weights.Count; i++)
            {
                float weight = weights[i];
                _stepsWeight.Add(i, weight);
                _stepWeightSum += weight;
            }
        }

        /// <summary>
        /// currentStep must be an index passed to SetWeightSteps, otherwise the dictionary lookup
        /// throws.
        /// </summary>
        public float GetTotalProgress(int currentStep, float stepProgress)
        {
            float partPassed = 0f;

            for (int i = 0; i < currentStep; i++)
            {
                partPassed += _stepsWeight[i];
            }

            // For example, with weights 1 and 3 and step 1 at 0.5, the result is (1 + 0.5·3)/4 =
            // 0.625.
            float passedPartFromWhole = partPassed / _stepWeightSum;
            float stepFromWhole = _stepsWeight[currentStep] / _stepWeightSum;
            return passedPartFromWhole + stepProgress * stepFromWhole;   // that should be < than 1f
        }
    }
}
