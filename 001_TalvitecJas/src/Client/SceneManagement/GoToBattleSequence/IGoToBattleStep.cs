/*
 * One disposable step of the go-to-battle sequence, with an Initialize call and an Execute call
 * that returns a GoToBattleStepResult.
 */
using System;

namespace Talvitec.Jas.Client.SceneManagement.GoToBattleSequence
{
    public interface IGoToBattleStep : IDisposable
    {
        void Initialize();
        GoToBattleStepResult Execute();
    }
}
