/*
 * Stand-in for Unity's UI (UnityEngine.UI) and TextMesh Pro (TMPro): images, texts and buttons on a
 * canvas, and the raycaster that finds which of them lie under the pointer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Anything drawn on a canvas; a raycaster hits it inside its screen rectangle.
    public class Graphic : Behaviour
    {
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // Sits on a canvas's root object.
    public class GraphicRaycaster : Behaviour
    {
        // Adds the active graphics under the pointer, the topmost (the last drawn) first.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<RaycastResult> hits = new List<RaycastResult>();
            Collect(transform, eventData.position, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        static void Collect(Transform node, Vector2 point, List<RaycastResult> hits)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            Graphic graphic = node.GetComponent<Graphic>();
            Vector3 centre = node.position;
            Vector2 size = ((RectTransform)node).sizeDelta;
            if (graphic && graphic.enabled && Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2)
            {
                hits.Add(new RaycastResult { gameObject = node.gameObject });
            }
            foreach (Transform child in node.children)
            {
                Collect(child, point, hits);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public Color color;
    }
}
