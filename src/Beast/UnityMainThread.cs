/*
 * A MonoSingleton component that adds no members of its own.
 */
namespace Beast {
	using Beast.Unity;
	using UnityEngine;

	public class UnityMainThread : MonoSingleton<UnityMainThread> {

	}
}
