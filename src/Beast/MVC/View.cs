/*
 * A base view for Strange event views. It finds its context by walking up the Transform hierarchy
 * and offers simple show and hide methods plus registration hooks.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Beast.MVC
{
	public class View : EventView
	{
        /// <summary>
        /// Optional hooks run by OnRegister and OnRemove; when one is null, nothing is called.
        /// </summary>
        public Action OnRegisterCallback;
        public Action OnRemoveCallback;

		public View()
		{
		}

        /// <summary>
        /// The base version only activates the GameObject.
        /// </summary>
        public virtual void Show(Action callback = null, bool tween = true)
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide(Action callback = null, bool tween = true)
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Climbs from the view's parent, not its own GameObject, through at most 100 ancestors,
        /// looking for this namespace's ContextView. C# resolves that name to Beast.MVC before the
        /// imported Strange type. When adding, a context takes the view only if its mediation
        /// binder has a binding for the view's concrete type; otherwise the climb goes on to outer
        /// contexts. When removing, the first context found takes the view.
        /// </summary>
        protected override void bubbleToContext(MonoBehaviour view, bool toAdd, bool finalTry)
        {
			int loopCatch = 0;
			Transform currentTransform = view.gameObject.transform;

			while (currentTransform.parent != null)
			{ //if we bubble up through the entire hierarchy without getting to Top, throw an error
				if (loopCatch == 100)
				{
					break;
				}

				currentTransform = currentTransform.parent;
				ContextView bindingCheck = currentTransform.gameObject.GetComponent<ContextView>();

				if (bindingCheck != null)
				{
					strange.extensions.context.api.IContext context = bindingCheck.context;

					if (context != null)
					{
						if (toAdd)
						{
							if ((context as strange.extensions.context.impl.MVCSContext).mediationBinder.GetBinding(view.GetType()) != null)
							{
								context.AddView(view);
								registeredWithContext = true;
								return;
							}
						}
						else
						{
							context.RemoveView(view);
							return;
						}
					}
				}

				loopCatch++;
			}

			// When no context was found, a view that requires one goes to Context.firstContext on
			// its final try, with no binding check. It throws only if firstContext is also null.
			// In every other case the method returns without registering the view.
			if (requiresContext && finalTry)
			{
				//There is no context on this display object. Uh-oh.
				if (strange.extensions.context.impl.Context.firstContext != null)
				{
					strange.extensions.context.impl.Context.firstContext.AddView(view);
					registeredWithContext = true;
					return;
				}

				string message;

				if (loopCatch == 100)
				{
					message = "A view couldn't find a context. Loop limit reached.";
				}
				else
				{
					message = "A view was added with no context. Views must be added into the hierarchy of their ContextView lest all hell break loose.";
				}

				message += "\nView: " + view.ToString();

				throw new strange.extensions.mediation.impl.MediationException(message, strange.extensions.mediation.api.MediationExceptionType.NO_CONTEXT);
			}
		}

        /// <summary>
        /// An override should call base so that OnRegisterCallback still fires.
        /// </summary>
        public virtual void OnRegister()
        {
            if (OnRegisterCallback != null)
                OnRegisterCallback();
        }

        public virtual void OnRemove()
        {
            if (OnRemoveCallback != null)
                OnRemoveCallback();
        }
    }
}
