/*
 * Base of the item views of IUListView lists: the list calls SetData with the item's datum.
 */
using UnityEngine;

namespace NSUListView
{
    public abstract class IUListItemView : MonoBehaviour
    {
        public abstract void SetData(object data);
    }
}
