/*
 * Creates a LoginContext for this view when the Login scene loads.
 */
using UnityEngine;
using Beast.MVC;

namespace Beast.Login
{
	public class LoginBootstrap : ContextView
	{
		void Awake()
		{
			context = new LoginContext(this);
		}
	}
}
