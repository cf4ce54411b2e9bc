// Stand-in for Google Mobile Ads' native template ad: an empty ad.
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd { }
}
