/*
 * Holds the hero and fragment grid lists that HeroFragmenMediator fills and listens to.
 */
using UnityEngine;
using Beast.MVC;
using Beast.Common;

namespace Beast.Home
{
    public class HeroFragmentView : View
    {
        public NSUListView.UGridListView heroListView;
        public NSUListView.UGridListView fragmentListView;
    }


}
