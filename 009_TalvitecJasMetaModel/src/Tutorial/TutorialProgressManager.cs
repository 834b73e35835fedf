/*
 * Records which tutorial steps a player has completed, one boolean entry per step on a per-player
 * progress item. Create finds that item or adds one. In read-only mode it never adds one, so every
 * step then reads as not completed and marking a step throws. The finished state is read once,
 * cached, and set straight away when the finish step is marked.
 */
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Tutorial {
  public class TutorialProgressManager : ITutorialProgressManager {
    public const string TutorialFinishedFlag = "metatutorialfinished";
    private static readonly ItemId TutorialProgressItemId = ItemId.ValueOf("tutorial_progress");

    private readonly Maybe<Item> _tutorialProgress;

    /// <summary>
    /// Null until IsFinished is first read or the finish step is marked; after that it holds the
    /// answer.
    /// </summary>
    private bool? _isFinished;

    private TutorialProgressManager(Maybe<Item> tutorialProgress) {
      _tutorialProgress = tutorialProgress;
    }

    public static TutorialProgressManager Create(Player player, bool @readonly) {
      if(player.Items.FindById(TutorialProgressItemId).TryGet(out var tutorialProgressItem))
        return new TutorialProgressManager(Maybe.Some(tutorialProgressItem));

      // Read-only callers get a manager without an item rather than adding a new one to the
      // player.
      if(@readonly)
        return new TutorialProgressManager(Maybe<Item>.None);

      tutorialProgressItem = player.Items.New(TutorialProgressItemId.AsString());
      return new TutorialProgressManager(Maybe.Some(tutorialProgressItem));
    }

    /// <summary>
    /// Finished once the "metatutorialfinished" step is marked. The answer is cached.
    /// </summary>
    public bool IsFinished => _isFinished ??= IsTutorialStepCompleted(TutorialFinishedFlag);

    /// <summary>
    /// Each completed step is a true flag under its own name; a read-only manager has none.
    /// </summary>
    public bool IsTutorialStepCompleted(string tutorialStep) =>
      _tutorialProgress.TryGet(out var item) && item.TryGet(tutorialStep, out var value) && value.AsBool();

    public void MarkTutorialStepAsCompleted(string tutorialStep) {
      if(!_tutorialProgress.TryGet(out var item))
        throw new System.InvalidOperationException("Tutorial progress is read-only");

      // Marking a step that is already completed just writes true again.
      item[tutorialStep] = true;
      // Keeps the cached finished state in step with the write, so IsFinished does not return an
      // out-of-date false.
      if(tutorialStep == TutorialFinishedFlag)
        _isFinished = true;
    }
  }
}
