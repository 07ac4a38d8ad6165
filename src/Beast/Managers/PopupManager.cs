/*
 * Shows interface panels under a canvas and hides them again, keeping at most one hidden instance
 * per panel name for reuse. Popup by resource path reuses the instance stored under the path's
 * file name, and otherwise loads and instantiates the prefab. Popup with an object reparents it
 * and restores its local layout. It then brings the panel to the front, activates it and marks its
 * name slot as in use by storing null there. Hide attaches a DisableTrigger, so Return runs once
 * when the object is next disabled, and then passes the object to the popup transform's Hide.
 * Return either stores the object back into its slot or destroys it.
 */
using System.Collections.Generic;
using System.IO;
using Beast.Parttern;
using Beast.Triggers;
using UnityEngine;

namespace Beast.Managers
{
  public class PopupManager
  {

    public static readonly PopupManager Instance = new PopupManager();
    /// <summary>
    /// Panel name to its hidden, reusable instance. A null value means the name is known but
    /// nothing is cached, for example while the panel is shown. A missing key makes Return destroy
    /// the object.
    /// </summary>
    Dictionary<string, GameObject> uiDict = new Dictionary<string, GameObject>();
    private PopupManager()
    {

    }
    private IPopupTransform _pop;
    /// <summary>
    /// Created on first read, so a DefaultPopupTransform is used unless _pop was assigned; the
    /// setter is private.
    /// </summary>
    private IPopupTransform pop
    {
      set { _pop = value; }
      get
      {
        if (_pop == null)
        {
          _pop = new DefaultPopupTransform();
        }
        return _pop;
      }
    }

    private Transform _canvas;
    /// <summary>
    /// Found by the name "Canvas" on first use and then cached. GameObject.Find returns null when
    /// no active object has that name, and reading .transform then throws.
    /// </summary>
    Transform canvas
    {
      get
      {
        if (_canvas == null)
        {
          _canvas = GameObject.Find("Canvas").transform;
        }
        return _canvas;
      }
    }
    public GameObject Popup(GameObject go, Transform parent)
    {
      // SetParent keeps the world pose by default and so rewrites local scale, position and rect
      // offsets; saving them first lets the panel keep its authored layout under the new parent.
      var scale = go.transform.localScale;
      var position = go.transform.localPosition;
      var rect = go.GetComponent<RectTransform>();
      var offsetmax = rect != null ? rect.offsetMax : Vector2.zero;
      var offsetmin = rect != null ? rect.offsetMin : Vector2.zero;

      go.transform.SetParent(parent ?? canvas);
      go.transform.localScale = scale;
      go.transform.localPosition = position;
      // Last sibling is drawn on top of the other children.
      go.transform.SetAsLastSibling();
      go.SetActive(true);

      if (rect != null)
      {
        rect.offsetMax = offsetmax;
        rect.offsetMin = offsetmin;
      }

      // Null marks the slot as shown. While it stays null, another Popup by path for this name
      // instantiates a second copy.
      if (uiDict.ContainsKey(go.name))
      {
        uiDict[go.name] = null;
      }
      else
      {
        uiDict.Add(go.name, null);
      }
      pop.Popup(go);
      return go;

    }

    public GameObject Popup(string uiType, Transform parent)
    {
      // The key is the last path segment, e.g. "UI/RankPopup" gives "RankPopup". The new object is
      // renamed to it so Return can find the slot through go.name.
      string name = Path.GetFileName(uiType);
      GameObject go;
      uiDict.TryGetValue(name, out go);

      if (go == null)
      {
        go = GameObject.Instantiate(Resources.Load<GameObject>(uiType));
        go.name = name;
      }

      return Popup(go, parent);
    }
    public GameObject Popup(string uiType)
    {

      return Popup(uiType, canvas);
    }
    public GameObject Popup(GameObject go)
    {
      return Popup(go, canvas);
    }

    public void Hide(GameObject go)
    {
      if (go == null)
      {
        return;
      }
      // The trigger runs Return once on the next disable and then removes itself; each Hide call
      // adds a separate trigger.
      go.AddComponent<Beast.Triggers.DisableTrigger>().AddOnce(() => { Return(go); });
      pop.Hide(go);
    }

    public void Hide(GameObject go, bool isCache)
    {
      if (go == null)
      {
        return;
      }
      // With isCache false the object is destroyed on disable rather than offered back to the
      // cache.
      if (isCache)
      {
        go.AddComponent<DisableTrigger>().AddOnce(() => { Return(go); });
      }
      else
      {
        go.AddComponent<DisableTrigger>().AddOnce(() => { GameObject.Destroy(go); });
      }
      pop.Hide(go);
    }

    public void Hide(string uiType)
    {
      // Looks up the shown panel under the path's file name, as Popup by path named it, and does
      // nothing when that name was never shown or no such panel is active.
      string name = Path.GetFileName(uiType);
      GameObject go = uiDict.ContainsKey(name) ? GameObject.Find(name) : null;
      if (go != null)
      {
        Hide(go);
      }
    }


    /// <summary>
    /// Keeps the first returned instance per known name; any other instance, or one whose name was
    /// never registered, is destroyed.
    /// </summary>
    void Return(GameObject go)
    {
      if (go == null)
      {
        return;
      }
      string name = go.name;
      // Deactivated before caching, so a stored instance is always inactive until Popup
      // reactivates it.
      go.SetActive(false);

      GameObject cache;
      uiDict.TryGetValue(name, out cache);

      if (cache == null)
      {
        if (uiDict.ContainsKey(name))
        {
          uiDict[name] = go;
        }
        else
        {
          GameObject.Destroy(go);
        }
      }
      else if (go != cache)
      {
        GameObject.Destroy(go);
      }
    }
  }
}
