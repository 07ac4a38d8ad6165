/*
 * Sends inbox requests through the inherited http client and reports the results as inbox and
 * global events. Reads, claims and unread marking all work from the mail list held in the user
 * model. Claims parse the awards from the response's display section into globalModel.rewards and
 * may open the reward popup. SetUnread and GetMails post without handling the reply here.
 */
using UnityEngine;
using System.Collections.Generic;
using Beast.MVC;
using strange.extensions.dispatcher.api;
using Beast.Common;
using strange.extensions.signal.impl;
using LitJson;
using Beast.Data;

namespace Beast.Inbox
{
    public class InboxModel : HttpModel
    {
        [Inject]
        public GlobalModel globalModel { get; set; }

        [Inject]
        public UserModel user { get; set; }

        public void SetUnread()
        {
            // Ids of mails with status 1 are joined with commas; for example, ids 5 and 9 give
            // "5,9". Nothing is sent when the list is empty.
            var ids = new List<string>();
            user.userMails.ForEach(x =>
            {
                if (x.status == 1)
                {
                    ids.Add(x.id.ToString());
                }
            });
            if (ids.Count > 0)
            {
                WWWForm form = new WWWForm();
                form.Add("mail_id_list", string.Join(",", ids.ToArray()));
                http.Post("06001", form, false);
            }
        }

        public void Read(int id)
        {
            WWWForm form = new WWWForm();
            form.Add("mail_id", id);
            http.Post("06002", form, false).
                Success(res =>
                {
                    if (Success(res))
                    {
                        dispatcher.Dispatch(InboxEvent.ReadSuccess);
                    }
                    else
                    {
                        dispatcher.Dispatch(InboxEvent.ReadFailed);
                    }
                });
        }

        public void Claim(int id)
        {
            // The type is read before posting so the reply handler can branch on it. The id must
            // exist in user.userMails, because Find yields null otherwise.
            var type = user.userMails.Find(x => x.id == id).type;
            WWWForm form = new WWWForm();
            form.Add("mail_id", id);
            http.Post("06005", form, false).
                Success(res =>
                {
                    // Type 3 and above goes through award handling, while a successful claim of a
                    // lower type only raises InboxEvent.ClaimSuccess.
                    if (Success(res) && type >= 3)
                    {
                        List<VoUserItem> awards = new List<VoUserItem>();
                        // Each award entry is converted to a VoUserItem; an empty array leaves the
                        // list empty.
                        var datas = res["display"]["awards"];
                        if (datas.Count > 0)
                        {
                            foreach (JsonData item in datas)
                            {
                                awards.Add(item.ToObject<VoUserItem>());
                            }
                        }
                        // The rewards replace any earlier list even when empty, but the popup
                        // opens only when there is at least one award.
                        globalModel.rewards = awards;
                        if (awards.Count > 0)
                        {
                            dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                        }
                        dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
                        dispatcher.Dispatch(InboxEvent.ClaimSuccess);

                    }
                    else if (Success(res))
                    {
                        dispatcher.Dispatch(InboxEvent.ClaimSuccess);
                    }
                    else
                    {
                        dispatcher.Dispatch(InboxEvent.ClaimFailed);
                    }
                });
        }

        public void ClaimAll()
        {
            var ids = new List<string>();
            user.userMails.ForEach(x =>
            {
                // Only mails of type 3 whose status is not 4 are listed. With none, the form
                // carries an empty string.
                if (x.type == 3 && x.status != 4)
                {
                    ids.Add(x.id.ToString());
                }
            });
            WWWForm form = new WWWForm();
            form.Add("mail_id_list", string.Join(",", ids.ToArray()));
            http.Post("06003", form, false).
                Success(res =>
                {
                    if (Success(res))
                    {
                        List<VoUserItem> awards = new List<VoUserItem>();
                        var datas = res["display"]["awards"];
                        if (datas.Count > 0)
                        {
                            foreach (JsonData item in datas)
                            {
                                awards.Add(item.ToObject<VoUserItem>());
                            }
                        }
                        globalModel.rewards = awards;
                        // Unlike Claim, this opens the reward popup even when the award list is
                        // empty.
                        dispatcher.Dispatch(GlobalEvent.UIPopup, "UI/RewardView");
                        dispatcher.Dispatch(GlobalEvent.ClaimSuccess);
                        dispatcher.Dispatch(InboxEvent.ClaimAllSuccess);
                    }
                    else
                    {
                        dispatcher.Dispatch(InboxEvent.ClaimAllFailed);
                    }
                });
        }

        public void GetMails()
        {
            // Posts with no form. The mediator waits for GlobalEvent.UserUpdateMails rather than
            // handling a reply here.
            http.Post("06004", null, false);
        }
    }
}
