using UnityEngine;
using UnityEngine.UI;
using Beast.Unity.UI;
using Beast.i18n;
using Beast.Common;

namespace Beast.Reinforcement
{
    public class MaterialDetailView : PopupView
    {
        public Image itemImage;//物品图标
        public Text nameTxt;//名称
        public Text desTxt;//效果描述
        public Text gradeTxt;//品阶
        public Text useTxt;//用途介绍

        [SerializeField]
        private Button closeBtn;

        public MaterialDetailView()
            : base()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(() =>
            {
                Hide(null, true);
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            closeBtn.onClick.RemoveAllListeners();
        }
        /// <summary>
        /// 设置终极材料的详细显示信息
        /// </summary>
        /// <param name="name">Name.名称</param>
        /// <param name="des">Effect describe.效果描述</param>
        /// <param name="icon">Image resource.图标</param>
        /// <param name="grade">Grade describe.阶级</param>
        /// <param name="use">Use describe.用途介绍</param>
        public void SetMaterial(string name, string des, string icon,string grade, string use)
        {
            itemImage.sprite = Resources.Load<Sprite>(Res.Items(icon));
            nameTxt.text = name.i18n();
            desTxt.text = des.i18n();
            gradeTxt.text = grade.i18n();
            useTxt.text = use.i18n();
        }
    }
}
