/*
 * Shows one promoted app tile. On Start it downloads the icon from iconLink with a 10-second
 * timeout, then shows the headline and, if the download worked, the icon as a sprite. Its text
 * fields are filled by CrossPromotionController right after instantiation, before Start runs.
 * Clicking only logs the link.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class CrossPromotionItem : MonoBehaviour
{
    private Clickable _clickable;
    /// <summary>
    /// Uses the existing Clickable or adds one, so the tile can always receive clicks.
    /// </summary>
    public Clickable clickable
    {
        get
        {
            if(_clickable == null)
            {
                _clickable = GetComponent<Clickable>();
                if(_clickable == null)
                {
                    _clickable = gameObject.AddComponent<Clickable>();
                }
            }

            return _clickable;
        }
    }

    public string headline;
    public string description;
    public string link;
    public string iconLink;
    public Texture2D icon;

    public SpriteRenderer guiIcon;
    public TextMesh guiLabel;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GetIcon());
        clickable.interAct += OnClick;
    }

    private void OnClick(MouseTouchState mouseTouchState, ref bool used)
    {
        Debug.Log("Goto: " + link);
    }

    private IEnumerator GetIcon()
    {
        WWW www = new WWW(iconLink);
        float startTime = Time.time;
        float timeout = 10f;

        while (!www.isDone)
        {
            // On timeout the headline is still shown, just without an icon.
            if (Time.time - startTime > timeout)
            {
                SetupChildren();
                yield break;
            }
            yield return null;
        }

        // A failed download leaves icon null, and SetupChildren then skips the sprite.
        if (string.IsNullOrEmpty(www.error))
        {
            icon = www.texture;
        }
        
        SetupChildren();
    }

    private void SetupChildren()
    {
        guiLabel.text = headline;
        if (icon != null)
        {
            // The sprite covers the whole texture with a centred pivot.
            guiIcon.sprite = Sprite.Create(icon, new Rect(0f, 0f, icon.width, icon.height), new Vector2(0.5f, 0.5f));
        }
    }
}
