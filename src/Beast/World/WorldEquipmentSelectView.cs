/*
 * Gives the world equipment picker its own view type, inheriting all behaviour from
 * EquipmentSelectView.
 */
using UnityEngine;
using Beast.Unity.UI;
using UnityEngine.UI;
using Beast.MVC;
using Beast.Common;

namespace Beast.World
{
    public class WorldEquipmentSelectView : EquipmentSelectView
    {
    }
}
