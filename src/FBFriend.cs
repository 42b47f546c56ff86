/*
 * Fills one friend row and keeps a shared send list in step with its check box. When a picture URL
 * exists, the picture downloads in the background.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// A friend row of DialogAskFriends: name, picture and a check that keeps the friend in the list the request goes to.
public class FBFriend : MonoBehaviour
{
    public Toggle Check;
    public Text txtName;
    public Image imgAvatar;
    public FBFriendData Data;

    public void Init(FBFriendData data, List<FBFriend> sendList)
    {
        Data = data;
        txtName.text = data.Name;
        txtName.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        // isOn is set before the listener is added, so this initial check leaves sendList
        // untouched.
        Check.isOn = true;
        Check.onValueChanged.AddListener(isOn =>
        {
            // Unchecking removes the row; rechecking adds it back only if it is absent.
            if (!isOn)
            {
                sendList.Remove(this);
            }
            else if (!sendList.Contains(this))
            {
                sendList.Add(this);
            }
        });
        if (!string.IsNullOrEmpty(data.PictureURL))
        {
            StartCoroutine(LoadPicture(data.PictureURL));
        }
    }

    IEnumerator LoadPicture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // If the download fails, the avatar keeps its default sprite.
        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            imgAvatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
