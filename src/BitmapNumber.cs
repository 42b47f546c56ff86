/*
 * Draws an integer as a centred row of digit sprites. InitDefault gathers the existing
 * SpriteRenderer children once. setValue adds renderers when the number has more digits than that,
 * places and tints the digits it uses, and hides the rest. The colour is kept in a field and
 * reapplied on every setValue, so setColor and fade carry over when the value changes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A number drawn with digit sprites (score pop-ups, level badge): one SpriteRenderer child
/// a digit, centred on the object.
/// </summary>
public class BitmapNumber : MonoBehaviour
{
    public Sprite[] digitSprites;
    public float digitWidth = 0.3f;
    public string sortingLayerName = "effect";
    public int sortingOrder = 110;

    /// <summary>
    /// This list only grows; renderers beyond the current digit count stay in it, inactive.
    /// </summary>
    private readonly List<SpriteRenderer> digits = new List<SpriteRenderer>();
    private Color color = Color.white;
    private bool inited;

    public void InitDefault()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        digits.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            SpriteRenderer sr = transform.GetChild(i).GetComponent<SpriteRenderer>();
            if (sr != null)
            {
                digits.Add(sr);
            }
        }
    }

    public void setValue(int number)
    {
        InitDefault();
        string text = number.ToString();
        while (digits.Count < text.Length)
        {
            GameObject go = new GameObject("digit" + digits.Count);
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sortingLayerName = sortingLayerName;
            sr.sortingOrder = sortingOrder;
            digits.Add(sr);
        }
        // For "123" with digitWidth 0.3, startX is -0.3, so the digits sit at -0.3, 0 and 0.3.
        float startX = -(text.Length - 1) * digitWidth / 2f;
        for (int i = 0; i < digits.Count; i++)
        {
            bool used = i < text.Length;
            digits[i].gameObject.SetActive(used);
            if (!used)
            {
                continue;
            }
            // A minus sign gives a value outside 0..9, so its renderer keeps its old sprite but is
            // still placed.
            int d = text[i] - '0';
            if (digitSprites != null && d >= 0 && d < digitSprites.Length)
            {
                digits[i].sprite = digitSprites[d];
            }
            digits[i].transform.localPosition = new Vector3(startX + i * digitWidth, 0f, 0f);
            digits[i].color = color;
        }
    }

    public void setColor(Color c)
    {
        color = c;
        for (int i = 0; i < digits.Count; i++)
        {
            digits[i].color = color;
        }
    }

    public void fade(float alpha)
    {
        // Only alpha changes, clamped to 0..1, for example 1.5 becomes 1.
        color.a = Mathf.Clamp(alpha, 0f, 1f);
        setColor(color);
    }
}
