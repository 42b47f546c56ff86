/*
 * Rebuilds the Visitors page each time it is enabled: LoadReviews asks FirebaseManager for all
 * reviews and waits on its done flag. It then makes one row per review, adds each reviewer to the
 * player's seen list, shows the count and resets the new-visitor counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The Visitors page of the visitors panel: one row a review this week's visitors left (FirebaseManager.listVisitorReview).
public class PanelVisitorController : MonoBehaviour
{
    public GameObject visitorItemPrefab;
    public RectTransform content;
    public Text txtTotalVisitor;

    private readonly List<GameObject> rows = new List<GameObject>();

    private void OnEnable()
    {
        txtTotalVisitor.font = Singleton<FontManager>.Instance.GetFont(FontType.PoesenOne);
        StartCoroutine(LoadReviews());
    }

    IEnumerator LoadReviews()
    {
        FirebaseManager firebase = Singleton<FirebaseManager>.Instance;
        firebase.GetAllReview();
        // Checked once a frame until FirebaseManager reports the reviews are in.
        while (!firebase.isGetAllReviewDone)
        {
            yield return null;
        }
        // Clearing after the wait keeps old rows visible during the fetch and keeps repeated
        // enables from stacking duplicate rows.
        ClearAllReview();
        List<string> seen = PlayerDataManager.Instance.Current.listIdVisitorSeen;
        foreach (VisitorReview review in firebase.listVisitorReview)
        {
            GameObject row = Instantiate(visitorItemPrefab, content);
            row.transform.localScale = Vector3.one;
            row.GetComponent<FriendItemController>().LoadInfo(new FriendInfo(review));
            rows.Add(row);
            // Each id is added once, so the seen list grows only with new reviewers.
            if (!seen.Contains(review.getSocialId))
            {
                seen.Add(review.getSocialId);
            }
        }
        txtTotalVisitor.text = firebase.listVisitorReview.Count.ToString();
        firebase.numberOfNewVisitor = 0;
    }

    public void ClearAllReview()
    {
        foreach (GameObject row in rows)
        {
            Destroy(row);
        }
        rows.Clear();
        txtTotalVisitor.text = "0";
    }
}
