using MyLife;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    // Shapes the menu scenes repeat: scroll lists, menu entries, row templates, list panels, bars, close buttons.
    public static class SceneParts
    {
        // "Scroll View" (ScrollRect) / "Viewport" / "Content"; returns the content.
        public static Transform Scroll(Transform parent, out ScrollRect scroll)
        {
            scroll = SceneKit.Add<ScrollRect>(SceneKit.Node("Scroll View", parent));
            var viewport = SceneKit.Node("Viewport", scroll.transform);
            var content = SceneKit.Node("Content", viewport.transform);
            scroll.viewport = viewport.GetComponent<RectTransform>();
            scroll.content = content.GetComponent<RectTransform>();
            return content.transform;
        }

        public static Transform Scroll(Transform parent)
        {
            return Scroll(parent, out _);
        }

        // A menu entry: Button with children "Text" and "Image".
        public static Button Entry(string name, Transform parent, string label, UnityAction onClick = null)
        {
            var button = SceneKit.Button(name, parent, label, onClick);
            SceneKit.Image("Image", button.transform);
            return button;
        }

        // An inactive row template: Button at the root, an "Icon" image when asked, and the named texts.
        public static GameObject Row(string name, Transform parent, bool icon, params string[] texts)
        {
            var row = SceneKit.Button(name, parent).gameObject;
            if (icon)
            {
                SceneKit.Image("Icon", row.transform);
            }
            foreach (var text in texts)
            {
                SceneKit.Label(text, row.transform);
            }
            row.SetActive(false);
            return row;
        }

        // A list panel's "Title" and "Scroll View", whose viewport holds the inactive row template; returns the template.
        public static GameObject ScrollList(Component panel, string title, out ScrollRect scroll, string row, bool icon, params string[] texts)
        {
            SceneKit.Label("Title", panel.transform, title);
            Scroll(panel.transform, out scroll);
            return Row(row, scroll.viewport, icon, texts);
        }

        // A bar under the given node: the "Text" label and the "Frame" (Image) holding the filled "Image"; returns the fill.
        public static Image Bar(Transform parent, string label)
        {
            SceneKit.Label("Text", parent, label);
            return SceneKit.Image("Image", SceneKit.Image("Frame", parent).transform);
        }

        public static Button Close(Panel panel, string label = "返回")
        {
            return SceneKit.Button("Close", panel.transform, label, panel.HidePanel);
        }

        public static T Find<T>(Transform canvas, string path) where T : Component
        {
            return canvas.Find(path).GetComponent<T>();
        }
    }
}
