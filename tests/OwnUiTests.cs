using System.Linq;
using Beast.Common;
using Beast.Managers;
using Beast.Unity.UI;
using listview;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Beast.Tests
{
    [Collection("Engine")]
    public class OwnUiTests
    {
        class TestPopup : PopupView { }

        [Fact]
        public void PopupViewOpensUnderTheCanvasAndIsReusedAfterHide()
        {
            Engine.Reset();
            var canvas = new GameObject("Canvas");
            var go = new GameObject("TestPopup");
            new GameObject("content").transform.SetParent(go.transform);
            var view = go.AddComponent<TestPopup>();
            view.requiresContext = false;

            PopupManager.Instance.Popup(go);
            Assert.Same(canvas.transform, go.transform.parent);
            view.Hide();
            Assert.True(go.activeSelf);
            for (int i = 0; i < 5; i++) Engine.Frame(0.05f);
            Assert.False(go.activeSelf);
            Assert.Same(go, PopupManager.Instance.Popup("UI/TestPopup"));
            Assert.True(go.activeSelf);
        }

        [Fact]
        public void ListViewMakesOneItemPerDatumWithThatDatum()
        {
            Engine.Reset();
            var item = new GameObject("item", typeof(RectTransform), typeof(SimpleItemView));
            new GameObject("label", typeof(Text)).transform.SetParent(item.transform);
            (item.transform as RectTransform).sizeDelta = new Vector2(100, 50);
            var list = new GameObject("list", typeof(RectTransform)).AddComponent<ListView>();
            (list.transform as RectTransform).sizeDelta = new Vector2(100, 300);
            list.content = new GameObject("content", typeof(RectTransform)).transform as RectTransform;
            list.content.SetParent(list.transform);
            list.itemPrefab = item;
            list.layout = Layout.Vertical;

            list.SetData(new object[] { "a", "b", "c" });
            Assert.Equal(new[] { "a", "b", "c" }, list.content.GetComponentsInChildren<Text>().Select(t => t.text));
        }

        [Fact]
        public void ProgressBarKeepsItsValueFillWhileThePreviewFillShowsTheSecondValue()
        {
            Engine.Reset();
            var bar = Engine.LoadPrefabText("bar: Beast.ProgressBar").GetComponent<ProgressBar>();
            bar.SetValue(0.25f);
            bar.SetValue(bar.Value, 0.75f);
            Assert.Equal(0.25f, bar.transform.Find("fill").localScale.x);
            Assert.Equal(0.75f, bar.transform.Find("preview").localScale.x);
        }
    }
}
