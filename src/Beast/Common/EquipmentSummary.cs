/*
 * The equipment summary beside the equipment detail in EquipmentSelectView: the same level text and
 * progress bar, so it is that component under the name the view looks for.
 */
namespace Beast.Common
{
    public class EquipmentSummary : EquipmentDetail
    {
    }
}
