/*
 * Holds the texts that a property help view binds to, namely the property's name, description,
 * info, link text, help code, header and title. Each setter stores the new value and then raises
 * PropertyChanged with that property's name, so bound controls refresh. A notice is raised even
 * when the new value equals the old one.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalteVex;
using CIRUI;

namespace Designer.UI
{
    public class PropertyHelpViewModel : INotifyPropertyChanged
    {
        public PropertyHelpViewModel()
        {

        }
        /// <summary>
        /// Raised by every setter; it stays null until a view subscribes, and NotifyPropertyChanged
        /// checks for that.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private string propertyName = string.Empty;
        private string propertyDesc = string.Empty;
        private string propertyInfo = string.Empty;
        private string propertyLinkText = string.Empty;
        /// <summary>
        /// Unlike the other fields, this one starts with placeholder text, so a bound view shows it
        /// until HelpCode is first set.
        /// </summary>
        private string helpCode = "暂无";
        private string helpHeader = string.Empty;
        private string helpTitle = string.Empty;

        public string PropertyName
        {
            get
            {
                return this.propertyName;
            }
            set
            {
                // The field is assigned before notifying, so handlers that read the getter get the
                // new value.
                this.propertyName = value;
                NotifyPropertyChanged("PropertyName");
            }
        }

        public string PropertyDesc
        {
            get
            {
                return this.propertyDesc;
            }
            set
            {
                this.propertyDesc = value;
                NotifyPropertyChanged("PropertyDesc");
            }
        }

        public string PropertyInfo
        {
            get
            {
                return this.propertyInfo;
            }
            set
            {
                this.propertyInfo = value;
                NotifyPropertyChanged("PropertyInfo");
            }
        }

        public string PropertyLinkText
        {
            get
            {
                return this.propertyLinkText;
            }
            set
            {
                this.propertyLinkText = value;
                NotifyPropertyChanged("PropertyLinkText");
            }
        }

        public string HelpCode
        {
            get
            {
                return this.helpCode;
            }
            set
            {
                this.helpCode = value;
                NotifyPropertyChanged("HelpCode");
            }
        }



        public string HelpHeader
        {
            get
            {
                return this.helpHeader;
            }
            set
            {
                this.helpHeader = value;
                NotifyPropertyChanged("HelpHeader");
            }
        }

        public string HelpTitle
        {
            get
            {
                return this.helpTitle;
            }
            set
            {
                this.helpTitle = value;
                NotifyPropertyChanged("HelpTitle");
            }
        }

        /// <summary>
        /// The name passed in must match the property's name exactly; a misspelled name would leave
        /// the bound control showing the old value. Setting "HelpTitle", for example, raises the
        /// event with "HelpTitle".
        /// </summary>
        private void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
