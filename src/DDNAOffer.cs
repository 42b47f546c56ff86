using System;
using UnityEngine;

// A targeted offer DeltaDNA served: its decision point, offer string (price_name_color_date_hours_n_items), art, end time and whether it was bought.
[Serializable]
public class DDNAOffer
{
    public string DecisionPoint;
    public string OfferString;
    public bool IsBought;
    public DateTime EndDate;
    public Texture2D Image;
}
