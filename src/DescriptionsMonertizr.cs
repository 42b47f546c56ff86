// The description shown under a Monetizr item (TEXT_MONERTIZR_DES_<NAME>).
public enum DescriptionsMonertizr
{
    Size,
    Color
}
