using System;
using System.Collections.Generic;
using Beast.Common;
using Beast.Data;
using Beast.Unity;
using UnityEngine;

namespace Beast.Common
{
    /// <summary>
    /// Avatar picker popup. It builds one render entry per owned avatar, sorted by itemId, and
    /// marks the one matching the profile as selected. A per-entry callback deselects every other
    /// entry, so only one stays selected. OK hides the popup and calls ChangePhoto only when the
    /// picked avatar differs from the current one. The list is rebuilt on register and on each
    /// ShowItems event.
    /// </summary>
    internal class ItemsMediator : MVC.Mediator
    {
        [Inject]
        public ItemsView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        /// <summary>
        /// Last entry chosen in the list; OnOK reads it to decide whether to change the photo.
        /// </summary>
        private DataProfileItemRender selectedAvatar;

        public override void OnRegister()
        {
            base.OnRegister();
            view.okBtn.onClick.AddListener(OnOK);
            dispatcher.AddListener(GlobalEvent.ShowItems, OnShowItemsView);
            OnShowItemsView();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.okBtn.onClick.RemoveListener(OnOK);
            dispatcher.RemoveListener(GlobalEvent.ShowItems, OnShowItemsView);
        }

        private void OnShowItemsView()
        {
            Initialize();
        }

        private void Initialize()
        {
            List<System.Object> list = new List<System.Object>();
            int userAvatar = user.profile.avatar;
            List<VoUserItem> avatars = user.avatars;
            // Sorts the user model's own list in place, so the stored order changes too.
            avatars.Sort((a, b) => a.itemId - b.itemId);
            avatars.ForEach(vo => {
                DataProfileItemRender data = new DataProfileItemRender();
                data.id = vo.itemId;
                XlsAvatar xls = CfgService._sheets.TbAvatar.Find(x => x.id == vo.itemId);
                // Avatars missing from TbAvatar get an empty icon and are never marked selected.
                data.icon = xls == null ? string.Empty : xls.iconNumber.ToString();
                data.select = xls != null && xls.id == userAvatar;
                
                // Fires when this entry is picked. It records the selection and tells every other
                // entry to clear its selected state and redraw.
                data.OnUpdateData += (System.Object selected) => {
                    DataProfileItemRender selectedRenderData = selected as DataProfileItemRender;
                    selectedAvatar = selectedRenderData;
                    list.ForEach(x => {
                        DataProfileItemRender item = x as DataProfileItemRender;
                        if (item.id != selectedRenderData.id) {
                            item.select = false;
                            item.OnUpdateRender.TryCall(item);
                        }
                    });
                };
                
                list.Add(data);
            });
            // Hands the built list to the pagination, starting at page 0.
            this.view.pn.Initialized(list, 0);
        }

        private void OnOK()
        {
            view.Hide(null, true);
            if (selectedAvatar != null && user.profile.avatar != selectedAvatar.id)
            {
                user.ChangePhoto(selectedAvatar.id);
            }
        }
    }
}
