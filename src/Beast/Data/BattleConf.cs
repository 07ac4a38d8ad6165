/*
 * Loads the equipment, skill and buff tables from the Configs/BXlsSheet JSON text asset when
 * constructed.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Beast.Data
{
    public class BattleConf
    {
        public List<Equipment> Equipment;
        public List<Skill> Skill;
        public List<Buff> Buff;
        
        public BattleConf()
        {
            var file = Resources.Load("Configs/BXlsSheet") as TextAsset;
            var jsonString = file.text;
            // LitJson reads JSON decimals as double, and this importer lets them fill float
            // fields. The registration applies to JsonMapper globally.
            JsonMapper.RegisterImporter<double, float>(Convert.ToSingle);
            var conf = JsonMapper.ToObject<BXlsSheet>(jsonString);
            Buff = conf.Buff;
            Equipment = conf.Equipment;
            Skill = conf.Skill;
        }
    }
}
