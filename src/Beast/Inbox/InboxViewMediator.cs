/*
 * Builds the inbox list from the user's mails and rebuilds rows after reads and claims. On
 * register it either fills the list at once or, when there is new mail, requests the mail list and
 * fills it on the next GlobalEvent.UserUpdateMails. Row events arrive through the list data
 * source: "Select" sends a read and "Claim" sends a claim. Both store the mail id in handleMailId
 * so the success handler knows which row to rebuild, and claim-all stores its ids in handleMailIds
 * for the same purpose.
 */
using Beast.MVC;
using Beast.Common;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using System;
using UnityEngine;
using Beast.Utils;

namespace Beast.Inbox
{
    public class InboxViewMediator : Mediator
    {
        [Inject]
        public InboxView view { get; set; }

        [Inject]
        public UserModel user { get; set; }

        /// <summary>
        /// Row data in the order given to the list; row indexes for UpdateItem are looked up here.
        /// </summary>
        List<object> _mails;

        /// <summary>
        /// Id of the last mail sent for a read or claim, read by HandleMailSuccess, so only the
        /// latest request is tracked.
        /// </summary>
        int handleMailId;
        /// <summary>
        /// Ids gathered by OnClaimAll; this stays null until the first claim-all.
        /// </summary>
        List<int> handleMailIds;
        public override void OnRegister()
        {
            base.OnRegister();
            // With new mail, Init waits for the refreshed list; otherwise the user model's current
            // list is used directly.
            if (user.newMailNum > 0)
            {
                dispatcher.Dispatch(InboxEvent.GetMails);
                dispatcher.AddListener(GlobalEvent.UserUpdateMails, Init);
            }
            else
            {
                Init();
            }

            dispatcher.AddListener(InboxEvent.ReadSuccess, HandleMailSuccess);
            dispatcher.AddListener(InboxEvent.ClaimSuccess, HandleMailSuccess);
            dispatcher.AddListener(InboxEvent.ClaimAllSuccess, HandleAllMailSuccess);
            view.listDS.dispatcher.AddListener(OnInvoke);

            view.close.AddListener(OnClose);
            view.claimAll.AddListener(OnClaimAll);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            view.listDS.dispatcher.RemoveAllListeners();
            dispatcher.RemoveListener(InboxEvent.ReadSuccess, HandleMailSuccess);
            dispatcher.RemoveListener(InboxEvent.ClaimSuccess, HandleMailSuccess);
            dispatcher.RemoveListener(InboxEvent.ClaimAllSuccess, HandleAllMailSuccess);
        }

        void Init()
        {
            // Removing itself makes Init fire once per registration, so later mail updates do not
            // rebuild the list. When Init was called directly there is nothing to remove.
            dispatcher.RemoveListener(GlobalEvent.UserUpdateMails, Init);

            List<object> mails = new List<object>();
            user.userMails.ForEach(mail =>
            {
                DataInboxItemRender dataInbox = new DataInboxItemRender();
                dataInbox.id = mail.id;
                dataInbox.title = mail.title;
                dataInbox.status = mail.status;
                // The date shows the first ten characters of sentAt, so sentAt must be at least
                // ten characters long or Substring throws.
                dataInbox.date = mail.sentAt.Substring(0, 10);
                if (TimeUtils.Expired(mail.expiredAt))
                {
                    dataInbox.valid = "Expired";
                }
                else
                {
                    dataInbox.valid = "Valid time:" + ValidTime(mail.expiredAt);
                }

                dataInbox.detail = new DataInboxDetailItemRender();
                dataInbox.detail.des = mail.content;
                dataInbox.detail.items = new List<Data.ShowItemData>();
                dataInbox.detail.type = mail.type;
                dataInbox.detail.status = mail.status;
                mail.itemList.ForEach(x =>
                {
                    var info = new Data.ShowItemData();
                    // Each item id is converted to display data, and only the amount is taken from
                    // the mail item.
                    info = x.itemId.ItemIdToShowItem();
                    info.amount = x.amount;
                    dataInbox.detail.items.Add(info);
                });
                mails.Add(dataInbox);
            });
            this._mails = mails;
            view.listDS.SetData(mails);
        }

        /// <summary>
        /// Rebuilds the row for handleMailId from the updated user model, using the same mapping as
        /// Init, then replaces that row in the list.
        /// </summary>
        void HandleMailSuccess()
        {
            user.userMails.ForEach(mail =>
            {
                if (mail.id == handleMailId)
                {
                    DataInboxItemRender dataInbox = new DataInboxItemRender();
                    dataInbox.id = mail.id;
                    dataInbox.title = mail.title;
                    dataInbox.status = mail.status;
                    dataInbox.date = mail.sentAt.Substring(0, 10);
                    if (TimeUtils.Expired(mail.expiredAt))
                    {
                        dataInbox.valid = "Expired";
                    }
                    else
                    {
                        dataInbox.valid = "Valid time:" + ValidTime(mail.expiredAt);
                    }

                    dataInbox.detail = new DataInboxDetailItemRender();
                    dataInbox.detail.des = mail.content;
                    dataInbox.detail.items = new List<Data.ShowItemData>();
                    dataInbox.detail.type = mail.type;
                    dataInbox.detail.status = mail.status;
                    mail.itemList.ForEach(x =>
                    {
                        var info = new Data.ShowItemData();
                        info = x.itemId.ItemIdToShowItem();
                        info.amount = x.amount;
                        dataInbox.detail.items.Add(info);
                    });
                    // The loop keeps the last matching position; if no row matches, index stays 0.
                    var index = 0;
                    for (int i = 0; i < _mails.Count; i++)
                    {
                        if((_mails[i] as DataInboxItemRender).id == handleMailId)
                        {
                            index = i;
                        }
                    }
                    view.listDS.UpdateItem(index, dataInbox);
                }
            });
        }

        /// <summary>
        /// Repeats the same rebuild for each mail whose id OnClaimAll gathered, updating each row
        /// in place.
        /// </summary>
        void HandleAllMailSuccess()
        {
            user.userMails.ForEach(mail =>
            {
                if (handleMailIds.Contains(mail.id))
                {
                    DataInboxItemRender dataInbox = new DataInboxItemRender();
                    dataInbox.id = mail.id;
                    dataInbox.title = mail.title;
                    dataInbox.status = mail.status;
                    dataInbox.date = mail.sentAt.Substring(0, 10);
                    if (TimeUtils.Expired(mail.expiredAt))
                    {
                        dataInbox.valid = "Expired";
                    }
                    else
                    {
                        dataInbox.valid = "Valid time:" + ValidTime(mail.expiredAt);
                    }
                    dataInbox.detail = new DataInboxDetailItemRender();
                    dataInbox.detail.des = mail.content;
                    dataInbox.detail.items = new List<Data.ShowItemData>();
                    dataInbox.detail.type = mail.type;
                    dataInbox.detail.status = mail.status;
                    mail.itemList.ForEach(x =>
                    {
                        var info = new Data.ShowItemData();
                        info = x.itemId.ItemIdToShowItem();
                        info.amount = x.amount;
                        dataInbox.detail.items.Add(info);
                    });
                    var index = 0;
                    for (int i = 0; i < _mails.Count; i++)
                    {
                        if ((_mails[i] as DataInboxItemRender).id == mail.id)
                        {
                            index = i;
                        }
                    }
                    view.listDS.UpdateItem(index, dataInbox);
                }
            });
        }

        /// <summary>
        /// For both events the data must be a boxed int mail id; other event names are ignored.
        /// </summary>
        void OnInvoke(string evt,object data)
        {
            if(evt == "Select")
            {
                handleMailId = (int)data;
                dispatcher.Dispatch(InboxEvent.Read, data);
            }
            if(evt == "Claim")
            {
                handleMailId = (int)data;
                OnClaim((int)data);
            }
        }
        void OnClose()
        {

        }

        void OnClaim(int id)
        {
            dispatcher.Dispatch(InboxEvent.Claim, id);
        }

        /// <summary>
        /// Gathers unclaimed mails of type 3 or above. With none, a "No mail!" notification is
        /// shown and no request is made.
        /// </summary>
        void OnClaimAll()
        {
            handleMailIds = new List<int>();
            user.userMails.ForEach(mail =>
            {
                if (mail.type >= 3 && mail.status != 4)
                {
                    handleMailIds.Add(mail.id);
                }
            });
            if(handleMailIds.Count > 0)
            {
                dispatcher.Dispatch(InboxEvent.ClaimAll);
            }
            else
            {
                dispatcher.Dispatch(GlobalEvent.Notification, "No mail!");
            }
        }

        /// <summary>
        /// Shows only the largest whole unit of time left, truncated. For example, 30 hours gives
        /// TotalDays 1.25 and so "1 day", 5.9 hours gives "5 hours", and 90 minutes gives "1 hour".
        /// Below one hour it counts minutes, and any value under 2 uses the singular, so 0 gives "0
        /// minute".
        /// </summary>
        string ValidTime(string expireAt)
        {
            var time = TimeUtils.Offset(expireAt);
            if (time.TotalDays >= 1)
            {
                var i = (int)time.TotalDays;
                return i > 1 ? i + " days" : i + " day";
            }
            if (time.TotalHours >= 1)
            {
                var i = (int)time.TotalHours;
                return i > 1 ? i + " hours" : i + " hour";
            }
            {
                var i = (int)time.TotalMinutes;
                return i > 1 ? i + " minutes" : i + " minute";
            }
        }
    }
}
