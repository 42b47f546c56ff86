using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The black overlay that dims the scene behind dialogs, effects and tutorials:
/// turnOn fades it in to MaxAlpha, maxOn to fully black, turnOff fades it out and hides it.
/// Works on a SpriteRenderer (board) or a UI Graphic (HUD canvas).
/// </summary>
public class BlackEffect : MonoBehaviour
{
    public float MaxAlpha = 0.7f;
    public float fadeDuration = 0.3f;

    private SpriteRenderer spriteRenderer;
    private Graphic graphic;
    private float alpha;
    private float targetAlpha;
    private bool inited;

    void Awake()
    {
        InitRenderer();
    }

    private void InitRenderer()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        spriteRenderer = GetComponent<SpriteRenderer>();
        graphic = GetComponent<Graphic>();
        alpha = 0f;
        targetAlpha = 0f;
        ApplyAlpha();
    }

    public void turnOn()
    {
        FadeTo(MaxAlpha);
    }

    public void maxOn()
    {
        FadeTo(1f);
    }

    public void turnOff()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        FadeTo(0f);
    }

    private void FadeTo(float value)
    {
        InitRenderer();
        targetAlpha = value;
        if (value > 0f && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (alpha != targetAlpha)
        {
            float step = fadeDuration > 0f ? Time.deltaTime / fadeDuration : 1f;
            alpha = Mathf.MoveTowards(alpha, targetAlpha, step);
            ApplyAlpha();
        }
        if (alpha <= 0f && targetAlpha <= 0f)
        {
            gameObject.SetActive(false);
        }
    }

    private void ApplyAlpha()
    {
        if (spriteRenderer != null)
        {
            Color c = spriteRenderer.color;
            c.a = alpha;
            spriteRenderer.color = c;
        }
        if (graphic != null)
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
    }
}
