using System;
using System.Net;
using System.Windows;
using RestSharp;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.DataModel;
using ZALVETIX.Services.Client;

namespace ZALVETIX.Author.DataModel
{
    /// <summary>
    /// The signed-in user's account on the server.
    /// </summary>
    public class User : AbstractServicesData
    {
        private RestApi _restApi;
        private RestApi RestApi
        {
            get
            {
                if (_restApi == null)
                    _restApi = EntryPoint.Instance.Container.GetInstance<RestApi>();
                return _restApi;
            }
        }

        /// <summary>
        /// Whether the password was changed, raised on the UI thread.
        /// </summary>
        public event Action<bool> ChangeUserCompleted;

        /// <summary>
        /// Changes the password of user (the settings' Username when null); a repeat that differs
        /// from the new password fails without a call.
        /// </summary>
        public void UserChange(string oldPassword, string newPassword, string repeatPassword, string user)
        {
            if (newPassword != repeatPassword)
            {
                ChangeUserCompleted?.Invoke(false);
                return;
            }
            RestApi.ChangePassword(res =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    bool ok = res.StatusCode == HttpStatusCode.OK;
                    if (!ok)
                        l.error(res.ErrorException != null ? res.ErrorException.Message : res.StatusDescription);
                    ChangeUserCompleted?.Invoke(ok);
                });
            }, user ?? Settings.Username, oldPassword, newPassword);
        }
    }
}
