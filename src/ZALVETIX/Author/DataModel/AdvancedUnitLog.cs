using System.ComponentModel;
using ZALVETIX.Schema.Log;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// One row of the unit history dialog: a unit to log on save, or a logged version of a unit.
    /// </summary>
    public class AdvancedUnitLog : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A new entry for the unit with this id.
        /// </summary>
        public AdvancedUnitLog(string unit)
        {
            Unit = unit;
        }

        /// <summary>
        /// An entry read from the server's log.
        /// </summary>
        public AdvancedUnitLog(log log)
        {
            Unit = log.code;
            Version = log.version;
            User = log.user;
            Description = log.description;
            Status = log.status;
            RemoteFileLink = log.file;
        }

        public string Unit { get; private set; }

        public int Version { get; private set; }

        public string RemoteFileLink { get; private set; }

        private string _user;
        public string User
        {
            get { return _user; }
            set { _user = value; OnPropertyChanged("User"); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        private string _status;
        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
        }

        private string _content;
        public string Content
        {
            get { return _content; }
            set { _content = value; OnPropertyChanged("Content"); }
        }

        private string _localFileName;
        public string LocalFileName
        {
            get { return _localFileName; }
            set { _localFileName = value; OnPropertyChanged("LocalFileName"); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
