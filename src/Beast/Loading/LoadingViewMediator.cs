/*
 * Reference-counts loading requests: each ShowLoading raises the counter and each HideLoading
 * lowers it. The overlay hides only when the counter reaches zero. For example, two shows and one
 * hide keep it visible.
 */
using Beast.Common;
using Beast.MVC;

namespace Beast.Loading {
	public class LoadingViewMediator : Mediator {
		[Inject]
		public LoadingView view { get; set; }
		[Inject]
		public LoadingModel model { get; set; }
		
		public override void OnRegister() {
				view.Hide();
				// Keeps the overlay alive across scene loads.
				DontDestroyOnLoad(view);
                dispatcher.AddListener(GlobalEvent.ShowLoading, ShowLoading);
				dispatcher.AddListener(GlobalEvent.HideLoading, HideLoading);
                dispatcher.AddListener(GlobalEvent.RemoveLoading, RemoveLoading);
			}

		private void ShowLoading(){
			model.counter ++;
			if(model.counter > 0){
				view.Show();
			}
        }

		private void HideLoading(){
			model.counter --;
			if(model.counter <= 0){
				// Clamps at zero, so extra hides cannot leave a negative count for later shows to
				// make up.
				model.counter = 0;
				view.Hide();
			}
		}

        /// <summary>
        /// Hides the overlay and resets the count, whatever is still open.
        /// </summary>
        private void RemoveLoading()
        {
            model.counter = 0;
            view.Hide();
        }
    }

}
