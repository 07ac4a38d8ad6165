/*
 * Base of the listview item views. The list hands an item its entry through SetVirtualData, which
 * keeps the entry in vdata and calls SetData with the entry's data. Events go out through
 * dispacther (an ON_RESIZE makes the list lay out again). GetItemSize gives the item's size for an
 * entry; by default the item's own rect size.
 */
using UnityEngine;

namespace listview {
  public abstract class IListItemView < TData > : MonoBehaviour {
    public ListEvent dispacther = new ListEvent ();
    protected VirtualData < TData > vdata;
    protected RectTransform rectTransfrom;

    protected virtual void Awake () {
    }

    public virtual void OnDestroy () {
    }

    public void SetVirtualData ( VirtualData < TData > data ) {
      vdata = data;
      SetData ( data.data );
    }

    protected abstract void SetData ( TData data );

    public virtual Vector2 GetItemSize ( VirtualData < TData > data ) {
      return ( transform as RectTransform ).sizeDelta;
    }
  }
}
