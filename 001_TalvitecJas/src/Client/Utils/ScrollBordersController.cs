/*
 * Each frame, shows or hides border objects depending on whether a ScrollRect's content overflows
 * its viewport. Horizontal borders follow content width exceeding viewport width, and vertical
 * ones follow height. Equal sizes count as not scrollable, so the borders are hidden. Null entries
 * in either array are skipped, and nothing happens without a ScrollRect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Utils
{
    public sealed class ScrollBordersController : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect rect;

        [SerializeField]
        private GameObject[] horizontalBorders;

        [SerializeField]
        private GameObject[] verticalBorders;

        public void Update()
        {
            if (rect == null)
            {
                return;
            }
            
            var contentRect = rect.content.rect;
            var viewportRect = rect.viewport.rect;
            
            var scrollableByX = contentRect.width > viewportRect.width;
            var scrollableByY = contentRect.height > viewportRect.height;
            
            foreach (var horizontalBorder in horizontalBorders)
            {
                if (horizontalBorder == null)
                {
                    continue;
                }
                horizontalBorder.SetActive(scrollableByX);
            }

            foreach (var verticalBorder in verticalBorders)
            {
                if (verticalBorder == null)
                {
                    continue;
                }
                verticalBorder.SetActive(scrollableByY);
            }
        }
    }
}
