/*
 * Called by GameScene.Build while the canvas root is still inactive, so this panel is fully
 * assembled before any link step runs or the root is activated.
 */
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
            // The "Person" row template, with its icon and "Text" label, sits in the viewport
            // rather than the content, so it stays hidden and outside the scrolling list.
            var person = ScrollList(relationship, "人际关系", out var scroll, "Person", true, "Text");
            // The relationship bar goes under an "EasySlider" child of the template, so each
            // copied row carries its own bar.
            Bar(SceneKit.Node("EasySlider", person.transform).transform, "关系");
            Row("Function", scroll.viewport, true, "Text");

            // These two buttons go into the content, so they show as live rows; only Adoption gets
            // a click handler here.
            SceneKit.Image("Icon", SceneKit.Button("Date", scroll.content, "相亲").transform);
            SceneKit.Image("Icon", SceneKit.Button("Adoption", scroll.content, "领养", relationship.ShowAdoptDialog).transform);
            Close(relationship);
        }
    }
}
