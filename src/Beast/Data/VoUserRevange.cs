/*
 * Box record with ids, rank, status and updated, plus a revenge record holding an attacker flag,
 * both win counts, an end time, the enemy profile and boxes.
 */
using System.Collections.Generic;

namespace Beast.Data
{

    public class VoBox
    {
        public int id;
        public int boxId;
        public int rank;
        public int status;
        public int updated;
    }

    public class VoUserRevange : AbstractPropUser
    {
        public bool attackerFlag;
        public int attackerWinCount;
        public int defenderWinCount;
        public string endAt;
        public VoUserProfile enemyInfo;
        public List<VoBox> boxes;
    }
}
