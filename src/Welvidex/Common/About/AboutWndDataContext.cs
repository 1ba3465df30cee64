using System.Collections.ObjectModel;

namespace Welvidex.Common.About
{
    /// <summary>
    /// Data of the About window: the license details that its summaries look up.
    /// </summary>
    public class AboutWndDataContext
    {
        public ObservableCollection<LicenseDetail> DetailItems { get; } = new ObservableCollection<LicenseDetail>();
    }
}
