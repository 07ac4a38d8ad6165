/*
 * Reads tutorial step rows from the config sheet, filtered by part name, and tells whether the
 * user still has unfinished steps in each part. Completing a step dispatches an analytics event.
 * When the row's kid is nonzero, that kid is posted to the server before the caller's callback
 * runs. Skip posts every kind-1 step kid in one request, and the isOpen flag gates all four Has
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Beast.Common;
using Beast.Data;
using Beast.MVC;
using LitJson;

namespace Beast.Tutorial
{
    public class TutorialPart
    {
        public const string BATTLE = "battle";
        public const string COMICS = "comics";
        public const string WORLD = "world";
        public const string INCUBATOR = "Incubator";
    }

    public class TutorialModel : HttpModel
    {
        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public CfgService conf { get; set; }

        /// <summary>
        /// Private and only read in this class; when false, every Has check returns false.
        /// </summary>
        private bool isOpen = true;

        public bool HasTBattle()
        {
            if (!isOpen)
            {
                return false;
            }
            // True when some row has a positive kid that is not yet in the user's completed list;
            // rows with a kid of 0 or less never count.
            return GetBattleTutorialData().Any(x => x.kid > 0 && !userModel.tutorials.Contains(x.kid));
        }

        public bool HasTComics()
        {
            if (!isOpen)
            {
                return false;
            }
            return GetComicsTutorialData().Any(x => x.kid > 0 && !userModel.tutorials.Contains(x.kid));
        }

        public bool HasTWorld()
        {
            if (!isOpen)
            {
                return false;
            }
            return GetWorldTutorialData().Any(x => x.kid > 0 && !userModel.tutorials.Contains(x.kid));
        }

        public bool HasTIncubator()
        {
            if (!isOpen)
            {
                return false;
            }
            return GetIncubatorTutorialData().Any(x => x.kid > 0 && !userModel.tutorials.Contains(x.kid));
        }

        /// <summary>
        /// FindAll returns a new list in sheet order, which is why callers can index steps by
        /// position.
        /// </summary>
        public List<XlsTutorial> GetBattleTutorialData()
        {
            return conf.sheets.TbTutorial.FindAll(x => x.part == TutorialPart.BATTLE);
        }

        public List<XlsTutorial> GetComicsTutorialData()
        {
            return conf.sheets.TbTutorial.FindAll(x => x.part == TutorialPart.COMICS);
        }

        public List<XlsTutorial> GetWorldTutorialData()
        {
            return conf.sheets.TbTutorial.FindAll(x => x.part == TutorialPart.WORLD);
        }

        public List<XlsTutorial> GetIncubatorTutorialData()
        {
            return conf.sheets.TbTutorial.FindAll(x => x.part == TutorialPart.INCUBATOR);
        }

        /// <summary>
        /// An unknown id reports true without firing an event. A row whose kid is 0 only fires the
        /// analytics event and reports true without a server call.
        /// </summary>
        public void Done(int id, Action<bool> callback)
        {
            XlsTutorial step = conf.sheets.TbTutorial.Find(x => x.id == id);
            if (step != null)
            {
                var data = new DataFirebase();
                data.type = "tutorial";
                // For example, version 2 and id 15 give the event name "tutorial_v2_15".
                data.name = "tutorial_v" + step.version + "_" + step.id;
                dispatcher.Dispatch(GlobalEvent.Firebase, data);
                if (step.kid != 0)
                {
                    Commit(step.kid, callback);
                }
                else
                {
                    callback(true);
                }

            }
            else
            {
                callback(true);
            }
        }

        /// <summary>
        /// Marks every kind-1 step with a positive kid as done in one request; an error dispatches
        /// offline, while success only logs.
        /// </summary>
        public void Skip()
        {
            List<int> ids = conf.sheets.TbTutorial.FindAll(x => x.kid > 0 && x.kind == 1)
                    .ConvertAll(x => x.kid);
            StringBuilder strBuilder = new StringBuilder();
            var count = ids.Count;
            // Joins the kids with commas, so kids 3, 5 and 8 give "3,5,8", with the last kid added
            // after the loop and no trailing comma.
            if (count > 1)
            {
                for (int j = 0; j < count - 1; j++)
                {
                    strBuilder.Append(ids[j].ToString());
                    strBuilder.Append(',');
                }
            }
            strBuilder.Append(ids[count - 1].ToString());

            WWWForm param = new WWWForm();
            param.Add("id_list", strBuilder.ToString());
            http.Post("16001", param, false)
                .Success((x) =>
                {
                    Debug.LogWarning("commit finish");

                })
                .Error((x) =>
                {
                    dispatcher.Dispatch(GlobalEvent.OffLine);
                });
        }

        /// <summary>
        /// Posts a single kid; on error the callback receives false first, and offline is
        /// dispatched after it.
        /// </summary>
        public void Commit(int kid, Action<bool> callback)
        {
            WWWForm param = new WWWForm();
            param.Add("id_list", kid);
            http.Post("16001", param, false)
                .Success((x) =>
                {
                    callback(true);
                })
                .Error((x) =>
                {
                    callback(false);
                    dispatcher.Dispatch(GlobalEvent.OffLine);
                });
        }
    }
}
