using Xamarin.Forms;
using Pellavan.Sylemex;

namespace EkthesiEkfrasi
{
    /// <summary>
    /// The app's colours, fonts and e-learning address (a placeholder: the real one is not known).
    /// </summary>
    public class EkthesiEkfrasiConfig : SylemexConfig
    {
        public override Color AppColor => Color.FromHex("#1B5E8C");
        public override Color ButtonTextColor => Color.White;
        public override Color PageBackgroundColor => Color.White;
        public override Color ListSeperatorColor => Color.FromHex("#D0D8E0");
        public override Color TextColor => Color.FromHex("#333333");
        public override Color TextSelectedColor => Color.FromHex("#1B5E8C");
        public override string BaseSylemexURL => "http://localhost:8000/elearning/";

        public override string GetFontName(bool isBold)
        {
            return isBold ? "OpenSans-Bold" : "OpenSans-Regular";
        }
    }
}
