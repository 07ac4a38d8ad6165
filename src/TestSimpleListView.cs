/*
 * Example driver that finds the list view on its own object, logs every list event, and fills the
 * list once at start with 0 to 9 zero entries.
 */
using UnityEngine;
using UnityEngine.UI;
using listview;

public class TestSimpleListView : MonoBehaviour {
  private IListView < object > listView;

  // Event
  public Button btnRefresh;
  public Button btnClear;


  void Start () {
    this.listView = GetComponent < IListView < object >>();
    this.listView.dispatcher.AddListener (
    ( type, data ) => {
      // The first value is the event type, not an index.
      Debug.Log ( string.Format ( "click->index{0} data->{1}", type, data ) );
    } );
    this.UpdateListData();
  }

  private void UpdateListData() {
    int count = Random.Range ( 0, 10 );
    var lstData = new object[ count ];
    for ( int i = 0; i < count; i ++ ) {
      lstData [ i ] = 0;
    }
    this.listView.SetData ( lstData );
  }

  void Update() {
  }
}
