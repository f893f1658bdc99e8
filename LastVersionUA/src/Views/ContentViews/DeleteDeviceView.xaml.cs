/*
 * Works as a confirmation dialog for removing the devices listed in its view model's
 * DeviceViewModelList. The constructor creates and binds the view model, then hides the dialog by
 * clearing Activated. The cancel handler only hides the dialog. The delete handler marks action
 * mode, shows a busy state through Download and awaits removal through the view model of
 * DeviceListPage.Current. It then hides the dialog and turns off the Android action mode.
 */
using System;
using System.Linq;
using LastVersionUA.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LastVersionUA.ViewModels;
using NLog;
using LastVersionUA.Services.Interfaces;
using System.Collections.Generic;

namespace LastVersionUA.Views.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteDeviceView : Xamarin.Forms.ContentView
    {
        public Page CallPage { get; set; }

        public DeleteDeviceViewModel viewModel { get; set; }

         #region Private field

        /// <summary>
        /// логгирование
        /// </summary>
        private Logger CustomLogger = LogManager.GetCurrentClassLogger();

        #endregion


        #region Public methods

        /// <summary>
        /// Инициализация Представления
        /// </summary>
        public DeleteDeviceView()
        {
            CustomLogger.Info("Создание Представления: {0}", nameof(DeleteDeviceView));
            viewModel = new DeleteDeviceViewModel(this.CallPage);
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as soon as they are built.
            BindingContext = viewModel;
            InitializeComponent();
            CustomLogger.Info("Инициализация Представления: {0} прошла успешно", nameof(DeleteDeviceView));
            // The dialog starts hidden and stays so until something sets Activated again.
            viewModel.Activated = false;
        }

        #endregion

        #region События

        /// <summary>
        /// Событие вызова Диалога: Отмена 
        /// </summary>
        private void  Button_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Cancelling only hides the dialog; no devices are removed and the action-mode
                // flags are left untouched.
                viewModel.Activated = false;
            }
            catch (Exception error)
            {
                CustomLogger.Error(error.Message);
            }            
        }


        /// <summary>
        /// Событие вызова Диалога: Удалить 
        /// </summary>
        private async void  Button_Clicked_1(System.Object sender, EventArgs e )
        {
            try
            {
                // This flag stays true after removal and is cleared only below, when the device
                // controller has no items left.
                App.NoActivatedActionMode = true;
                viewModel.Download = true;
                CustomLogger.Info($"Запуск удаления устройства из СПИСКА УСТРОЙСТВ, количество:{viewModel.DeviceViewModelList.Count}");
                // If this call throws, the catch clears Download and Activated but leaves
                // NoActivatedActionMode set and skips disabling action mode.
                List<Status> lstatus = await DeviceListPage.Current.viewModel.RemoveItemsAsync(this.viewModel.DeviceViewModelList);
                viewModel.Download = false;
                CustomLogger.Info("Выключение РЕЖИМА ActionMode");
                viewModel.Activated = false;
                // The branch is entered when any returned status differs from SuccessDelete, for
                // example three devices with one failure, and it only logs.
                if (lstatus.FirstOrDefault(x => x.Statuses != Status.CloudStatus.SuccessDelete) != null)
                {
                    CustomLogger.Info($"Окончание добавления количество елементов в ЛОКАЛЬНОМ СПИСКЕ:{DeviceListPage.Current.viewModel.Items.Count()}");

                    CustomLogger.Info("Переход на страницу - СПИСКО УСТРОЙСТВ");
                }
                if (App.DeviceControler.Items.Count() == 0) App.NoActivatedActionMode = false;
                // Resolves the platform action-mode service and disables it, only when removal did
                // not throw.
                DependencyService.Get<IActionModeAndroid>().ActionModeDisable();
            }
            catch (Exception error)
            {
                viewModel.Download = false;
                viewModel.Activated = false;
                CustomLogger.Error(error.Message);
            }
        }

        /// <summary>
        /// Событие изменения флажка локального удаления
        /// </summary>
        private void deleteLocal_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Each box sets the button from its own new value, so unchecking one box disables the
            // button even while the other stays checked.
            viewModel.DeleteDeviceButtonIsEnabled = e.Value;
        }

        /// <summary>
        /// Событие изменения флажка удаления из облака
        /// </summary>
        private void deleteCloud_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            viewModel.DeleteDeviceButtonIsEnabled = e.Value;
        }
        #endregion
    }
}
