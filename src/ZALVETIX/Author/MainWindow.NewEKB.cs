using System.Windows;
using MVVm.Core;

namespace ZALVETIX.Author
{
    /// <summary>
    /// The main window's sinks for the NewEKB dialog, which asks a duplicated EKB's new code.
    /// </summary>
    public partial class MainWindow
    {
        private Window _newEkb;

        /// <summary>
        /// { "DUPLICATE", duplicate all units, code, flat document, new code or null }: asks the
        /// new code in the NewEKB dialog, then opens a document with it and hands it the copy.
        /// </summary>
        [MediatorMessageSink("ZALVETIX.Author.MainWindow.ShowNewEKB")]
        private void ShowNewEKB(object param)
        {
            var p = param as object[];
            if (p == null || p.Length < 5)
                return;
            OnUi(() =>
            {
                var vm = new ViewModel.NewEKB(ViewModel.NewEKB.EKBOperationType.DuplicateEKB, (p[1] as bool?) ?? true, (p[4] as string) ?? (p[2] as string) ?? "");
                _newEkb = new NewEKB { DataContext = vm, Owner = this };
                _newEkb.ShowDialog();
                _newEkb = null;
                vm.DetachVM();
                if (vm.EKBNameIsValid)
                {
                    string code = vm.EKBName.Trim();
                    Mediator.Instance.NotifyColleagues<object>("ZALVETIX.Author.MainWindow.ShowView", new object[] { "EKB", code });
                    Mediator.Instance.NotifyColleagues<object>("ZALVETIX.Author.ViewModel.NewEKBResult", new object[] { true, code, "DUPLICATE", vm.DuplicateAll, p[3] });
                }
            });
        }

        [MediatorMessageSink("ZALVETIX.Author.NewEKB.CloseWindow")]
        private void CloseNewEKB(object dummy)
        {
            OnUi(() =>
            {
                if (_newEkb != null)
                    _newEkb.Close();
            });
        }
    }
}
