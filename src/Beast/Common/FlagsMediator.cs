/*
 * Drives the flag picker, building one render entry per row of the TbFlag config sheet each time
 * it is shown. It marks the user's current flag as selected and passes the list to the view's
 * pagination. Picking an entry stores it in selectedFlag and clears the selection on the other
 * entries. OK hides the view and asks the user model to change flag only when a different flag was
 * picked.
 */
using System.Collections.Generic;
using Beast.Data;
using Beast.MVC;

namespace Beast.Common
{
    public class FlagsMediator : Mediator
    {
        [Inject]
        public FlagsView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        [Inject]
        public CfgService cfg { get; set; }

        private List<VoUserItem> items;

        private DataProfileItemRender selectedFlag;

        public override void OnRegister()
        {
            base.OnRegister();
            view.okBtn.onClick.AddListener(OnOK);
            dispatcher.AddListener(GlobalEvent.ShowFlags, ShowFlags);
            ShowFlags();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.okBtn.onClick.RemoveListener(OnOK);
            dispatcher.RemoveListener(GlobalEvent.ShowFlags, ShowFlags);
        }

        private void ShowFlags()
        {
            Initialize();
        }

        private void Initialize()
        {
            // A fresh list is built on every show, and each entry's selection handler captures
            // this list, so a handler only reaches entries from the same build.
            var list = new List<object>();
            var userFlag = user.profile.flag;
            CfgService._sheets.TbFlag.ForEach(
            flag =>
            {
                var renderData = new DataProfileItemRender();
                renderData.icon = flag.pictureNumber.ToString();
                renderData.select = flag.flagId == userFlag;
                renderData.id = flag.flagId;
                renderData.OnUpdateData += (selected) =>
                {
                    var selectedRenderData = selected as DataProfileItemRender;
                    selectedFlag = selectedRenderData;
                    list.ForEach(x => {
                        var item = x as DataProfileItemRender;

                        // The chosen entry is skipped, so its select value is not touched here;
                        // each other entry is cleared and told to redraw.
                        if (item.id != selectedRenderData.id)
                        {
                            item.select = false;
                            item.OnUpdateRender.TryCall(item);
                        }
                    });
                };
                list.Add(renderData);
            });
            view.pn.Initialized(list);
        }

        private void OnOK()
        {
            view.Hide();

            // With nothing picked, or the same id as the current flag, no change request is sent;
            // the view is hidden either way.
            if (selectedFlag != null && selectedFlag.id != user.profile.flag)
            {
                user.ChangeFlag(selectedFlag.id);
            }
        }
    }
}
