/*
 * Item view that folds and unfolds on a click of its "first" child, switching its height between
 * the normal and open sizes and showing the "second" child only when open. The selection flag in
 * vdata records the state, so SetData can restore it when the view is reused. Each click raises a
 * resize event so the list can lay out again.
 */
using UnityEngine;
using UnityEngine.UI;
using listview;

public class ItemViewDS : ItemView {
  [ SerializeField ]
  public Vector2 normal;
  [ SerializeField ]
  public Vector2 open;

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
    transform.Find("second").gameObject.SetActive(true);
  }

  private void Fold() {
    if ( null == rectTransfrom ) {
      rectTransfrom = transform as RectTransform;
    }
    Vector2 sizeDelta = rectTransfrom.sizeDelta;
    sizeDelta.y = normal.y;
    rectTransfrom.sizeDelta = sizeDelta;
    transform.Find("second").gameObject.SetActive(false);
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
      // The flag changes after resizing; setting it true also fires onSelected.
      vdata.selected = false;
    } else {
      Open ();
      vdata.selected = true;
    }
    dispacther.Invoke ( ListEvent.ON_RESIZE, vdata );
  }

  public override Vector2 GetItemSize( VirtualData < object > data ) {
    // A null entry counts as folded.
    if ( data == null || false == data.selected ) {
      return this.normal;
    } else {
      return this.open;
    }
  }
}
