/*
 * Tracks the selected material by id. On every read it resolves that id in a newly built list of
 * equipment upgrade materials followed by hero evolve materials.
 */
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.MVC;

namespace Beast.Reinforcement {
  public class MaterialModel : Model {

    [Inject]
    public UserModel user { get; set; }

    public int SelectedMaterialId { get; set; }

    public VoUserItem SelectedMaterial { get { 
        var list = new List<VoUserItem>(user.equipmentUpgradeMaterials); 
        list.AddRange(user.heroEvolveMaterials);
        return list.IdOf( SelectedMaterialId); } }
  }
}
