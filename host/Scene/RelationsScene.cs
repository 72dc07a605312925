using System.Collections.Generic;
using MyLife;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
    // The relationships panel: one row per relative, built from the "Person" template, and the date and adoption rows.
    public static class RelationsScene
    {
        public static void Build(Transform canvas)
        {
            var relationship = SceneKit.Panel<RelationshipPanel>("RelationshipPanel", canvas);
            SceneKit.Set(relationship, "VenueplaceList", new List<string>());
            SceneKit.Label("Title", relationship.transform, "人际关系");
            var content = Scroll(relationship.transform, out var scroll);

            var person = Row("Person", scroll.viewport, true, "Text");
            var slider = SceneKit.Node("EasySlider", person.transform);
            SceneKit.Label("Text", slider.transform, "关系");
            SceneKit.Image("Image", SceneKit.Image("Frame", slider.transform).transform);
            Row("Function", scroll.viewport, true, "Text");

            SceneKit.Image("Icon", SceneKit.Button("Date", content, "相亲").transform);
            SceneKit.Image("Icon", SceneKit.Button("Adoption", content, "领养", relationship.ShowAdoptDialog).transform);
            Close(relationship);
        }

        public static void Link(Transform canvas)
        {
        }
    }
}
