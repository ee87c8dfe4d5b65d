/*
 * Lays out objects in a grid of rows centred inside a rectangle of Size, in this transform's local
 * space. Reposition gathers the direct children and hands them to ArrangeObjects. ArrangeObjects
 * skips null and inactive entries and this object itself, works out the row count from
 * columnCount, then fills the grid row by row. Each object is briefly reparented under this
 * transform so its localPosition is set in the grid's frame, then returned to its former parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityObject = UnityEngine.Object;

namespace Veltevia.UI
{
    public class GridPositioner : MonoBehaviour
    {
        [SerializeField]
        private Vector2 size = Vector2.one;
        
        [SerializeField]
        private int columnCount = 2;

        /// <summary>
        /// When true, the remaining items are shared evenly over the remaining rows rather than
        /// filling each row up to columnCount: 7 items in 3 columns give rows of 3, 2, 2 instead of
        /// 3, 3, 1.
        /// </summary>
        [SerializeField]
        private bool uniform = true; // поравнивать

        /// <summary>
        /// When true, the spacing divisor is taken from the first row's item count and kept, so
        /// shorter later rows keep the same spacing rather than spreading across the full width.
        /// </summary>
        [SerializeField]
        private bool constantDist = true; // выровнить расстояние между элементами

        public Vector2 Size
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

        public int ColumnCount
        {
            get
            {
                return columnCount;
            }

            set
            {
                // Negative values clamp to 0, which ArrangeObjects treats as one unlimited row.
                columnCount = Mathf.Max(0, value);
            }
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.blue;
            // The box size is Size converted to world units, found by transforming the (x, y)
            // corner point and subtracting the position.
            Gizmos.DrawWireCube(transform.position, transform.TransformPoint(new Vector3(this.size.x, this.size.y, 0.0f)) - transform.position);
        }

        public void ArrangeObjects(IEnumerable<GameObject> objects)
        {
            if (objects == null)
            {
                return;
            }

            // Zero means there is no column limit, giving a single row; the field itself is
            // overwritten, so the ColumnCount getter and later calls then see int.MaxValue.
            if (this.columnCount == 0)
            {
                this.columnCount = int.MaxValue;
            }

            this.columnCount = Mathf.Max(1, this.columnCount);

            // The filter is lazy, so Count and each ElementAt below run it again over the source.
            var gameObjects = objects.Where(obj => obj != null && obj.activeInHierarchy && obj != this.gameObject);
            int itemsQnt = gameObjects.Count();
            
            if (itemsQnt == 0)
            {
                return; // пока не вставили элемент
            }

            // считаем строки
            int rowsQnt = Mathf.CeilToInt((itemsQnt * 1f) / columnCount);

            int row = 0;
            int currentItem = 0;
            float itemsInRowThisTime = 0f;

            while (itemsQnt > 0)
            {
                // In uniform mode the items left are divided by the rows left, rounding up;
                // otherwise the row takes up to columnCount.
                int itemsInThisRow = uniform ? Mathf.CeilToInt((itemsQnt * 1f) / (rowsQnt - row)) : Mathf.Min(itemsQnt, columnCount);

                if (!this.constantDist || itemsInRowThisTime <= 0f)
                {
                    itemsInRowThisTime = itemsInThisRow;
                }

                for (int column = 0; column < itemsInThisRow; column++)
                {
                    Transform objTransform = gameObjects.ElementAt(currentItem).transform;
                    Transform parentTransform = objTransform.parent;
                    // Reparenting makes localPosition relative to the grid; the parent is then
                    // restored, and Unity keeps the world position just set.
                    objTransform.parent = this.transform;

                    // With 3 items in a row, size.x 6 and divisor 3, x comes out as -2, 0, 2; row
                    // r of R sits at size.y*(0.5-(r+0.5)/R), so 2 rows with size.y 4 get y 1 and
                    // -1.
                    objTransform.localPosition = new Vector3(
                        this.size.x * (0.5f - itemsInThisRow * 0.5f + column) / itemsInRowThisTime,
                        this.size.y * (0.5f - (row + 0.5f) / (rowsQnt)),
                        objTransform.localPosition.z);

                    objTransform.parent = parentTransform;
                    currentItem++;
                }

                row++;
                itemsQnt -= itemsInThisRow;
            }
        }

        [ContextMenu("Execute")]
        public virtual void Reposition()
        {
            List<GameObject> list = new List<GameObject>();
            // Only direct children are collected, and they include inactive ones, which
            // ArrangeObjects then drops; Reposition can also be run from the component's context
            // menu.
            foreach (Transform tf in this.transform)
            {
                list.Add(tf.gameObject);
            }

            this.ArrangeObjects(list);
        }
    }
}
