// Stand-in for Plugin.MtAdmob (not served here): the ad service is not rebuilt, so the banner
// keeps its ad unit id and shows no ad.
namespace MarcTron.Plugin.Controls
{
    public class MTAdView : Xamarin.Forms.View
    {
        public string AdsId { get; set; }
    }
}
