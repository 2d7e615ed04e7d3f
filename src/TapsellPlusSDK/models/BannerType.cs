/*
 * Banner size codes as plain int constants numbered 1 to 7, not an enum.
 */
namespace TapsellPlusSDK.models {
    public struct BannerType {
        public const int Banner320X50 = 1, Banner320X100 = 2, Banner250X250 = 3, Banner300X250 = 4, Banner468X60 = 5, Banner728X90 = 6, Banner160X600 = 7;
    }
}
