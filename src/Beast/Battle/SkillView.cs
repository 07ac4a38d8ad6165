/*
 * Plays a skill's visual effect. An instance keyed by the skill's effect name is taken from the
 * shared BattleAssetUtil pool, placed at this view's origin, mirrored for the right side and
 * played with its sound. A coroutine returns it to the pool one second later.
 */
using System.Collections;
using UnityEngine;
using Beast.MVC;
using Beast.Data;
using Beast.Unity;
using Beast.Audio;

namespace Beast.Battle
{
    public class SkillView : View
    {
        [Inject]
        public BattleAssetUtil assetsUtil { get; set; }
        [Inject]
        public BattleConf bconf { get; set; }

        private GameObject GetObj(Skill skill)
        {
            string name = skill.effectsSkillNumber;
            return assetsUtil.Create(name);
        }

        private void Recycle(GameObject go)
        {
            go.SetActive(false);
            assetsUtil.Recycle(go);
        }

        public void SKillPerfromance(int group, Skill skill)
        {
            // The effect name "none" means the skill has no visual, and in that case no sound
            // plays either.
            if (skill.effectsSkillNumber != "none")
            {
                GameObject obj = GetObj(skill);
                obj.transform.SetParent(transform);
                // An x scale of -1 mirrors the effect for any group other than LEFT.
                obj.transform.localScale = new Vector3(
                    group == GroupUtils.LEFT ? 1 : -1, 1, 1);
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(true);

                //音效
                if (!string.IsNullOrEmpty(skill.sound))
                {
                    MonoSingleton<AudioManager>.Instance.Sfx.Play("Audios/" + skill.sound);
                }
                
                StartCoroutine(Play(obj));
            }
        }

        private IEnumerator Play(GameObject go)
        {
            yield return new WaitForSeconds(1);
            if (go != null)
            {
                Recycle(go);
            }
        }
    }
}
