/*
 * Runs the scripted first battle. Once the battle starts it locks the board's touch and shows the
 * first unfinished step of TbTutorial's battle part. Finishing a step (a click on the overlay)
 * plays the step's move on the board through the grid's simulate events, as written in its
 * needData ("swap:row,col,Orientation" or "tap:row,col"; empty for a message), and commits the
 * step (16001). After the last step the board is the player's again and the overlay goes.
 */
using System;
using UnityEngine;
using Beast.Battle;
using Beast.Common;
using Beast.Data;
using Beast.Geom;
using Beast.MVC;

namespace Beast.Tutorial
{
    public class TutorialBattleMediator : Mediator
    {
        [Inject]
        public TutorialModel tutorialModel { get; set; }

        [Inject]
        public UserModel userModel { get; set; }

        [Inject]
        public TutorialBattleView view { get; set; }

        public override void OnRegister()
        {
            view.IsEnabled = false;
            view.onComplete.AddListener(OnComplete);
            dispatcher.AddListener(GameEvent.GameStart, OnGameStart);
            dispatcher.AddListener(GlobalEvent.HttpError, OnError);
        }

        public override void OnRemove()
        {
            view.onComplete.RemoveListener(OnComplete);
            dispatcher.RemoveListener(GameEvent.GameStart, OnGameStart);
            dispatcher.RemoveListener(GlobalEvent.HttpError, OnError);
        }

        private void OnError()
        {
            gameObject.SetActive(false);
            Destroy(gameObject, 0.1f);
            dispatcher.Dispatch(GlobalEvent.OffLine);
        }

        private void OnGameStart()
        {
            dispatcher.Dispatch(GridEvent.TouchLock);
            var steps = tutorialModel.GetBattleTutorialData();
            view.nextStep = Math.Max(0, steps.FindIndex(x => x.kid <= 0 || !userModel.tutorials.Contains(x.kid)));
            view.IsEnabled = true;
            view.ShowNext();
        }

        private void OnComplete(int stepIndex)
        {
            var steps = tutorialModel.GetBattleTutorialData();
            if (stepIndex < 0 || stepIndex >= steps.Count)
            {
                return;
            }
            Play(steps[stepIndex].needData);
            tutorialModel.Done(steps[stepIndex].id, (ok) =>
            {
                view.IsEnabled = ok;
            });
            if (stepIndex == steps.Count - 1)
            {
                dispatcher.Dispatch(GridEvent.TouchUnlock);
                view.IsEnabled = false;
                view.Hide();
            }
        }

        private void Play(string needData)
        {
            if (string.IsNullOrEmpty(needData))
            {
                return;
            }
            var parts = needData.Split(':', ',');
            var input = new GridInputData { row = int.Parse(parts[1]), col = int.Parse(parts[2]), orientation = Orientation2D.Origin };
            if (parts[0] == "swap")
            {
                input.orientation = (Orientation2D)Enum.Parse(typeof(Orientation2D), parts[3]);
                dispatcher.Dispatch(GridEvent.SimulateSwap, input);
            }
            else if (parts[0] == "tap")
            {
                dispatcher.Dispatch(GridEvent.SimulateTap, input);
            }
        }
    }
}
