/*
 * Builds an ask-friends dialog with two tabs of Facebook friend rows: the FB tab lists invitable
 * friends and the FC tab lists the player's friends. Init sends one Graph request per tab. Each
 * callback parses the returned entries into data records, instantiates one row per record under
 * that tab's panel, and keeps two lists per tab: every created row, and the rows that are
 * currently selected. Select-all, search and tab switching all work on the active tab's pair of
 * lists. Sending collects the selected rows' IDs into one app request, and a successful request
 * closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

using Facebook.Unity;

public class DialogAskFriendBehaviour : Dialog
{
    public Text Titletxt;
    public Text SelectAllText;
    public Text SearchText;
    public Text SendRequestText;
    public Text FBFriendsText;
    public Text FCFriendsText;
    public InputField Search;
    public Toggle CheckAll;
    public Transform FBOn;
    public Transform FBOff;
    public Transform FCOn;
    public Transform FCOff;
    public Transform FBFriendsPanel;
    public Transform FCFriendsPanel;

    /// <summary>
    /// Parsed friend records for each tab; the Graph callbacks append to these and nothing clears
    /// them.
    /// </summary>
    List<FBFriendData> _FBFriendsData;
    List<FBFriendData> _FCFriendsData;

    /// <summary>
    /// Every row created for a tab, kept separately from the selection so that select-all and
    /// search can still reach rows that have been deselected.
    /// </summary>
    List<FBFriend> _FBFriendObjectList;
    List<FBFriend> _FCFriendObjectList;

    /// <summary>
    /// Rows selected for sending on each tab. CreateFriends adds every row it makes, so every
    /// friend starts selected. This list is also handed to each row's Init.
    /// </summary>
    List<FBFriend> _FBFriendSendList;
    List<FBFriend> _FCFriendSendList;

    [HideInInspector]
    public bool IsFBTab = true;

    /// <summary>
    /// Select-all toggle state for each tab, written back to the one shared CheckAll toggle when
    /// the tabs switch; it starts true to match the all-selected lists.
    /// </summary>
    bool FBTabCheckAll = true;
    bool FCTabCheckAll = true;

    protected override void Init()
    {
        base.Init();

        _FBFriendsData = new List<FBFriendData>();
        _FCFriendsData = new List<FBFriendData>();

        _FBFriendSendList = new List<FBFriend>();
        _FCFriendSendList = new List<FBFriend>();

        _FBFriendObjectList = new List<FBFriend>();
        _FCFriendObjectList = new List<FBFriend>();


        // Both loads are asynchronous and fill their tabs only when the callbacks arrive; when the
        // player is not logged in, neither request is made and both tabs stay empty.
        LoadFBFriends();
        LoadFCFriends();
    }

	protected override void OnEnable ()
	{
        base.OnEnable();
        AppManager.SafeSetText(Titletxt, Singleton<GameText>.Instance.TEXT_TITLE_ASK_FRIENDS);
        AppManager.SafeSetText(SelectAllText, Singleton<GameText>.Instance.TEXT_SELECT_ALL);
        AppManager.SafeSetText(SearchText, Singleton<GameText>.Instance.TEXT_SEARCH_BAR);
        AppManager.SafeSetText(SendRequestText, Singleton<GameText>.Instance.TEXT_BUTTON_SEND_REQUEST);
        AppManager.SafeSetText(FBFriendsText, Singleton<GameText>.Instance.TEXT_FB_FRIENDS_TAB);
        AppManager.SafeSetText(FCFriendsText, Singleton<GameText>.Instance.TEXT_FC_FRIENDS_TAB);

        Titletxt.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        SelectAllText.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        SearchText.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        SendRequestText.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        FBFriendsText.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        FCFriendsText.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
    }        

    private void LoadFCFriends()
    {
        if (FB.IsLoggedIn)
        {
            // At most 100 friends come back in one response, and no further page is requested.
            string query = "/me/friends?fields=id,name,picture.width(128).height(128)&limit=100";
            FB.API(query, HttpMethod.GET, GetFriendsCallBack);
        }
    }

    void GetFriendsCallBack(IGraphResult result)
    {
        // An error is dropped without feedback, so this tab just stays empty.
        if (result.Error != null)
        {
            return;
        }

        if (result.ResultDictionary.TryGetValue("data", out object list))
        {
            // The Facebook SDK's JSON parser returns arrays as List<object> whose items are
            // Dictionary<string, object>, which CacheFriends relies on.
            List<object> friendList = (List<object>)list;
            CacheFriends(friendList, _FCFriendsData);
            CreateFriends(_FCFriendsData, FCFriendsPanel, _FCFriendSendList);
            // Snapshot of the full row set taken while the send list still holds every row; later
            // changes to the selection do not shrink it.
            _FCFriendObjectList = new List<FBFriend>(_FCFriendSendList);
        }
    }

    private void LoadFBFriends()
    {
        if (FB.IsLoggedIn)
        {
            // The FB tab lists invitable friends, while LoadFCFriends queries the player's
            // friends.
            string query = "/me/invitable_friends?fields=id,name,picture.width(128).height(128)&limit=100";
            FB.API(query, HttpMethod.GET, GetInvitableFriendsCallback);
        }
    }

    void GetInvitableFriendsCallback(IGraphResult result)
    {
        if (result.Error != null)
        {
            return;
        }

        if (result.ResultDictionary.TryGetValue("data", out object list))
        {
            List<object> friendList = (List<object>)list;
            CacheFriends(friendList, _FBFriendsData);
            CreateFriends(_FBFriendsData, FBFriendsPanel, _FBFriendSendList);
            _FBFriendObjectList = new List<FBFriend>(_FBFriendSendList);
        }
    }

    private List<FBFriendData> SimulationFriend()
    {
        List<FBFriendData> simulation = new List<FBFriendData>();
        for (int i = 0; i < 50; i++)
        {
            FBFriendData data = new FBFriendData();
            data.ID = i.ToString();
            data.Name = "Friend " + i;
            data.PictureURL = null;
            simulation.Add(data);
        }
        return simulation;
    }

    void CacheFriends(List<object> friendList, List<FBFriendData> outDataList)
    {
        for (int i = 0; i < friendList.Count; i++)
        {
            // Each entry must carry "id" and "name" keys, because a missing key makes the
            // dictionary indexer throw.
            Dictionary<string, object> dictionary = friendList[i] as Dictionary<string, object>;
            FBFriendData friendData = new FBFriendData();
            friendData.ID = dictionary["id"] as string;
            friendData.Name = dictionary["name"] as string;
            friendData.DeserializePictureURL(dictionary);

            outDataList.Add(friendData);
        }
    }

    void CreateFriends(List<FBFriendData> friendList, Transform parentPanel, List<FBFriend> outSendList)
    {
        // The prefab is loaded once and then cloned for each record.
        UnityEngine.Object loadFriendObject = Resources.Load("prefabs/simulation/FBFriend");
        for (int i = 0; i < friendList.Count; i++) {
            GameObject obj = Instantiate(loadFriendObject) as GameObject;
            obj.GetComponent<FBFriend>().Init(friendList[i], outSendList);
            // SetParent without a second argument keeps the world transform, which changes the
            // local scale, so the scale is reset to 1 afterwards.
            obj.transform.SetParent(parentPanel);
            obj.transform.localScale = new Vector3(1f,1f,1f);
            outSendList.Add(obj.GetComponent<FBFriend>());
        }
        // Moves the panel back to the origin, at a depth of -2, after the rows are added.
        parentPanel.localPosition = new Vector3(0f,0f,-2f);
    }

    public void OnTouchSendRequest()
    {
        if (FB.IsLoggedIn)
        {
            // Only the active tab's selection is sent; the other tab's selection is left
            // untouched.
            if (IsFBTab)
                SendRequest(_FBFriendSendList, true);
            else
                SendRequest(_FCFriendSendList, false);
        }
    }


    private void SendRequest(List<FBFriend> sendList, bool isFBTab)
    {
        // The OnAskFriend event fires only when something is selected, but the app request below
        // is sent either way.
        if (sendList.Count > 0)
            (EventDispatcher.Instance as EventDispatcher).PostEvent(EventID.OnAskFriend);

        List<string> toIds = new List<string>();
        string title, message = string.Empty;

        if (IsFBTab)
        {
            title = Singleton<GameText>.Instance.TEXT_SEND_MESSAGE_INVITE;
            message = FBRequestType.INVITE.ToString();
        }
        else
        {
            title = Singleton<GameText>.Instance.TEXT_SEND_MESSAGE_ASKFOR;
            message = FBRequestType.ASKFOR.ToString();
        }

        // A localized text that is missing or empty would leave the request with no message, so a
        // fixed placeholder is used instead.
        if (string.IsNullOrEmpty(title))
            title = "MESSAGE IS NULL";

        for (int i = 0; i < sendList.Count; i++)
        {
            toIds.Add(sendList[i].Data.ID);
        }

        // Caps the recipients at 49 by removing randomly chosen IDs; for example, 60 selected IDs
        // give diff 11, so 11 random removals leave 49.
        if (toIds.Count > 49)
        {
            int diff = (toIds.Count - 49);
            for (int i = 0; i < diff; i++)
            {
                int random = UnityEngine.Random.Range(0, toIds.Count);
                toIds.RemoveAt(random);
            }
        }

        // In FB.AppRequest, the first argument is the message shown to the recipients, and the
        // request type name is passed in the data slot so that it comes back with the request.
        FB.AppRequest(title, toIds, null, null, null, message, null, SendRequestCallback);
    }

    void SendRequestCallback(IAppRequestResult result)
    {
        // A failed request leaves the dialog open so that the player can try again.
        if (result.Error != null)
        {
            return;
        }

        // Success is logged under a different analytics label for each tab, and then the dialog
        // closes.
        if (IsFBTab)
            Singleton<AnalyticManager>.Instance.SetAskFriendsEvent("INVITABLE_FRIEND");
        else
            Singleton<AnalyticManager>.Instance.SetAskFriendsEvent("FD_FRIEND");

        OnTouchCloseButton();
    }


    public void OnTouchSelectAll()
    {
        if (IsFBTab)
        {
            // The toggle's new value is saved for the tab before it is applied, so that switching
            // tabs can restore it.
            FBTabCheckAll = CheckAll.isOn;
            SelectAllList(FBTabCheckAll, _FBFriendObjectList, ref _FBFriendSendList);
        }
        else
        {
            FCTabCheckAll = CheckAll.isOn;
            SelectAllList(FCTabCheckAll, _FCFriendObjectList, ref _FCFriendSendList);
        }
    }

    private void SelectAllList(bool isCheckAll, List<FBFriend> objectList, ref List<FBFriend> sendList)
    {
        // Select-all rebuilds the selection from the full row list and ticks every row, including
        // rows hidden by a search.
        if (isCheckAll)
        {
            sendList.Clear();
            sendList.AddRange(objectList);
            foreach (FBFriend item in sendList)
            {
                item.Check.isOn = true;
            }
        }
        else
        {
            int countSendList = sendList.Count;
            for (int i = 0; i < countSendList; i++)
            {
                sendList[0].Check.isOn = false;
            }
            sendList.Clear();
        }
    }

    public void OnTouchFBTab()
    {
        FBOn.gameObject.SetActive(true);
        FBOff.gameObject.SetActive(false);
        FCOn.gameObject.SetActive(false);
        FCOff.gameObject.SetActive(true);
        FBFriendsPanel.transform.parent.gameObject.SetActive(true);
        FCFriendsPanel.transform.parent.gameObject.SetActive(false);

        IsFBTab = true;

        CheckAll.isOn = FBTabCheckAll;
    }

    public void OnTouchFCTab()
    {
        FBOn.gameObject.SetActive(false);
        FBOff.gameObject.SetActive(true);
        FCOn.gameObject.SetActive(true);
        FCOff.gameObject.SetActive(false);
        FBFriendsPanel.transform.parent.gameObject.SetActive(false);
        FCFriendsPanel.transform.parent.gameObject.SetActive(true);

        IsFBTab = false;

        CheckAll.isOn = FCTabCheckAll;
    }

    public override void OnTouchCloseButton()
    {
        // The dialog destroys itself once the hide animation is done. A pending end action takes
        // priority; otherwise control returns to the play dialog of whichever scene is active.
        hideWithAction(() =>
        {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
                return;
            }

            // Both simulation scenes go back to the simulation instance's play dialog, and every
            // other scene goes back to the game instance's.
            if (SceneManager.GetActiveScene().name == "State_Simulation" || SceneManager.GetActiveScene().name == "State_Simulation_II")
                MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPlay.enable();
            else MonoSingleton<GameInstanceBehaviour>.Instance.dialogPlay.enable();
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    public void SearchFriend()
    {
        // The name match is ordinal and case-sensitive, so "An" matches "Anna" but not "anna".
        // Rows that do not match are hidden and unticked, and rows that do match are shown without
        // changing their tick.
        if (!string.IsNullOrEmpty(Search.text))
        {
            if (IsFBTab)
            {
                for (int i = 0; i < _FBFriendObjectList.Count; i++)
                {
                    if (!_FBFriendObjectList[i].Data.Name.Contains(Search.text))
                    {
                        _FBFriendObjectList[i].Check.isOn = false;
                        _FBFriendObjectList[i].gameObject.SetActive(false);
                    }
                    else
                        _FBFriendObjectList[i].gameObject.SetActive(true);
                }
                return;
            } else
            {
                for (int i = 0; i < _FCFriendObjectList.Count; i++)
                {
                    if (!_FCFriendObjectList[i].Data.Name.Contains(Search.text))
                    {
                        _FCFriendObjectList[i].Check.isOn = false;
                        _FCFriendObjectList[i].gameObject.SetActive(false);
                    }
                    else
                        _FCFriendObjectList[i].gameObject.SetActive(true);
                }
                return;
            }
        }
        else
        {
            // When the search is cleared, every row with a non-empty name is shown and ticked
            // again.
            if (IsFBTab)
            {
                for (int i = 0; i < _FBFriendObjectList.Count; i++)
                {
                    if (_FBFriendObjectList[i].Data.Name != Search.text)
                    {
                        _FBFriendObjectList[i].Check.isOn = true;
                        _FBFriendObjectList[i].gameObject.SetActive(true);
                    }
                }
                return;
            }
            else
            {
                for (int i = 0; i < _FCFriendObjectList.Count; i++)
                {
                    if (_FCFriendObjectList[i].Data.Name != Search.text)
                    {
                        _FCFriendObjectList[i].Check.isOn = true;
                        _FCFriendObjectList[i].gameObject.SetActive(true);
                    }
                }
                return;
            }
        }
    }
}
