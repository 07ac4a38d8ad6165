/*
 * Item view that shows its data as text in the first child Text.
 */
using UnityEngine;
using UnityEngine.UI;
using listview;

public class SimpleItemView : ItemView {
  protected override void SetData (object data) {
    base.SetData ( data );
    this.GetComponentInChildren < Text>().text = data.ToString ();
  }
}
