/*
 * Lays out a list in which every item has one size, measured once from the prefab's item view, in
 * a single row or column inside a content rect. Initialize reads that size. The sizing methods
 * combine it with the spacing and the data count to give the content size, the first visible index
 * and how many items can show at once. GetItemAnchorPos places an item by index relative to the
 * content's centre. GetItemGameObject hands out pooled item objects by slot, creating and wiring
 * new ones on first use, and HideNousedItems deactivates the objects past the data count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Beast.Common;

namespace listview {
  /// <summary>
  /// ListViewBase
  /// </summary>
  public abstract class ListViewBase < TData > : IListView < TData > {
    [ Tooltip ( "List Item Object, must set" ) ] public GameObject itemPrefab;
    public Alignment alignment;
    /// <summary>
    /// Shared size of every item, set in Initialize; every size and position below is computed from
    /// it.
    /// </summary>
    private Vector2 itemSize;
    /// <summary>
    /// Item objects by slot; they are reused and deactivated here, never destroyed.
    /// </summary>
    private List < GameObject > lstItems = new List < GameObject > ();

    public override int GetMaxShowItemNum () {
      int num = 0;
      switch ( this.layout ) {
        case Layout.Horizontal :
          // The extra one covers a partly shown item at each end; e.g. width 500, items 100 with
          // spacing 10: ceil(500/110) = 5, plus one = 6.
          num = ( int ) Mathf.Ceil ( this.scrollRectSize.x / ( this.itemSize.x + this.spacing.x ) ) + 1;
        break;
        case Layout.Vertical :
          num = ( int ) Mathf.Ceil ( this.scrollRectSize.y / ( this.itemSize.y + this.spacing.y ) ) + 1;
        break;
      }
      return num;
    }

    public override int GetStartIndex () {
      Vector2 pos = this.content.anchoredPosition;
      // Scrolling a horizontal list forward makes x negative, while a vertical list moves y
      // positive, so only x is negated.
      pos.x *= -1;
      int index = 0;
      switch ( layout ) {
        case Layout.Vertical :
          index = ( int ) ( pos.y / ( this.itemSize.y + this.spacing.y ) );
        break;
        case Layout.Horizontal :
          index = ( int ) ( pos.x / ( this.itemSize.x + this.spacing.x ) );
        break;
      }
      if ( index < 0 ) {
        index = 0;
      }
      // An index past the data, such as after the list shrinks, falls back to 0 rather than to the
      // last item.
      if ( index >= lstData.Count ) {
        index = 0;
      }
      return index;
    }

    protected override void Initialize () {
      base.Initialize ();
      IListItemView < TData > itemView = itemPrefab.GetComponent < IListItemView < TData >> ();
      // A new VirtualData is unselected, so views whose size depends on selection report their
      // folded size here.
      itemSize = itemView.GetItemSize ( new VirtualData < TData > () );
    }

    public override Vector2 GetItemAnchorPos ( int index ) {
      Vector2 posOffset = Vector2.zero;
      Vector2 posIndex = Vector2.zero;
      RectTransform rect = content.transform as RectTransform;
      Vector2 contentSize = rect.rect.size;
      if ( layout == Layout.Horizontal ) {
        // Items are centre-anchored, so item 0 sits half an item in from the content's left edge;
        // e.g. content 1000, item 100: -450, and item 2 with spacing 10 adds 220, giving -230.
        posOffset.x = - contentSize.x / 2 + itemSize.x / 2;
        posIndex.x = index * ( itemSize.x + spacing.x );
        switch ( alignment ) {
          case Alignment.Top :
            posIndex.y = ( contentSize.y - itemSize.y ) / 2;
            break;
          case Alignment.Bottom :
            posIndex.y = - ( contentSize.y - itemSize.y ) / 2;
            break;
        }
      } else {
        posOffset.y = contentSize.y / 2 - itemSize.y / 2;
        // Same as the horizontal case, mirrored: item 0 sits half an item below the top edge and
        // later items step downward.
        posIndex.y = -index * ( itemSize.y + spacing.y );
        switch ( alignment ) {
          case Alignment.Left :
            posIndex.x = - ( contentSize.x - itemSize.x ) / 2;
            break;
          case Alignment.Right :
            posIndex.x = ( contentSize.x - itemSize.x ) / 2;
            break;
        }
      }
      return posOffset + posIndex;
    }

    public override Vector2 GetContentSize () {
      Vector2 size = this.scrollRectSize;
      int count = this.lstData.Count;
      switch ( layout ) {
        case Layout.Horizontal :
          // n items need n-1 gaps; e.g. 5 items of 100 with spacing 10 give 540. The other axis
          // keeps the scroll rect's size.
          size.x = itemSize.x * count + spacing.x * ( count > 0 ? count - 1 : count );
          break;
        case Layout.Vertical :
          size.y = itemSize.y * count + spacing.y * ( count > 0 ? count - 1 : count );
          break;
      }
      return size;
    }
    public override GameObject GetItemGameObject ( int index ) {
      // A new object is always appended, so it lands in slot index only when index equals
      // lstItems.Count; callers must ask in rising order from 0.
      if ( index < lstItems.Count ) {
        var item = lstItems[ index ];
        if ( !item.activeSelf ) {
          item.SetActive ( true );
        }
        return lstItems[ index ];
      }

      GameObject obj = GameObject.Instantiate ( this.itemPrefab );
      RectTransform rTrans = obj.transform as RectTransform;
      // Centred anchors and pivot make anchoredPosition the item's centre relative to the
      // content's centre, which GetItemAnchorPos assumes.
      rTrans.anchorMax = rTrans.anchorMin = rTrans.pivot = new Vector2 ( 0.5f, 0.5f );
      rTrans.SetParent ( this.content );
      IListItemView < TData > itemView = obj.GetComponent < IListItemView < TData >> ();
      // Subscribed once per created object, so reused items do not gain duplicate listeners.
      itemView.dispacther.AddListener ( this.OnItemEvent );
      rTrans.localScale = Vector3.one;
      lstItems.Add ( obj );
      return obj;
    }
    public override Vector2 GetItemSize ( int index ) {
      return this.itemSize;
    }

    public override void HideNousedItems() {
      // A null data list hides every item object.
      var count = (this.lstData == null) ? 0 : this.lstData.Count;
      for ( int i = count; i < this.lstItems.Count; i ++ ) {
        this.lstItems[ i ].SetActive ( false );
      }
    }
  }
}
