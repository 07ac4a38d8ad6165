/*
 * Concrete list view over untyped data, built on ListViewDSBase.
 */
namespace listview {
  public class ListViewDS : ListViewDSBase < object > { }
}
