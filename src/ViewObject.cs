/*
 * Shows a value as a row of UI icons under Mesto, each icon using either the filled HpPrefab
 * sprite or the InactivePrefab sprite. SetLayoutParams sets the icon size and spacing, Init builds
 * CountObjects icons with those sizes, and Set moves the fill index one icon at a time so that
 * only the changed icons are touched. The field value is the index of the last filled icon, or -1
 * when none is filled.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class ViewObject : MonoBehaviour
{
    public Sprite HpPrefab;
    public Sprite InactivePrefab;
    public RectTransform Mesto;
    public float minHeight;
    public float minWidth;
    public int value;
    public int CountObjects = 0;
    List<UnityEngine.UI.Image> images = new List<UnityEngine.UI.Image>();

    public float spacing = -24f;

    /// <summary>
    /// Инициализация полупрозрачных значков
    /// </summary>
    /// <param name="countObjects"></param>
    public void Init(float countObjects)
    {
        ClearElements();
        CountObjects = (int)countObjects;
        for (int i = 0; i < CountObjects; i++)
        {
            GameObject gm = new GameObject();
            gm.name = "element" + i;
            gm.AddComponent<UnityEngine.UI.Image>().sprite = InactivePrefab;

            var ls = gm.AddComponent<UnityEngine.UI.LayoutElement>();
            ls.minHeight = minHeight;
            ls.minWidth = minWidth;

            gm.transform.SetParent(Mesto);

            gm.transform.localScale = Vector2.one;
            gm.transform.localRotation = Quaternion.identity;
            gm.transform.localPosition = Vector3.zero;

            images.Add(gm.GetComponent<UnityEngine.UI.Image>());
        }
        // Marks every new icon as filled so that Set(0) walks all of them back to inactive and
        // leaves value at -1. An empty row skips it, as Set would only build the row again.
        value = images.Count - 1;
        if (images.Count > 0)
            Set(0);
    }
    public void SetLayoutParams(float height, float width, float space)
    {
        minHeight = height;
        minWidth = width;
        this.spacing = space;
        // Requires a HorizontalLayoutGroup on this object. The size takes effect only for icons
        // built by a later Init.
        GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().spacing = spacing;
    }

    /// <summary>
    /// Заполняем фоновые элементы
    /// </summary>
    /// <param name="amount"></param>
    public void Set(float amount)
    {
        // With no icons yet, the row is built with amount icons and then filled below.
        if (images.Count == 0)
        {
            Init(amount);
        }

        // Amounts round up, so 2.3 fills three icons. value+1 is the filled count; for example,
        // with value 2, Set(3) returns at once.
        int b = Mathf.CeilToInt(amount);
        if (value + 1 == b)
            return;

        if (value >= b)
        {
            // Emptying walks down from the last filled icon. For example, value 4 and amount 2
            // grey indices 4, 3 and 2, leaving value 1.
            while (value >= b)
            {
                images[value].sprite = InactivePrefab;
                value--;
            }
        }
        else
        {
            // Filling walks up. For example, value 1 and amount 4 fill indices 2 and 3, leaving
            // value 3.
            while (value < b - 1)
            {
                value++;
                images[value].sprite = HpPrefab;
            }
        }
    }

    /// <summary>
    /// Очищает панель
    /// </summary>
    public void ClearElements()
    {
        if (images.Count > 0)
        {
            // Destroys the children of this object's own transform. Destroy is deferred to the end
            // of the frame, so childCount doesn't shrink during the loop.
            RectTransform rt = transform as RectTransform;
            for (int i = 1; i < rt.childCount + 1; i++)
            {
                Transform child = rt.GetChild(i - 1);
                Destroy(child.gameObject);
            }
            images.Clear();
        }
    }
}
