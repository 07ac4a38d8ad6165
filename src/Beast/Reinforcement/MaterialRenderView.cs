using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Beast.Common;
using Beast.Data;

namespace Beast.Reinforcement
{
    public class DataMaterialRender {
        public VoUserItem vo;
        public int grade;
        public bool select;
        public int value = 0;
        public Action OnUpdatedData;
    }

    public class MaterialRenderView : NSUListView.IUListItemView
    {
        public Image itemImage;
        public List<GameObject> gradeMarks;
        public Text totalNumTxt;
        public Text curNumTxt;
        public GameObject add;
        public GameObject reduce;
        DataMaterialRender renderData;
        float delta = 0;//控制界面现实数据自增的权重
        private bool isAddUp = true;
        private bool isReduceUp = true;

        public override void SetData(object data)
        {
            renderData = data as DataMaterialRender;
            var item = CfgService._sheets.TbMaterial.Find(x => { return x.id == renderData.vo.itemId; });
            string icon = item.iconNumber;
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(icon));
            ChooseBg(renderData.grade);
            totalNumTxt.text = "x" + renderData.vo.amount;
            curNumTxt.text = renderData.value.ToString();
            #region 添加读条效果，每0.1秒加1个伤心，每长按1秒，增加权重1
            EventTriggerListener.Get(add).onDown = OnAddClickDown;
            EventTriggerListener.Get(add).onUp = OnAddClickUp;
            EventTriggerListener.Get(reduce).onDown = OnReduceClickDown;
            EventTriggerListener.Get(reduce).onUp = OnReduceClickUp;
            #endregion

        }

        void OnAddClickDown(GameObject go)
        {
            if (renderData.value < renderData.vo.amount)
            {
                isAddUp = false;
                renderData.value++;
                curNumTxt.text = renderData.value.ToString();
                delta = 0.5f;
                StartCoroutine(Add());
            }

        }

        void OnAddClickUp(GameObject go)
        {
            isAddUp = true;
        }

        void OnReduceClickDown(GameObject go)
        {
            if (renderData.value > 0)
            {
                isReduceUp = false;
                renderData.value--;
                curNumTxt.text = renderData.value.ToString();
                delta = 0.5f;
                StartCoroutine(Reduce());
            }

        }

        void OnReduceClickUp(GameObject go)
        {
            isReduceUp = true;
        }


        IEnumerator Add()
        {
            yield return new WaitForSeconds(0.1f);
            if (isAddUp)
            {
                OnValueChanged();
            }
            else
            {
                delta += 0.1f;
                int num = (int)delta;
                renderData.value = (renderData.value + num) >= renderData.vo.amount ? renderData.vo.amount : renderData.value + num;
                curNumTxt.text = renderData.value.ToString();
                StartCoroutine(Add());
            }
        }

        IEnumerator Reduce()
        {
            yield return new WaitForSeconds(0.1f);
            if (isReduceUp)
            {
                OnValueChanged();
            }
            else
            {
                delta += 0.1f;
                int num = (int)delta;
                renderData.value = (renderData.value - num) <= 0 ? 0 : renderData.value - num;
                curNumTxt.text = renderData.value.ToString();
                StartCoroutine(Reduce());
            }
        }

        private void OnValueChanged()
        {
            renderData.OnUpdatedData.TryCall();
        }

        private void ChooseBg(int grade)
        {
            for (int i = 0; i < gradeMarks.Count; i++)
            {
                gradeMarks[i].SetActive(i + 1 == grade);
            }
        }

        private Graphic GetBgGraphic(int grade)
        {
            return gradeMarks[grade - 1].GetComponent<Graphic>();
        }

        private void DrawSelectEffect(bool value)
        {
            itemImage.color = value ? Color.gray : Color.white;
            GetBgGraphic(renderData.grade).color = value ? Color.gray : Color.white;
        }
    }
}
