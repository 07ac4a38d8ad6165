/*
 * Base for components holding a serialized clip name, also run in edit mode.
 */
namespace Beast.Audio
{
	using UnityEngine;
	[ExecuteInEditMode]
	public abstract class AudioTrigger : MonoBehaviour
	{
		
		[SerializeField]
		protected string file;	

		protected AudioTrigger()
		{
		}
	}
	
}
