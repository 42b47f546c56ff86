// What a featured shop entry is: a gift box, a toy, or neither (clothes, dogs).
public enum FeaturedType
{
    None,
    Box,
    Toy
}
