/*
 * Draws a boss HP bar background as a row of coloured image segments, one for each entry in the
 * model's SegmentType list. Each entry is a team id that colorMap turns into a colour. The view
 * clones sourceSegment as needed, and changes in the list's length re-lay the row out. A change to
 * one element only recolors the segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
namespace Talvitec.Jas.Client.UI.Hud
{
    public class ModelComponentBossHpBarBackground : ModelComponentBase
    {
        /// <summary>
        /// Team id per segment, left to right; an empty list still lays out one segment.
        /// </summary>
        public readonly NotifierList<int> SegmentType = new NotifierList<int>();
    }

    public class GuiViewComponentBossHpBarBackground : GuiViewComponentBase<ModelComponentBossHpBarBackground>
    {
        [SerializeField]
        private SerializableDictionary<int, Color> colorMap;
        [SerializeField]
        private GuiViewComponentSegmentedHpBar hpBar;
        [SerializeField]
        private Image sourceSegment;

        /// <summary>
        /// Segment images in bar order; sourceSegment is first. Extras are disabled when not
        /// needed, never destroyed.
        /// </summary>
        private readonly List<Image> _segments = new List<Image>();

        /// <summary>
        /// Floors the count at 1 so the width division in PrepareSegments never divides by zero.
        /// </summary>
        private int SegmentsCount => Math.Max(Model.SegmentType.Count, 1);
        private RectTransform BarsRect => hpBar.BarsRect;
        private float SeparatorLength => hpBar.SeparatorLength;

        protected override void CustomInit()
        {
            base.CustomInit();
            if (!_segments.Contains(sourceSegment))
            {
                _segments.Add(sourceSegment);
            }

            Model.SegmentType.OnElementChange.AddSubscription(HandleElementChange);
            Model.SegmentType.OnAddItem.AddSubscription(HandleElementAddedOrRemoved);
            Model.SegmentType.OnRemoveItem.AddSubscription(HandleElementAddedOrRemoved);
            Model.SegmentType.OnClear.AddSubscription(HandleSegmentCountChange);
            Model.SegmentType.OnAddRange.AddSubscription(HandleSegmentCountChange);

            // Layout runs before colouring because PrepareSegments resets every segment to the
            // Team.None colour.
            PrepareSegments(_segments, sourceSegment);
            UpdateSegments();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.SegmentType.OnElementChange.RemoveSubscription(HandleElementChange);
            Model.SegmentType.OnAddItem.RemoveSubscription(HandleElementAddedOrRemoved);
            Model.SegmentType.OnRemoveItem.RemoveSubscription(HandleElementAddedOrRemoved);
            Model.SegmentType.OnClear.RemoveSubscription(HandleSegmentCountChange);
            Model.SegmentType.OnAddRange.RemoveSubscription(HandleSegmentCountChange);
        }

        private void HandleElementAddedOrRemoved(object sender, GenericPairEventArgs<int, int> args)
        {
            HandleSegmentCountChange();
        }

        private void HandleSegmentCountChange(object sender, GenericEventArg<IEnumerable<int>> args)
        {
            HandleSegmentCountChange();
        }

        private void HandleSegmentCountChange()
        {
            PrepareSegments(_segments, sourceSegment);
            UpdateSegments();
        }

        private void HandleElementChange(object sender, GenericPairEventArgs<int, int> args)
        {
            UpdateSegments();
        }

        private void UpdateSegments()
        {
            for (int i = 0; i < _segments.Count; i++)
            {
                // Segments past the end of the list take the Team.None id.
                var type = i < Model.SegmentType.Count ? Model.SegmentType[i] : Team.None.Id;
                Color color = Color.clear;
                colorMap.TryGetValue(type, out color);
                _segments[i].color = color;
            }
        }

        /// <summary>
        /// Splits the bar width evenly after the separators. For width 300, separator 10 and 3
        /// segments, each is 93.33 wide at x = -150, -46.67 and 56.67, measured from the bar's
        /// centre.
        /// </summary>
        private void PrepareSegments(List<Image> segments, Image sourceSegmentGameObject)
        {
            var segmentSize = sourceSegmentGameObject.rectTransform.sizeDelta;
            var segmentsCount = SegmentsCount;
            var separatorsCount = segmentsCount > 1 ? segmentsCount - 1 : 0;
            
            var inSegmentLength = (BarsRect.rect.width - separatorsCount * SeparatorLength) / segmentsCount;
            // Clones are parented next to the source, so they share its parent layout.
            while (segmentsCount > segments.Count)
            {
                var newSegment = Instantiate(sourceSegmentGameObject.gameObject,sourceSegmentGameObject.transform.parent).GetComponent<Image>();
                segments.Add(newSegment);
            }

            for (int i = 0; i < segments.Count; i++)
            {
                var segment = segments[i];
                // Segments beyond the count are disabled but keep their old position and size.
                var enabled = i < segmentsCount;
                if (i < segmentsCount)
                {
                    var segmentPosition = inSegmentLength * i * Vector2.right;
                    var segmentSeparatorOffset = SeparatorLength * i * Vector2.right;
                    
                    var localPos = segmentPosition + segmentSeparatorOffset - Vector2.right * BarsRect.rect.width / 2;
                    
                    segment.rectTransform.anchoredPosition = localPos;
                    segment.rectTransform.sizeDelta = new Vector2(inSegmentLength,segmentSize.y);
                }

                segment.enabled = enabled;
                segment.color = colorMap[Team.None.Id];
            }
        }
    }
}
