/*
 * Lays out children that carry a BoxCollider in one horizontal row across a panel Size wide.
 * Reposition collects the direct children that have a BoxCollider and passes them to
 * ArrangeObjects. ArrangeObjects skips null and inactive entries and this object itself, sums the
 * collider widths and picks the gap from the alignment. It then places the colliders left to
 * right, starting padding units in from the left edge.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Veltevia.UI
{
    public class PanelPositioner : Positioner
    {
        [SerializeField]
        private HorizontalAlignment alignment;

        [SerializeField]
        private Vector2 size = Vector2.one;

        [SerializeField]
        private int padding = 10;

        [SerializeField]
        private int margin = 10;

        [ContextMenu("Execute")]
        public override void Reposition()
        {
            List<BoxCollider> list = new List<BoxCollider>();
            foreach (Transform tf in this.transform)
            {
                BoxCollider boxCollider = tf.GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    list.Add(boxCollider);
                }
            }

            this.ArrangeObjects(list);
        }

        public override void Reposition(HorizontalAlignment alignment)
        {
            // The alignment is stored, so later calls to Reposition without arguments keep using
            // it.
            this.alignment = alignment;
            this.Reposition();
        }

        public override Vector2 Size
        {
            get
            {
                return size;
            }

            set
            {
                size = value;
            }
        }
        
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireCube(transform.position, transform.TransformPoint(new Vector3(this.size.x, this.size.y, 0.0f)) - transform.position);
        }

        private void ArrangeObjects(IEnumerable<BoxCollider> boxColliderList)
        {
            if (boxColliderList == null)
            {
                return;
            }

            // The filter is lazy, so Count and both loops below evaluate it again.
            var boxColliders =  boxColliderList.Where(o => o != null && o.gameObject.activeInHierarchy &&
                                          o.gameObject != this.gameObject);

            int count = boxColliders.Count();

            if (count == 0)
            {
                return;
            }

            float totalColliderSize = 0f;

            foreach (var i in boxColliders)
            {
                // Widths come from BoxCollider.size.x and do not include the child's own scale.
                totalColliderSize += i.size.x;
            }

            float p = 0f; // отступ
            // считаем интервал с учетом всех вариантов режима выравнивания
            switch (this.alignment)
            {
                case HorizontalAlignment.Left:
                    // Left uses the fixed margin as the gap, so the row starts at padding and may
                    // end short of the right edge.
                    p = this.margin;
                    break;
                case HorizontalAlignment.Uniform:
                case HorizontalAlignment.Right:
                    // The free width left after both paddings is shared across count - 1 gaps:
                    // with size.x 100, padding 10 and widths 20, 20, 20, the gap is (100-60-20)/2
                    // = 10, so left edges fall at 10, 40 and 70 and the row ends at 90.
                    p = (this.size.x - totalColliderSize - this.padding * 2) / (count - 1);
                    break;
                default:
                    p = (this.size.x - totalColliderSize - this.padding * 2) / (count - 1);
                    break;
            }

            float x = padding;

            foreach (var boxCollider in boxColliders)
            {
                Vector3 lp = boxCollider.transform.localPosition;
                // The collider centre is subtracted so the collider box, not the pivot, lands at x
                // and on the row's centre line, however often this runs.
                boxCollider.transform.localPosition = new Vector3(-this.size.x / 2f + x + boxCollider.size.x / 2f - boxCollider.center.x, -boxCollider.center.y, lp.z);
                // x moves on by the gap plus this collider's width, to the next collider's left
                // edge.
                x += p + boxCollider.size.x;
            }
        }
        
    }
}
