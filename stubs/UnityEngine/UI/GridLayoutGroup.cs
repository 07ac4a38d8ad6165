// Stand-in for the Unity engine's GridLayoutGroup (UnityEngine.UI): the cell size and spacing that the
// code sets; no layout pass runs here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
		public Vector2 spacing { get; set; }
	}
}
