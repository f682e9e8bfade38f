using System;
using System.ComponentModel;
using System.Windows;

namespace Kies.MainFrame
{
    /// <summary>
    /// A language the settings offer (an entry of the Locale.xml resource).
    /// </summary>
    public class LanguageInfo
    {
        public string Locale { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// A connected device in the settings' sync list.
    /// </summary>
    public class DeviceInfo
    {
        public DeviceInfo(string displayname, string deviceName, string connectionID)
        {
            Displayname = displayname;
            DeviceName = deviceName;
            ConnectionID = connectionID;
        }

        public string Displayname { get; private set; }

        public string DeviceName { get; private set; }

        public string ConnectionID { get; private set; }
    }

    /// <summary>
    /// One kind of synced data of a device, with its last sync date and whether to reset it.
    /// </summary>
    public class SyncInfo
    {
        public SyncInfo(string name)
        {
            Name = name;
        }

        public event Action CheckChanged;

        public string Name { get; private set; }

        public string Folderpath { get; set; }

        public string LastSyncDate { get; set; }

        /// <summary>
        /// Whether the user chose to reset this kind's sync history; a change raises CheckChanged.
        /// </summary>
        public bool IsDeleteSync
        {
            get { return _isDeleteSync; }
            set
            {
                if (_isDeleteSync != value)
                {
                    _isDeleteSync = value;
                    if (CheckChanged != null)
                    {
                        CheckChanged();
                    }
                }
            }
        }

        private bool _isDeleteSync;
    }

    /// <summary>
    /// A backup file of the settings' backup list.
    /// </summary>
    public class BackUpFilesInfo : INotifyPropertyChanged
    {
        private bool _chbBackupList;

        public BackUpFilesInfo()
        {
            PhonbookImgVisiblity = ConfigurationImgVisiblity = BookmarkImgVisiblity = PhotoImgVisiblity = MusicImgVisiblity =
                VideoImgVisiblity = CalendarVisiblity = MemoVisiblity = MessageVisiblity = OthersVisiblity = EmailVisiblity =
                NetVisiblity = CallVisiblity = ApplicationVisiblity = EtcVisiblity = NeviVisiblity = Visibility.Collapsed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string FullPath { get; set; }
        public string FileName { get; set; }
        public string ModelName { get; set; }
        public string PhoneNumber { get; set; }
        public string BackupDate { get; set; }
        public long BackupSize { get; set; }

        /// <summary>
        /// Whether the file is checked in the list.
        /// </summary>
        public bool ChbBackupList
        {
            get { return _chbBackupList; }
            set
            {
                _chbBackupList = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ChbBackupList"));
                }
            }
        }

        public Visibility PhonbookImgVisiblity { get; set; }
        public Visibility ConfigurationImgVisiblity { get; set; }
        public Visibility BookmarkImgVisiblity { get; set; }
        public Visibility PhotoImgVisiblity { get; set; }
        public Visibility MusicImgVisiblity { get; set; }
        public Visibility VideoImgVisiblity { get; set; }
        public Visibility CalendarVisiblity { get; set; }
        public Visibility MemoVisiblity { get; set; }
        public Visibility MessageVisiblity { get; set; }
        public Visibility OthersVisiblity { get; set; }
        public Visibility EmailVisiblity { get; set; }
        public Visibility NetVisiblity { get; set; }
        public Visibility CallVisiblity { get; set; }
        public Visibility ApplicationVisiblity { get; set; }
        public Visibility EtcVisiblity { get; set; }
        public Visibility NeviVisiblity { get; set; }
    }

    public class ToWebItem
    {
    }
}
