/*
 * Downloads an XML app list from xmlFileLocation with a 10-second timeout and builds one
 * CrossPromotionItem child for each other app that has a link for the current platform and a
 * language entry in the current or default language. The children are laid out in columns, and
 * minX and maxX give the horizontal range that the scroll controller clamps the list to. Failures
 * go to onFailed when it is supplied, and to the log otherwise. Start runs Setup without callbacks
 * and records the starting x as maxX.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;

public class CrossPromotionController : MonoBehaviour
{
    private static CrossPromotionController _instance;
    /// <summary>
    /// Found lazily in the scene and cached; if none exists, an error is logged and null is
    /// returned.
    /// </summary>
    public static CrossPromotionController instance {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CrossPromotionController>();

                if (_instance == null)
                {
                    Debug.LogError("No instance of CrossPromotionController was found in this scene");
                }
            }

            return _instance;
        }
    }

    public GameObject crossPromotionItemPrefab;
    public List<CrossPromotionItem> items;

    public string xmlFileLocation;
    public string thisAppId;
    public string currentLanguage;
    public string defaultLanguage;
    [HideInInspector]
    public float minX;
    [HideInInspector]
    public float maxX;
    
    public bool emulateIOS;
    public bool emulateAndroid;
    
    private void Start()
    {
        Setup(null, null);
        // maxX is the list's resting x position; ArrangeChildren derives minX from it.
        maxX = transform.position.x;
    }

    public void Setup(Action onSuccess, Action<string> onFailed)
    {
        StartCoroutine(GetXmlFromWeb(onSuccess, onFailed));
    }

    private IEnumerator GetXmlFromWeb(Action onSuccess, Action<string> onFailed)
    {
        WWW www = new WWW(xmlFileLocation);
        float startTime = Time.time;
        float timeout = 10f;

        while (!www.isDone)
        {
            // On timeout the download is abandoned, so no items are built and ArrangeChildren is
            // not called.
            if (Time.time - startTime > timeout)
            {
                if (onFailed != null)
                {
                    onFailed("Timeout");
                }
                else
                {
                    Debug.LogWarning("Timeout");
                }
                yield break;
            }
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            if (onFailed != null)
            {
                onFailed(www.error);
            }
            else
            {
                Debug.LogWarning(www.error);
            }
        }
        else
        {
            string xmlString = www.text;
            // Drops any text before the first '<' so LoadXml sees the root element first; an index
            // of 0 or -1 leaves the string unchanged.
            int index = xmlString.IndexOf('<');
            if (index > 0)
            {
                xmlString = xmlString.Substring(index, xmlString.Length - index);
            }

            ProcessXml(xmlString, onSuccess, onFailed);
        }
    }

    private void ProcessXml(string xmlString, Action onSuccess, Action<string> onFailed)
    {
        try
        {
            Debug.Log(xmlString);
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xmlString);
            XmlNode firstChild = xmlDocument.DocumentElement;

            // Each child of the root is an app with an id attribute, link children tagged by
            // platform, and language children tagged by "la" that hold headline, description and
            // icon.
            foreach (XmlNode app in firstChild.ChildNodes)
            {
                string id = GetAttribute(app, "id");
                // Apps with no id, and this app itself, are skipped.
                if (id != string.Empty && id != thisAppId)
                {
                    List<XmlNode> appChildren = XmlNodeListToList(app.ChildNodes);
                    XmlNode link = appChildren.Find(n => { return n.Name == "link" && GetAttribute(n, "platform") == GetPlatformName(); } );
                    if (link == null)
                    {
                        continue;
                    }
                    // A missing entry for the current language falls back to defaultLanguage; the
                    // app is skipped if neither exists.
                    XmlNode language = appChildren.Find(n => { return n.Name == "language" && GetAttribute(n, "la") == currentLanguage; });

                    if(language == null)
                    {
                        language = appChildren.Find(n => { return n.Name == "language" && GetAttribute(n, "la") == defaultLanguage; });
                        if (language == null)
                        {
                            continue;
                        }
                    }

                    List<XmlNode> languageChildren = XmlNodeListToList(language.ChildNodes);
                    XmlNode headline = languageChildren.Find(n => { return n.Name == "headline"; });
                    XmlNode description = languageChildren.Find(n => { return n.Name == "description"; });
                    XmlNode icon = languageChildren.Find(n => { return n.Name == "icon"; });

                    // All three texts are required; an incomplete app is logged and skipped.
                    if (headline != null && description != null && icon != null)
                    {
                        GameObject g = Instantiate(crossPromotionItemPrefab) as GameObject;
                        // Parenting under this transform is what lets ArrangeChildren lay the tile
                        // out.
                        g.transform.parent = transform;
                        CrossPromotionItem item = g.GetComponent<CrossPromotionItem>();
                        item.link = link.InnerText;
                        item.headline = headline.InnerText;
                        item.description = description.InnerText;
                        item.iconLink = icon.InnerText;
                    }
                    else
                    {
                        Debug.Log(headline + ", " + description + ", " + icon);
                    }
                }
            }
            // Success is reported even when no item was built.
            if (onSuccess != null)
            {
                onSuccess();
            }
        }
        catch (Exception e)
        {
            if (onFailed != null)
            {
                onFailed(e.Message);
            }
            else
            {
                Debug.LogError(e.Message);
            }
        }
        // Runs after both success and an exception, so items built before a parse error are still
        // laid out.
        ArrangeChildren();
    }

    /// <summary>
    /// Fills columns top to bottom, four tiles each, with rows 2 units apart centred on 0 (y = 3,
    /// 1, -1, -3) and columns 7 units apart. For example, 5 tiles leave x at 1, so minX = maxX - 7.
    /// </summary>
    private void ArrangeChildren()
    {
        int tilesPerColumn = 4;
        float columnWidth = 7;
        float tileHeight = 2;

        int x = 0;
        int y = tilesPerColumn;
        // Every child transform is positioned, not only tiles created by ProcessXml.
        foreach (Transform t in transform)
        {
            y--;
            t.localPosition = new Vector3(x * columnWidth, y * tileHeight - ((tilesPerColumn - 1) * tileHeight * 0.5f), 0f);
            if (y == 0)
            {
                x++;
                y = tilesPerColumn;
            }
        }

        minX = maxX - x * columnWidth;
    }

    /// <summary>
    /// Returns RuntimePlatform names; the emulation flags override the real platform, and iOS is
    /// checked first.
    /// </summary>
    private string GetPlatformName()
    {
        if (emulateIOS)
        {
            return "IPhonePlayer";
        }
        if (emulateAndroid)
        {
            return "Android";
        }

        return Application.platform.ToString();
    }

    /// <summary>
    /// Returns an empty string when the attribute is missing, which the id check treats as having
    /// no id.
    /// </summary>
    private string GetAttribute(XmlNode node, string attribute)
    {
        if (node.Attributes != null && node.Attributes[attribute] != null)
        {
            return node.Attributes[attribute].Value;
        }

        return string.Empty;
    }

    private List<XmlNode> XmlNodeListToList(XmlNodeList xmlNodeList)
    {
        List<XmlNode> list = new List<XmlNode>();
        foreach (XmlNode node in xmlNodeList)
        {
            list.Add(node);
        }
        return list;
    }
}
