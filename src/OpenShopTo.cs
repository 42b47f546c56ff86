// Where the shop opens: a section of the simulation shop (Cats, Gift, Offer, Diamond, Coin; Toy and Monetizr tabs) or of the match-3 shop (Match3*).
public enum OpenShopTo
{
    None,
    Cats,
    Gift,
    Offer,
    Diamond,
    Coin,
    Toy,
    Monetizr,
    Match3Angle,
    Match3Diamonds,
    Match3Coin,
    Match3CatGallob,
    Match3CatPaw
}
