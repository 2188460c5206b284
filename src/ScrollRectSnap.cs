/*
 * Holds a scroll panel and the rect transforms of its items.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollRectSnap : MonoBehaviour
{
    public RectTransform panel;
    public List<RectTransform> items = new List<RectTransform>();
}
