/*
 * List cell for a record row with text fields and view and revenge buttons; SetData only writes
 * the received row object to the Unity console.
 */
using UnityEngine;
using NSUListView;
using UnityEngine.UI;

namespace Beast.Arena
{
    public class RecordRenderer : IUListItemView
    {
        public Text level;
        public Text userName;
        public Text grade;
        public Text time;
        public Button btnView;
        public Button btnRevenge;


        public override void SetData(object data)
        {
            UnityEngine.Debug.Log(data);
        }
    }
}
