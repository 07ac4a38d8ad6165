using System;
using System.Collections.Generic;
using UnityEngine;

namespace Beast.World
{
    /// <summary>
    /// One stage row of the world's stage list; OnSelect and OnSend are called by its renderer.
    /// </summary>
    public class DataStage
    {
        public int id;
        public string name;
        public bool isBossStage;
        public bool isLock = true;
        public bool isNewComplete;
        public bool isNewUnlock;
        public int star;
        public int newGotStar;
        public Action<DataStage> OnSelect;
        public Action<List<Vector3>> OnSend;
    }
}
