/*
 * Base of the listview lists. SetData wraps each entry in a VirtualData; the list then shows only
 * the window of items that fits its own rect, taking item objects, their places and the content
 * size from the subclass's sizing methods, and hands each item its entry. It lays out again when
 * the content is scrolled, when an entry is updated and when an item raises ON_RESIZE; every item
 * event goes on through dispatcher.
 */
using System.Collections.Generic;
using Beast.Common;
using UnityEngine;

namespace listview {
  public enum Alignment { Center, Top, Bottom, Left, Right }

  public abstract class IListView < TData > : MonoBehaviour {
    public RectTransform content;
    public Layout layout;
    public Vector2 spacing;
    public ListEvent dispatcher = new ListEvent ();
    /// <summary>
    /// Size of the visible area: the list's own rect, read in Initialize.
    /// </summary>
    protected Vector2 scrollRectSize;
    protected List < VirtualData < TData > > lstData = new List < VirtualData < TData > > ();
    private bool initialized;
    private Vector2 lastPos;

    protected virtual void Initialize () {
      scrollRectSize = ( transform as RectTransform ).rect.size;
    }

    public abstract int GetMaxShowItemNum ();
    public abstract int GetStartIndex ();
    public abstract Vector2 GetItemAnchorPos ( int index );
    public abstract Vector2 GetContentSize ();
    public abstract GameObject GetItemGameObject ( int index );
    public abstract Vector2 GetItemSize ( int index );
    public abstract void HideNousedItems ();

    public void SetData ( IList < TData > list ) {
      lstData.Clear ();
      for ( int i = 0; i < list.Count; i ++ ) {
        lstData.Add ( new VirtualData < TData > { index = i, data = list[ i ], valid = true } );
      }
      Refresh ();
    }

    public void UpdateItem ( int index, TData data ) {
      lstData[ index ].data = data;
      Refresh ();
    }

    protected void Refresh () {
      if ( ! initialized ) {
        initialized = true;
        Initialize ();
      }
      content.sizeDelta = GetContentSize ();
      lastPos = content.anchoredPosition;
      int start = GetStartIndex ();
      int count = Mathf.Min ( GetMaxShowItemNum (), lstData.Count - start );
      for ( int i = 0; i < count; i ++ ) {
        GameObject obj = GetItemGameObject ( i );
        obj.SetActive ( true );
        ( obj.transform as RectTransform ).anchoredPosition = GetItemAnchorPos ( start + i );
        obj.GetComponent < IListItemView < TData > > ().SetVirtualData ( lstData[ start + i ] );
      }
      HideNousedItems ();
    }

    protected void OnItemEvent ( string type, object data ) {
      if ( type == ListEvent.ON_RESIZE ) {
        Refresh ();
      }
      dispatcher.Invoke ( type, data );
    }

    protected virtual void Update () {
      if ( initialized && content.anchoredPosition != lastPos ) {
        Refresh ();
      }
    }
  }
}
