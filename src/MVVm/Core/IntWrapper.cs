/*
 * Wraps a single int so bindings can observe changes. Setting Value stores the old number in
 * PreviousValue and raises change notifications for both properties. XML serialization writes only
 * Value, as element text. Equality and hashing both go through the wrapped int, so a wrapper
 * equals another wrapper or a boxed int that holds the same number.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace MVVm.Core {
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class IntWrapper : INotifyPropertyChanged {
        private int _value;
        private int _oldValue;
        /// <summary>
        /// Marks the event's backing field non-serialized, so binary serialization does not carry
        /// the subscribers along with the object.
        /// </summary>
        [field:NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [XmlText()]
        public int Value {
            get {return _value; }
            set {
                // PreviousValue is assigned first, so listeners get two events on every set,
                // "PreviousValue" then "Value", even when the number is unchanged.
                PreviousValue = _value;
                _value = value;
                OnPropertyChanged("Value");
            }
        }

        [XmlIgnore]
        public int PreviousValue {
            get { return _oldValue; }
            set { _oldValue = value; OnPropertyChanged("PreviousValue"); }
        }

        public IntWrapper() {
            _value = 0;
        }

        public IntWrapper(int s) {
            _value = s;
        }
        /// <summary>
        /// The cast truncates toward zero: 3.9 gives 3 and -2.7 gives -2.
        /// </summary>
        public IntWrapper(double s) {
            _value = (int)s;
        }

        public override string ToString() {
            return Value.ToString() ;
        }
        public bool Equals(IntWrapper iw) {
            int hc = iw.GetHashCode();
            int mc = this.GetHashCode();
            return hc == mc;
        }
        public override bool Equals(object obj) {
            bool ret = false;
            // int.GetHashCode returns the value itself, so comparing hash codes here compares the
            // numbers; an argument of any other type yields false.
            if (obj is int)
            {
                int hc = ((int)obj).GetHashCode();
                int mc = this.GetHashCode();
                ret= hc == mc;
            }
            else if(obj is IntWrapper)
            {
                int hc = ((IntWrapper)obj).GetHashCode();
                int mc = this.GetHashCode();
                ret = hc == mc;
            }
            return ret;
        }
        public override int GetHashCode() {
            return Value.GetHashCode();
        }
        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
