/*
 * Hosts the PIM configuration view as a plugin user control and uses the ConfigVM from the DI
 * container as its data context. Whenever a password box changes, its text is copied into the
 * matching view-model property. The view model can ask the view to empty its password box through
 * the ClearPassword event, which the constructor subscribes to.
 */
using System.Windows;
using System.Windows.Controls;
using ZALVETIX.Author.PIM.Config.ViewModel;
using ZALRANEX.Plugin.DI;

namespace ZALVETIX.Author.PIM.Config
{
    /// <summary>
    /// Logica di interazione per ConfigUC.xaml
    /// </summary>
    public partial class ConfigUC : Plugin.UserControlBase
    {
        private ConfigVM _vm;

        /// <summary>
        /// Resolved from the container on first read and then cached, so the constructor, the
        /// Loaded handler and the event subscription all use one instance.
        /// </summary>
        public ConfigVM VM
        {
            get
            {
                if (_vm == null)
                {
                    _vm = EntryPoint.Instance.Container.GetInstance<ConfigVM>();
                }
                return _vm;
            }
        }

        public ConfigUC()
        {
            try
            {
                Name = "PIMConfig";
                Label = "PIM-config";
                LabelKey = "PIM-config"; 
                MenuGroup = MENU_GROUP_VIEW;
                Activate = true;

                InitializeComponent();
                DataContext = VM;

                // The data context is assigned again once the control has loaded, pointing it back
                // at the cached view model.
                this.Loaded += (sender, e) => 
                {
                    DataContext = VM;
                };

                VM.ClearPassword += VM_ClearPassword;
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// ConfigVM raises this when the username really changes, so text typed for the previous
        /// user does not stay in the box.
        /// </summary>
        void VM_ClearPassword(object sender, System.EventArgs e)
        {
            textBoxPassword.Clear();
        }

        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound, so each box
        /// pushes its text to the view model from its changed handler. Nothing is copied while
        /// DataContext is null.
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((ConfigVM)this.DataContext).Password = ((PasswordBox)sender).Password;
            }
        }

        /// <summary>
        /// Feeds OldPassword, which the SaveNewPassword check compares with the stored Password.
        /// </summary>
        private void PasswordBoxOldPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((ConfigVM)this.DataContext).OldPassword = ((PasswordBox)sender).Password;
            }
        }

        /// <summary>
        /// NewPassword and RepeatPassword, fed by the next handler, must match before a password
        /// change can run.
        /// </summary>
        private void PasswordBoxNewPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((ConfigVM)this.DataContext).NewPassword = ((PasswordBox)sender).Password;
            }
        }
        private void PasswordBoxRepeat_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext != null)
            {
                ((ConfigVM)this.DataContext).RepeatPassword = ((PasswordBox)sender).Password;
            }
        }
    }
}
