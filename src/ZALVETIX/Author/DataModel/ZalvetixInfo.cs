/*
 * Calls the info web service with an empty zalvetixInfoIN and hands back its info, either as a
 * return value or through an event. Both calls create a new zalvetixInfoPortTypeClient, store it
 * in the inherited Client through _zalvetixInfoClient and point it at the inherited Endpoint. Both
 * calls catch any Exception, not only InvalidOperationException: the blocking call then returns
 * null and the async call raises ZalvetixInfoReceived with an empty zalvetixInfoOUTInfo.
 */
using ZALRANEX.Plugin;
using ZALVETIX.WS.ZalvetixInfo;
using System;
using ZALVETIX.Author.Presets.DataModel;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// Wraps the info web service, offering both a blocking call that returns the result and an
    /// async call that raises ZalvetixInfoReceived.
    /// </summary>
    public class ZalvetixInfo : AbstractServicesData
    {
        #region ClientConfiguration

        /// <summary>
        /// Lazily creates a client when Client is null; the setter skips the write when the same
        /// reference is assigned.
        /// </summary>
        private zalvetixInfoPortTypeClient _zalvetixInfoClient
        {
            get
            {
                if (Client == null)
                {
                    Client = new zalvetixInfoPortTypeClient();
                }

                return Client as zalvetixInfoPortTypeClient;
            }
            set
            {
                if (Client != value)
                {
                    Client = value;
                }
            }
        }

        #endregion ClientConfiguration

        #region Events

        public event Action<zalvetixInfoOUTInfo> ZalvetixInfoReceived;

        #endregion Events

        public ZalvetixInfo()
            : base()
        {
        }

        /// <summary>
        /// Blocks for the reply. A missing response or zalvetixInfoOUT raises
        /// NullReferenceException, which the catch turns into a null return, so null stands for any
        /// failure.
        /// </summary>
        public zalvetixInfoOUTInfo GetInfo()
        {
            try
            {
                _zalvetixInfoClient = new zalvetixInfoPortTypeClient();
                _zalvetixInfoClient.Endpoint.Address = Endpoint;

                zalvetixInfoIN inEnt = new zalvetixInfoIN();

                getInfoRequest req = new getInfoRequest(inEnt);

                getInfoResponse res = _zalvetixInfoClient.getInfo(req);

                return res.zalvetixInfoOUT.info;
            }
            catch (Exception)
            {
            }

            return null;
        }

        public void GetInfoAsync()
        {
            try
            {
                _zalvetixInfoClient = new zalvetixInfoPortTypeClient();
                _zalvetixInfoClient.Endpoint.Address = Endpoint;

                zalvetixInfoIN inEnt = new zalvetixInfoIN();
                getInfoRequest req = new getInfoRequest(inEnt);

                // Subscribing before getInfoAsync attaches the handler before the completion can
                // be raised.
                _zalvetixInfoClient.getInfoCompleted += new EventHandler<getInfoCompletedEventArgs>(_zalvetixInfoClient_getInfoCompleted);
                _zalvetixInfoClient.getInfoAsync(req);
            }
            catch (Exception)
            {
                // Listeners get an empty info here when creating the client or starting the call
                // throws, so a failed start still produces an event.
                if (ZalvetixInfoReceived != null)
                {
                    ZalvetixInfoReceived(new zalvetixInfoOUTInfo());
                }
            }
        }

        private void _zalvetixInfoClient_getInfoCompleted(object sender, getInfoCompletedEventArgs e)
        {
            ((zalvetixInfoPortTypeClient)sender).getInfoCompleted -= new EventHandler<getInfoCompletedEventArgs>(_zalvetixInfoClient_getInfoCompleted);

            // Listeners always get exactly one event: the real info on success, and an empty
            // zalvetixInfoOUTInfo on error or cancel.
            if (!e.Cancelled)
            {
                if (e.Error == null)
                {
                    if (ZalvetixInfoReceived != null)
                    {
                        ZalvetixInfoReceived(e.Result.zalvetixInfoOUT.info);
                    }
                    l.info("Info received");
                }
                else
                {
                    if (ZalvetixInfoReceived != null)
                    {
                        ZalvetixInfoReceived(new zalvetixInfoOUTInfo());
                    }

                    // Braces are doubled so "{x}" becomes "{{x}}" and cannot be taken as a format
                    // placeholder.
                    string err = e.Error.Message;
                    err = err.Replace("{", "{{").Replace("}", "}}");
                    l.error(err);
                }
            }
            else
            {
                if (ZalvetixInfoReceived != null)
                {
                    ZalvetixInfoReceived(new zalvetixInfoOUTInfo());
                }

                l.error("No Info received");
            }
        }
    }
}
