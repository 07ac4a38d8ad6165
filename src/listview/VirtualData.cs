/*
 * Wraps one list entry with its index, a validity flag and a selection state. Setting selected
 * from false to true invokes onSelected with this entry; deselecting, or setting true again,
 * raises nothing.
 */
using System;

namespace listview {

  /// <summary>
  /// 数据定义
  /// </summary>
  public class VirtualData < TData > {
    public bool valid;
    public int index;
    private bool _selected;
    /// <summary>
    /// 数据
    /// </summary>
    public TData data;
    public Action < VirtualData < TData >> onSelected;
    public bool selected {
      get {
        return this._selected;
      }
      set {
        var preValue = this._selected;
        this._selected = value;
        if ( preValue == false && value == true && this.onSelected != null ) {
          this.onSelected ( this );
        }
      }
    }

    public override string ToString () {
      return base.ToString () + string.Format ("index:{0},selected:{1},data:{2},valid:{3}", this.index, this.selected, this.data, this.valid );
    }
  }
}
