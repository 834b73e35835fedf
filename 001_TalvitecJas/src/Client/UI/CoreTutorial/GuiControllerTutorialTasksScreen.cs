/*
 * Drives a tutorial task list held in a dictionary model keyed by the task's localization key.
 * AddTask builds one container per task with the translated text, two alpha values that start
 * hidden and three timing values. CompleteTask hands a coroutine to the processor; the coroutine
 * tweens the completed background to full alpha, then the check mark, waits destroyTime and
 * removes the task. The DOTween sequence started last is kept in _sequence so CustomUninit can
 * kill it.
 */
using System.Collections;
using DG.Tweening;
using Talvitec.Jas.Client.Core;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Zenject;

namespace Talvitec.Jas.Client.UI.CoreTutorial
{
    public sealed class GuiControllerTutorialTasksScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private readonly ILocalizationManager _localization;

        private ModelComponentDictionaryComponentsContainer _container;
        private Sequence _sequence;

        protected override void CustomInit()
        {
            base.CustomInit();
            // The dictionary registered as "container" is the list the view renders; AddTask and
            // the coroutine add and remove its entries by key.
            _container = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("container");
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _sequence.Kill();
        }

        public void AddTask(string key)
        {
            var container = new ModelsComponentContainer();

            // The key is both the lookup for the translation and the entry's key in the list, so
            // CompleteTask must get the same string.
            container.Registry<ModelComponentText>("task").Text.Value = _localization.GetTranslate(key);
            container.Registry<ModelComponentFloat>("completedBackAlpha").Value.Value = 0;
            container.Registry<ModelComponentFloat>("markAlpha").Value.Value = 0;
            // The three timing values are registered without being set here; the coroutine reads
            // whatever they hold at the moment the task completes.
            container.Registry<ModelComponentFloat>("backAnimationDuration");
            container.Registry<ModelComponentFloat>("markAnimationDuration");
            container.Registry<ModelComponentFloat>("destroyTime");

            _container.Model.Add(key, container);
        }

        public void CompleteTask(string key)
        {
            aib.RegisterIEnumerateProcessor(CompleteTaskAnimationProcess(key));
        }

        private IEnumerator CompleteTaskAnimationProcess(string key)
        {
            ModelsComponentContainer container = _container.Model[key];
            // These are the reactive value holders, not their numbers, so the tween setters below
            // write straight into the models the view is bound to.
            var backAlpha = container.Get<ModelComponentFloat>("completedBackAlpha").Value;
            var markAlpha = container.Get<ModelComponentFloat>("markAlpha").Value;

            var backAnimationDuration = container.Get<ModelComponentFloat>("backAnimationDuration").Value.Value;
            var markAnimationDuration = container.Get<ModelComponentFloat>("markAnimationDuration").Value.Value;
            var destroyTime = container.Get<ModelComponentFloat>("destroyTime").Value.Value;

            // Both tweens are appended, so the mark starts only after the background reaches 1.
            // Example: back 0.3, mark 0.2 and destroyTime 1 remove the task about 1.5 seconds
            // after CompleteTask.
            var sequence = DOTween.Sequence()
                .Append(DOTween.To(() => backAlpha.Value, value => backAlpha.Value = value, 1, backAnimationDuration))
                .Append(DOTween.To(() => markAlpha.Value, value => markAlpha.Value = value, 1, markAnimationDuration))
                .Play();
            _sequence = sequence;

            // Waiting on completion keeps the destroy delay from starting until both fades have
            // finished.
            yield return sequence.WaitForCompletion(true);
            sequence.Kill();

            yield return new CoroutineSystemWaitForSeconds(destroyTime);
            // Removing the key takes the task's row out of the list the view shows.
            _container.Model.Remove(key);
        }
    }
}
