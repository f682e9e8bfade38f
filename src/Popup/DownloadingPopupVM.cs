using Kies.MVVM;

namespace Kies.Popup
{
    public class DownloadingPopupVM : ViewModelBase
    {
        private readonly string _url;
        private readonly string _path;

        public DownloadingPopupVM(string url, string path)
        {
            _url = url;
            _path = path;
        }

        public DownloadingPopup PopupWindow { get; set; }
    }
}
