/*
 * Stores meta tutorial state as three kinds of marks: completion of the whole tutorial, completed
 * steps by name, and unlocked features by name. The completed steps can also be read as a
 * read-only collection.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.MetaTutorial
{
    public interface IMetaTutorialStateStorage
    {
        bool IsTutorialMarkedAsCompleted();
        void MarkTutorialAsCompleted();
        IReadOnlyCollection<string> GetCompletedSteps();
        bool IsTutorialStepMarkedCompleted(string stepName);
        void MarkTutorialStepAsCompleted(string stepName);
        bool IsFeatureUnlocked(string feature);
        void MarkFeatureAsUnlocked(string feature);
    }
}
