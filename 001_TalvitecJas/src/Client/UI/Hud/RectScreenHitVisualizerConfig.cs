/*
 * Editor-tunable settings for a screen hit visualizer that grows with damage taken, holds for a
 * short time, then fades.
 */
using UnityEngine;
namespace Talvitec.Jas.Client.UI.Hud
{
    public class RectScreenHitVisualizerConfig : ScriptableObject
    {
        [Tooltip("[EN]The amount of damage at which the maximum power of visualization occurs \r[RU]Кол-во урона при котором наступает максимальная мощность визуализации")]
        public int damageToFullPower = 1500;
        [Tooltip("[EN]The time to save the current visualization power after taking damage, after this time the power will decrease \r[RU]Время сохранения текущей мощности визуализации после получения урона, после истечения этого времени мощность будет уменьшаться")]
        public float damageSaveTimer = 0.5f;
        [Tooltip("[EN]Power reduction rate \r[RU]Скорость уменьшения мощности")]
        public float powerDecreaseSpeed = 1f;
    }
}
