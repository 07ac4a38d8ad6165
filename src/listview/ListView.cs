namespace listview {
  /// <summary>
  /// ListView
  /// </summary>
  public class ListView : ListViewBase < object > { }
}
