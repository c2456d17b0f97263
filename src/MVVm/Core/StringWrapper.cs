/*
 * Holds one string, raises PropertyChanged each time Value is set, and serializes to XML as the
 * element's text. Equality and hash code follow Value, and a StringWrapper also compares equal to
 * a plain string with the same value.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MVVm.Core {
    /// <summary>
    /// A string holder that raises PropertyChanged and serializes to XML as the element's text.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class StringWrapper : INotifyPropertyChanged {
        private string _value;
        /// <summary>
        /// Keeps subscribers out of binary serialization.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Written as the text content of the element rather than as a child element.
        /// </summary>
        [XmlText()]
        public string Value {
            get { return _value; }
            set {
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        public StringWrapper() {
            // A new empty wrapper holds "" rather than null; the other constructor keeps a null
            // argument as null.
            _value = "";
        }

        public StringWrapper(string s) {
            _value = s;
        }

        public override string ToString() {
            return Value;
        }

        /// <summary>
        /// Compares with ordinal string equality against either a string or another wrapper; any
        /// other type is unequal.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj is string)
                return string.Equals(Value, (string)obj);
            if (obj is StringWrapper)
                return string.Equals(Value, ((StringWrapper)obj).Value);
            return false;
        }

        public override int GetHashCode() {
            // Consistent with Equals: a null Value hashes to 0.
            return Value == null ? 0 : Value.GetHashCode();
        }

        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
