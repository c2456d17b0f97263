/*
 * Holds the XML serialization types and SOAP message contracts for the presets operations. Each IN
 * body travels inside a Request message and each OUT body inside a Response message, all in the
 * same XML namespace. The CompletedEventArgs classes carry the outcome of event-based asynchronous
 * calls, and each expects its response as the first item of the results array.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Xml.Serialization;
using ZALVETIX.WS.Utils.Presets;

namespace ZALVETIX.Author.Presets.DataModel
{
    /// <summary>
    /// AnonymousType keeps the XmlSerializer from giving this type a named schema type; its val
    /// property is written as a child element in the given namespace.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class stringa
    {
        public string val { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class aggiornaPresetsOUT
    {
        /// <summary>
        /// aggiornaPresetsOUT and cancellaPresetsOUT share this shape: a single stringa element
        /// holding one val.
        /// </summary>
        public stringa stringa { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class dettaglioPresetsIN
    {
        /// <summary>
        /// dettaglioPresetsIN and cancellaPresetsIN carry the same campi payload.
        /// </summary>
        public campi campi { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class dettaglioPresetsOUT
    {
        public preset preset { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaPresetsIN
    {
        public campi campi { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://new.webservice.namespace")]
    public class cancellaPresetsOUT
    {
        public stringa stringa { get; set; }
    }

    /// <summary>
    /// With IsWrapped false, the body member is written straight into the SOAP body with no wrapper
    /// element named after the message, so the aggiornaPresetsIN element itself is the body.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class aggiornaPresetsRequest
    {
        /// <summary>
        /// Order 0 makes this the first and only body part, and the namespace given here sets the
        /// namespace of the body element.
        /// </summary>
        [MessageBodyMember(Namespace = "http://new.webservice.namespace", Order = 0)]
        public aggiornaPresetsIN aggiornaPresetsIN;

        /// <summary>
        /// The parameterless constructor lets WCF create the message when deserializing; the other
        /// constructor fills the body for sending.
        /// </summary>
        public aggiornaPresetsRequest() { }

        public aggiornaPresetsRequest(aggiornaPresetsIN aggiornaPresetsIN)
        {
            this.aggiornaPresetsIN = aggiornaPresetsIN;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class aggiornaPresetsResponse
    {
        [MessageBodyMember(Namespace = "http://new.webservice.namespace", Order = 0)]
        public aggiornaPresetsOUT aggiornaPresetsOUT;
    }

    [MessageContract(IsWrapped = false)]
    public class dettaglioPresetsRequest
    {
        [MessageBodyMember(Namespace = "http://new.webservice.namespace", Order = 0)]
        public dettaglioPresetsIN dettaglioPresetsIN;

        public dettaglioPresetsRequest() { }

        public dettaglioPresetsRequest(dettaglioPresetsIN dettaglioPresetsIN)
        {
            this.dettaglioPresetsIN = dettaglioPresetsIN;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class dettaglioPresetsResponse
    {
        [MessageBodyMember(Namespace = "http://new.webservice.namespace", Order = 0)]
        public dettaglioPresetsOUT dettaglioPresetsOUT;
    }

    [MessageContract(IsWrapped = false)]
    public class cancellaPresetsRequest
    {
        [MessageBodyMember(Namespace = "http://new.webservice.namespace", Order = 0)]
        public cancellaPresetsIN cancellaPresetsIN;

        public cancellaPresetsRequest() { }

        public cancellaPresetsRequest(cancellaPresetsIN cancellaPresetsIN)
        {
            this.cancellaPresetsIN = cancellaPresetsIN;
        }
    }

    [MessageContract(IsWrapped = false)]
    public class cancellaPresetsResponse
    {
        [MessageBodyMember(Namespace = "http://new.webservice.namespace", Order = 0)]
        public cancellaPresetsOUT cancellaPresetsOUT;
    }

    /// <summary>
    /// Neither export message declares a body member, so the request and the response both travel
    /// with empty bodies.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class dettaglioPresetsExportRequest
    {
    }

    [MessageContract(IsWrapped = false)]
    public class dettaglioPresetsExportResponse
    {
    }

    /// <summary>
    /// The results array and the error come from the asynchronous call's completion; userState is
    /// the token passed when the call began.
    /// </summary>
    public class ricercaPresetsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public ricercaPresetsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ricercaPresetsResponse Result
        {
            // RaiseExceptionIfNecessary throws first: a TargetInvocationException wrapping Error
            // when the call failed, or an InvalidOperationException when it was cancelled.
            // Otherwise the first results item is cast to the response.
            get { RaiseExceptionIfNecessary(); return (ricercaPresetsResponse)results[0]; }
        }
    }

    public class aggiornaPresetsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public aggiornaPresetsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public aggiornaPresetsResponse Result
        {
            get { RaiseExceptionIfNecessary(); return (aggiornaPresetsResponse)results[0]; }
        }
    }

    public class cancellaPresetsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public cancellaPresetsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public cancellaPresetsResponse Result
        {
            get { RaiseExceptionIfNecessary(); return (cancellaPresetsResponse)results[0]; }
        }
    }

    public class dettaglioPresetsCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public dettaglioPresetsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public dettaglioPresetsResponse Result
        {
            get { RaiseExceptionIfNecessary(); return (dettaglioPresetsResponse)results[0]; }
        }
    }

    public class dettaglioPresetsExportCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public dettaglioPresetsExportCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public dettaglioPresetsExportResponse Result
        {
            // The same pattern repeats for each operation and only the response type in the cast
            // changes, so results[0] must hold that exact type or the cast throws
            // InvalidCastException.
            get { RaiseExceptionIfNecessary(); return (dettaglioPresetsExportResponse)results[0]; }
        }
    }
}
