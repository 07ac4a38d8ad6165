using UnityEngine;
using Beast.Common;

namespace Beast.Reinforcement
{
    public class MaterialDetailViewMediator : Beast.MVC.Mediator
    {
        bool registered;
        public MaterialDetailViewMediator()
            : base()
        {

        }

        [Inject]
        public MaterialDetailView view { set; get; }

        [Inject]
        public MaterialModel model { set; get; }

        public override void OnRegister()
        {
            base.OnRegister();
            registered = true;
            InitView();

        }

        void OnEnable()
        {
            if (registered)
            {
                InitView();
            }
        }

        /// <summary>
        /// 初始化视图，用传出来的值来区分不同种类的终极材料的
        /// </summary>
        private void InitView()
        {

            var item = CfgService._sheets.TbMaterial.Find(x => { return x.id == model.SelectedMaterial.itemId; });
            view.SetMaterial(
                item.materialName,
                item.materialDescribe,
                item.iconNumber,
                item.materialGradeDescribe,
                item.materialUsesDescribe);


        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
    }
}
