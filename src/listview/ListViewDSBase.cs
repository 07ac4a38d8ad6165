/*
 * List whose items may differ in size (an item that folds open, for example): each entry's size
 * comes from the item view's GetItemSize for that entry, and the content size, the first visible
 * entry, the number shown and the places are summed from those sizes plus spacing. Items are made
 * and pooled as in ListViewBase.
 */
using Beast.Common;
using UnityEngine;

namespace listview {
  public abstract class ListViewDSBase < TData > : ListViewBase < TData > {
    private IListItemView < TData > sizer;

    private bool Vertical { get { return layout == Layout.Vertical; } }

    private float Axis ( Vector2 v ) {
      return Vertical ? v.y : v.x;
    }

    /// <summary>
    /// Distance along the layout axis from the content's start to the entry at index.
    /// </summary>
    private float Offset ( int index ) {
      float sum = 0;
      for ( int i = 0; i < index; i ++ ) {
        sum += Axis ( GetItemSize ( i ) + spacing );
      }
      return sum;
    }

    private float ScrollPos () {
      return Vertical ? content.anchoredPosition.y : - content.anchoredPosition.x;
    }

    public override Vector2 GetItemSize ( int index ) {
      if ( sizer == null ) {
        sizer = itemPrefab.GetComponent < IListItemView < TData > > ();
      }
      return sizer.GetItemSize ( lstData[ index ] );
    }

    public override Vector2 GetContentSize () {
      Vector2 size = scrollRectSize;
      float length = lstData.Count > 0 ? Offset ( lstData.Count ) - Axis ( spacing ) : 0;
      if ( Vertical ) {
        size.y = length;
      } else {
        size.x = length;
      }
      return size;
    }

    public override int GetStartIndex () {
      float pos = ScrollPos ();
      int index = 0;
      for ( float end = 0; index < lstData.Count - 1; index ++ ) {
        end += Axis ( GetItemSize ( index ) + spacing );
        if ( end > pos ) {
          break;
        }
      }
      return index;
    }

    public override int GetMaxShowItemNum () {
      int start = GetStartIndex ();
      float end = ScrollPos () + Axis ( scrollRectSize );
      int num = 0;
      for ( float pos = Offset ( start ); start + num < lstData.Count && pos < end; num ++ ) {
        pos += Axis ( GetItemSize ( start + num ) + spacing );
      }
      return num + 1;
    }

    public override Vector2 GetItemAnchorPos ( int index ) {
      Vector2 contentSize = content.rect.size;
      Vector2 size = GetItemSize ( index );
      Vector2 pos = Vector2.zero;
      if ( Vertical ) {
        pos.y = contentSize.y / 2 - Offset ( index ) - size.y / 2;
        if ( alignment == Alignment.Left ) {
          pos.x = - ( contentSize.x - size.x ) / 2;
        } else if ( alignment == Alignment.Right ) {
          pos.x = ( contentSize.x - size.x ) / 2;
        }
      } else {
        pos.x = - contentSize.x / 2 + Offset ( index ) + size.x / 2;
        if ( alignment == Alignment.Top ) {
          pos.y = - ( contentSize.y - size.y ) / 2;
        } else if ( alignment == Alignment.Bottom ) {
          pos.y = ( contentSize.y - size.y ) / 2;
        }
      }
      return pos;
    }
  }
}
