/*
 * Two-argument event of a type name and a payload, with the click, change and resize type names.
 */
using UnityEngine;
using UnityEngine.Events;

namespace listview {
  public class ListEvent : UnityEvent < string , object > {
    public const string ON_CLICK = "onClick";
    public const string ON_CHANGE = "onChange";
    public const string ON_RESIZE = "onResize";
  }
}
