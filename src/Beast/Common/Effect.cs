/*
 * Two effect modes: None (0, the default value) and Normal (1).
 */
namespace Beast.Common
{
    public enum Effect
    {
        None,
        Normal
    }
}
