/*
 * Event payload for equipment level-up: the target equipment id plus material id and count lists
 * paired by index.
 */
using System.Collections.Generic;

namespace Beast.Reinforcement {
    public class EquipmentLevelUpData 
    {
        public int id;
        public List<int> materialIds;
        public List<int> materialNums;
    }
}
