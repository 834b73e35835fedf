/*
 * Feeds a boss health bar view: visibility, a segmented HP bar with an immediate and a deferred
 * value, per-segment background types and the boss name, all held in model components registered
 * in CustomInit. The full UpdateModel overload copies one HpBarUiData snapshot, the segment list
 * and the name into those components on each call. The bool-only overload changes visibility and
 * leaves the bar data as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerBossHealthHud : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentBool _isVisible;
        private ModelComponentSegmentedHpBar _hpBarModel;
        protected ModelComponentText _bossName;
        private ModelComponentBossHpBarBackground _hpBarBgModel;

        protected override void CustomInit()
        {
            base.CustomInit();
            _isVisible = ViewModel.RegistryComponent("visible", new ModelComponentBool());
            _hpBarModel = ViewModel.RegistryComponent("hpBar", new ModelComponentSegmentedHpBar());
            _hpBarBgModel =
                ViewModel.RegistryComponent("hpBarBackground", new ModelComponentBossHpBarBackground());
            _bossName = ViewModel.RegistryComponent("bossName", new ModelComponentText());
        }

        public void UpdateModel(bool isVisible, HpBarUiData data, List<int> segments, string bossName)
        {
            _isVisible.Value.Value = isVisible;
            _hpBarModel.Value.Value = data.DeferredProgress;
            _hpBarModel.DeferredValue.Value = data.Progress;
            _hpBarModel.Segments.Value = data.TotalSegments;
            // With zero total segments the available count is forced to 1 rather than taken from
            // the data.
            _hpBarModel.AvailableSegments.Value = data.TotalSegments == 0 ? 1 : data.AvailableSegments;
            _bossName.Text.Value = bossName;
            SetSegments(segments);
        }
        
        private void SetSegments(List<int> segments)
        {
            // When the counts differ the list is cleared and refilled; when they match each entry
            // is overwritten in place and the list keeps its size. A null segments list throws
            // here on Count.
            if (segments.Count != _hpBarBgModel.SegmentType.Count)
            {
                _hpBarBgModel.SegmentType.Clear();
                _hpBarBgModel.SegmentType.AddRange(segments);
            }
            else
            {
                for (int i = 0; i < segments.Count && i < _hpBarBgModel.SegmentType.Count; ++i)
                {
                    _hpBarBgModel.SegmentType[i] = segments[i];
                }
            }
        }
        
        public void UpdateModel(bool isVisible)
        {
            _isVisible.Value.Value = isVisible;
        }
    }
}
