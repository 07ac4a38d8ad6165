/*
 * Item view that unfolds on a click of its "first" child to show a nested list taken from a pool,
 * and folds by handing that list back. Open spawns the SubView prefab only when none is held,
 * fills its ListView with 5 to 9 numbers and parents it under this item. Fold recycles it, so
 * every unfold spawns again and may get new data. As in the simpler folding view, vdata.selected
 * keeps the state across reuse and each click raises a resize event.
 */
using UnityEngine;
using UnityEngine.UI;
using listview;

public class ItemViewDS2 : ItemView {
  [ SerializeField ]
  public Vector2 normal;
  [ SerializeField ]
  public Vector2 open;

  public GameObject SubView;

  /// <summary>
  /// Spawned nested view while open, null while folded.
  /// </summary>
  private GameObject subView;

  protected override void SetData ( object data ) {
    if ( null == rectTransfrom ) {
      rectTransfrom = transform as RectTransform;
    }
    Vector2 sizeDelta = rectTransfrom.sizeDelta;
    if ( vdata.selected ) {
      Open ();
    } else {
      Fold ();
    }
  }

  private void Open() {
    if ( null == rectTransfrom ) {
      rectTransfrom = transform as RectTransform;
    }
    Vector2 sizeDelta = rectTransfrom.sizeDelta;
    sizeDelta.y = open.y;
    rectTransfrom.sizeDelta = sizeDelta;

    if ( ! subView ) {
      subView = UPool.Instance.Spawn ( this.SubView );
      var listView = subView.GetComponentInChildren < ListView > ();
      var list = new System.Collections.Generic.List<object>();
      // Random.Range is drawn again at every check, so the loop stops after 5 to 9 entries rather
      // than after one fixed draw.
      for ( int i = 0; i < Random.Range ( 5, 10 ); i ++ ) {
        list.Add ( i );
      }
      listView.SetData ( list );
    }
    subView.transform.SetParent ( this.transform );
    subView.transform.localScale = Vector3.one;
    // As first sibling it is drawn behind the item's other children.
    subView.transform.SetAsFirstSibling ();
    ( subView.transform as RectTransform ).anchoredPosition = new Vector2 ( 0, -244f );
    subView.SetActive ( true );
  }

  private void Fold() {
    if ( null == rectTransfrom ) {
      rectTransfrom = transform as RectTransform;
    }
    Vector2 sizeDelta = rectTransfrom.sizeDelta;
    sizeDelta.y = normal.y;
    rectTransfrom.sizeDelta = sizeDelta;
    if ( subView != null ) {
      UPool.Instance.Recycle ( subView );
    }
    // Cleared so the next Open spawns a fresh view instead of reusing a recycled one.
    subView = null;
  }

  protected override void Awake() {
    base.Awake ();
    GameObject child = transform.Find ( "first" ).gameObject;
    Button btn = child.GetComponent < Button > ();
    btn.onClick.AddListener ( this.OnClick );
	}

  protected void OnClick() {
    if ( vdata.selected ) {
      Fold ();
      vdata.selected = false;
    } else {
      Open ();
      vdata.selected = true;
    }
    dispacther.Invoke ( ListEvent.ON_RESIZE, vdata );
  }

  public override Vector2 GetItemSize( VirtualData < object > data ) {
    if ( data == null || false == data.selected ) {
      return this.normal;
    } else {
      return this.open;
    }
  }
}
