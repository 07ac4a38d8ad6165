/*
 * Item view for untyped data whose SetData does nothing.
 */
using UnityEngine;

namespace listview {
  public class ItemView : IListItemView < object > {
    protected override void SetData ( object data ) {
    }

    public override void OnDestroy() {
      base.OnDestroy();
    }
  }
}
