/*
 * Turns mouse input on a 2D box collider into grid events. A left press records the screen
 * position, fires onPress with its cell and arms a check. Moving far enough in one direction then
 * fires onMove once and disarms the check, releasing while still armed fires onTap, and leaving
 * the collider disarms it. Every event carries the cell under the press point, not the cell under
 * the pointer's current position.
 */
using UnityEngine;
using UnityEngine.Events;
using Beast.Geom;

namespace Beast.Battle
{
    /// <summary>
    /// Payload for each grid event: the cell column and row, and the swipe direction, which is
    /// Orientation2D.Origin for press and tap.
    /// </summary>
    public struct GridInputData
    {
        public int col;
        public int row;
        public Orientation2D orientation;
        public override string ToString()
        {
            return $"col:{col} row:{row} orientation:{orientation.ToString()}";
        }
    }

    public class GridInputEvent : UnityEvent<GridInputData>
    {
    }

    [RequireComponent(typeof(BoxCollider2D))]
    public class GridInput : MonoBehaviour
    {
        protected BoxCollider2D collider;
        protected Vector3 origin;
        /// <summary>
        /// True from a press until the first move, release or exit, so each press yields at most
        /// one onMove or onTap.
        /// </summary>
        protected bool checking;

        [Tooltip("pixel on screen")]
        [SerializeField]
        protected float precision = 50;
        [Tooltip("meter in world")]
        [SerializeField]
        float cellWidth = 1;
        [Tooltip("meter in world")]
        [SerializeField]
        float cellHeight = 1;

        public readonly GridInputEvent onMove = new GridInputEvent();
        public readonly GridInputEvent onTap = new GridInputEvent();
        public readonly GridInputEvent onPress = new GridInputEvent();

        /// <summary>
        /// Gets or sets the precision.
        /// pixel on screen
        /// </summary>
        /// <value>The precision.</value>
        public float Precision
        {
            get
            {
                return precision;
            }
            set
            {
                precision = value;
            }
        }

        public float CellWidth
        {
            get
            {
                return cellWidth;
            }
            set
            {
                cellWidth = value;
            }
        }

        public float CellHeight
        {
            get
            {
                return cellHeight;
            }
            set
            {
                cellHeight = value;
            }
        }
        void Awake()
        {
            collider = GetComponent<BoxCollider2D>();
        }

        protected virtual void OnMouseDown()
        {
            if (Input.GetMouseButtonDown(0))
            {
                origin = Input.mousePosition;
                GridInputData input;
                input = new GridInputData();
                SetGridPostion(origin, out input.col, out input.row);
                input.orientation = Orientation2D.Origin;
                onPress.Invoke(input);
                checking = true;
            }
        }

        protected virtual void OnMouseUp()
        {
            if (Input.GetMouseButtonUp(0) && checking)
            {
                checking = false;
                GridInputData input;
                input = new GridInputData();
                SetGridPostion(origin, out input.col, out input.row);
                input.orientation = Orientation2D.Origin;
                onTap.Invoke(input);
            }
        }

        protected virtual void OnMouseExit()
        {
            checking = false;
        }

        /// <summary>
        /// Converts the screen point stored in origin to a cell, measured from this object's
        /// position and truncated toward zero. An offset of (2.7, 1.2) with 1 by 1 cells gives col
        /// 2 and row 1, and an offset of -0.5 also gives 0.
        /// </summary>
        protected virtual void SetGridPostion(Vector3 pos, out int col, out int row)
        {
            Vector3 world = Camera.main.ScreenToWorldPoint(origin) - transform.position;
            col = (int)(world.x / cellWidth);
            row = (int)(world.y / cellHeight);
        }

        protected virtual void OnMouseOver()
        {
            if (checking)
            {
                Vector3 pos = Input.mousePosition;
                // Orientate4 compares the press origin with the current pointer using precision in
                // screen pixels; while it reports Origin, nothing fires and the check stays armed.
                Orientation2D orientation = Orientate2D.Orientate4(origin.x, origin.y, pos.x, pos.y, precision);

                if (orientation != Orientation2D.Origin)
                {
                    GridInputData input;
                    input = new GridInputData();
                    input.orientation = orientation;
                    SetGridPostion(origin, out input.col, out input.row);

                    onMove.Invoke(input);
                    checking = false;
                }
            }
        }
    }
}
