/*
 * Single-method contract for a cell view that takes its data as an object.
 */
namespace Beast.Common
{
    public interface IPaginationCellView
    {
        void SetData(object data);
    }
}
