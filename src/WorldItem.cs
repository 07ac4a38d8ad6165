/*
 * A sample curved carousel. WorldItem holds one entry's display data, CurveListItemView draws one
 * entry, and CurveListView tilts four pooled item views to page through a list. SetDatas supplies
 * the list and the start position. PageUp and PageDown move the position within bounds, tween each
 * view to a new angle with DOTween, hand it new data and update which arrows show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WorldItem
{
    public string name;
    public int quality;
    public bool completed;
    public string resource;

}


public class CurveListItemView : ICurveListItemView
{
    [SerializeField]
    Image quality;
    [SerializeField]
    public Image world;
    [SerializeField]
    Image complete;
    [SerializeField]
    Text txt;

    /// <summary>
    /// Both sprites are looked up in Resources by name, the quality sprite as quality followed by
    /// the number, and each is cloned with Instantiate before it is assigned.
    /// </summary>
    public void SetData(WorldItem data)
    {
        quality.sprite = Instantiate(Resources.Load<Sprite>("quality" + data.quality));
        complete.gameObject.SetActive(data.completed);
        world.sprite = Instantiate(Resources.Load<Sprite>(data.resource));
        txt.text = data.name;
    }

    public override void SetData(object data) { SetData((WorldItem)data); }


	public void Test(){
	}
    // Use this for initialization
    void Start()
    {
        // Clicking the world image fills the view with random data: resource 1 to 15 and quality 1
        // to 4, because integer Random.Range excludes its upper bound.
        world.gameObject.GetComponent<Button>().onClick.AddListener(delegate()
        {
            var wi = new WorldItem();
            wi.resource = UnityEngine.Random.Range(1, 16).ToString();
            wi.quality = UnityEngine.Random.Range(1, 5);
            wi.completed = UnityEngine.Random.Range(0, 2) > 0 ? true : false;
            SetData(wi);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/// <summary>
/// The carousel reaches its views through GetComponent of this type, so each prefab root needs a
/// subclass of it.
/// </summary>
public abstract class ICurveListItemView : MonoBehaviour
{
    public abstract void SetData(object data);
}

public class CurveListView : MonoBehaviour
{
    [SerializeField]
    GameObject prefab;
    [SerializeField]
    Button next;
    [SerializeField]
    Button prev;
    /// <summary>
    /// Four views are pooled; before each page turn the entering one is placed at plus or minus
    /// twice rotation.
    /// </summary>
    readonly int ITEM_RENDER_COUNT = 4;
    readonly int ITEM_DISPLAY_COUNT = 3;
    List<GameObject> _renders = new List<GameObject>();
    List<object> _ctrls = new List<object>();
    List<object> _datas;
    public Action<int> OnChange;
    int _count;
    int _pos = 0;
    [SerializeField]
    float rotation = 25;
    [SerializeField]
    float scale = 0.9f;
    [SerializeField]
    float duration;
    /// <summary>
    /// Target angles for five slots from left to right; the middle one at 0 degrees also has scale
    /// 1 in _scales. Paging up uses entries 1 to 4, paging down entries 3 down to 0.
    /// </summary>
    List<Quaternion> _rotations = new List<Quaternion>{
        Quaternion.Euler(0, 0, 50),
        Quaternion.Euler(0, 0, 25),
        Quaternion.Euler(0, 0, 0),
        Quaternion.Euler(0, 0, -25),
        Quaternion.Euler(0, 0, -50),
    };
    List<float> _scales = new List<float> { 0.7f, 0.7f, 1f, 0.7f, 0.7f };
    void Awake()
    {
        for (int i = 0; i < ITEM_RENDER_COUNT; i++)
        {
            var obj = Instantiate<GameObject>(prefab);
            var pos = obj.transform.localPosition;

            // SetParent keeps the world position by default, so the prefab's local position is
            // read before parenting and restored after.
            obj.transform.SetParent(this.gameObject.transform);
            obj.transform.localPosition = pos;
            _renders.Add(obj);
        }

        _count = _renders.Count;
        next.onClick.AddListener(PageDown);
        prev.onClick.AddListener(PageUp);
        Reset();

    }
    void Update()
    {

    }

    public void SetDatas(List<object> datas, int pos = 0)
    {
        _datas = datas;

        _count = datas.Count;
        _pos = pos;
        Refresh();

    }

    //逆时针，上一个; 顺时针，下一个项目
    public void PageUp()
    {
        // The rotation runs before _pos changes because TranslateRotation derives the entering
        // view from the old _pos.
        if (_pos > 0)
        {
            TranslateRotation(DIRECTION.PAGE_UP);
            _pos -= 1;
            OnChange.TryCall(_pos);
            Refresh();
        }

        UpdateButtons();
    }
    public void PageDown()
    {
        if (_pos < _count - 1)
        {

            TranslateRotation(DIRECTION.PAGE_DOWN);
            _pos += 1;
            OnChange.TryCall(_pos);
            Refresh();
        }

        UpdateButtons();
    }

    GameObject GetRender(DIRECTION direction)
    {
        //获取即将移动当中最上或者最下的容器
        var index = (_pos + ITEM_RENDER_COUNT - 1) % ITEM_RENDER_COUNT;
        // Example: _pos 0 gives index 3; with rotation 25 the view is turned to 50 degrees for
        // page up or to -50 for page down.
        var render = _renders[index];
        var angle = rotation * 2 * (direction == DIRECTION.PAGE_UP ? 1 : -1);
        render.transform.rotation = Quaternion.Euler(0, 0, angle);
        render.SetActive(true);
        return render;
    }

    public void Reset()
    {
        _pos = 0;
        UpdateButtons();
        for (int i = 0; i < ITEM_RENDER_COUNT; i++)
        {
            var render = _renders[(_pos + i) % ITEM_RENDER_COUNT];
            // With rotation 25, views 0 to 3 get 25, 0, -25 and -50 degrees; _pos is 0 here, so
            // view i takes slot i.
            var rotate = Quaternion.Euler(0, 0, rotation * (i - 1) * -1);
            Debug.Log(rotation * (i - 1) * -1);
            render.transform.rotation = rotate;
        }
    }


    //遍历转动，在此过程每个容器的索引都会往方向的反方向移动
    void TranslateRotation(DIRECTION direction)
    {
        var dir = direction == DIRECTION.PAGE_UP ? -1 : 1;
        var hid = (_pos + ITEM_RENDER_COUNT - 1) % ITEM_RENDER_COUNT;
        var rend = _renders[hid];
        var angle = rotation * 2 * (direction == DIRECTION.PAGE_UP ? 1 : -1);
        rend.transform.rotation = Quaternion.Euler(0, 0, angle);
        rend.SetActive(true);
        for (int i = 0; i < ITEM_RENDER_COUNT; i++)
        {
            // Trace for page down from _pos 0: hid is 3 and dir is 1, so i from 0 to 3 visits
            // views 3, 2, 1, 0 with ind 3, 2, 1, 0. Page up visits views 3, 0, 1, 2 with ind 1 to
            // 4. Slot 2 shows the new position, so slot ind shows the entry ind - 2 away from it,
            // if the list has one there.
            var index = (hid + ITEM_RENDER_COUNT - dir * i) % ITEM_RENDER_COUNT;
            var render = _renders[index];
            var ind = direction == DIRECTION.PAGE_UP ? (1 + i) : (_rotations.Count - 1 - 1 - i);
            //自旋转
            render.transform.DORotateQuaternion(_rotations[ind], duration);
            //数据轮转
            var at = _pos + dir + ind - 2;
            if (at >= 0 && at < _count) render.GetComponent<ICurveListItemView>().SetData(_datas[at]);
        }
    }

    void UpdateButtons()
    {
        // Both arrows hide for a list of zero or one entry; otherwise next shows before the last
        // entry and prev after the first.
        next.gameObject.SetActive(_count > 1 && _pos < _count - 1);
        prev.gameObject.SetActive(_count > 1 && _pos > 0);
    }

    void Refresh()
    {
    }

    private enum DIRECTION
    {
        NONE, PAGE_UP, PAGE_DOWN
    }
}
