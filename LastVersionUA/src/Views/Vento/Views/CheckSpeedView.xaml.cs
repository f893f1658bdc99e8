/*
 * Shows a choice between a regular fan speed and speed mode 255, and keeps that choice in step
 * with the connected ventilator. The constructor subscribes to PropertyChanged on the static
 * currentVentilator of five device-group view models. On Android it also puts two RadioButtons
 * into the XAML check boxes and sets them through ChangeValues. When P_SPEED_MODE changes, the
 * handler re-runs ChangeValues on the main thread. The two tap handlers send a speed-mode command
 * through BaseModelDevice.SentReadWriteCommand and then toggle ActivatedCheckSpeedView on
 * StartCallPage.viewModel.
 */
using LastVersionUA.Interfaces;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.AHU.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using LastVersionUA.Views.Vento.ViewModels.Breezy;
using LastVersionUA.Views.VentoOld.ViewModels;
using NLog;
using System;
using System.ComponentModel;
using IxleNo;
using static IxleNo.AddedDevice;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LastVersionUA.Views.Vento.ViewModels.StartPageViewModel;

namespace LastVersionUA.Views.Vento.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckSpeedView : ContentView
	{
		/// <summary>
		/// These are created only on Android; elsewhere they stay null, and ChangeValues is called
		/// only on Android.
		/// </summary>
		private RadioButton RadioButton1;
		private RadioButton RadioButton2;
		Logger CustomLogger = LogManager.GetCurrentClassLogger();
		public CheckSpeedView ()
		{
            try
            {
				// All five groups are subscribed at once because the handler filters by property
				// name, not by sender.
				BaseViewModelVento.currentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
				BaseViewModelMicra.currentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
				BaseAHUViewModel.currentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
				BaseVentoOldViewModel.currentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;
				BaseViewModelBreezy.currentVentilator.PropertyChanged += CurrentVentilator_PropertyChanged;

				// This must run before firstCheckBox and secondCheckBox are used, since those are
				// fields set up from the XAML.
				InitializeComponent();
				if(Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
					RadioButton1 = new RadioButton();
					firstCheckBox.Content = RadioButton1;
					RadioButton2 = new RadioButton();
					secondCheckBox.Content = RadioButton2;
					ChangeValues();
                }
				CustomLogger.Info(String.Format("Инициализация контента: {0} прошла успешно", nameof(CheckSpeedView)));
			}

			catch (Exception ex)
			{
				// Any failure during setup is logged and swallowed, so the view can be left partly
				// initialized.
				CustomLogger.Error(String.Format("{0}",ex));
			}
		}

		/// <summary>
		/// Checks exactly one button: RadioButton2 when P_SPEED_MODE is 255, otherwise
		/// RadioButton1. For example, a mode of 2 checks RadioButton1. The group comes from
		/// BaseModelDevice.currentVentilator, and an unlisted group leaves both buttons unchanged.
		/// </summary>
		private void ChangeValues()
        {
            switch (BaseModelDevice.currentVentilator.Group)
            {
                case Groups.AHUGroup:
					RadioButton1.IsChecked = !(BaseAHUViewModel.currentVentilator.P_SPEED_MODE == 255);
					RadioButton2.IsChecked = BaseAHUViewModel.currentVentilator.P_SPEED_MODE == 255;
					break;
				case Groups.FreshboxGroup:
					RadioButton1.IsChecked = !(BaseViewModelMicra.currentVentilator.P_SPEED_MODE == 255);
					RadioButton2.IsChecked = BaseViewModelMicra.currentVentilator.P_SPEED_MODE == 255;
					break;
				case Groups.VentoGroup:
					RadioButton1.IsChecked = !(BaseViewModelVento.currentVentilator.P_SPEED_MODE == 255);
					RadioButton2.IsChecked = BaseViewModelVento.currentVentilator.P_SPEED_MODE == 255;
					break;
				case Groups.VentoOldGroup:
					RadioButton1.IsChecked = !(BaseVentoOldViewModel.currentVentilator.P_SPEED_MODE == 255);
					RadioButton2.IsChecked = BaseVentoOldViewModel.currentVentilator.P_SPEED_MODE == 255;
					break;
				case Groups.BreezyGroup:
					RadioButton1.IsChecked = !(BaseViewModelBreezy.currentVentilator.P_SPEED_MODE == 255);
					RadioButton2.IsChecked = BaseViewModelBreezy.currentVentilator.P_SPEED_MODE == 255;
					break;

				default:
					break;
			}            
		}

		/// <summary>
		/// The event may arrive off the UI thread, so the button update is posted to the main
		/// thread, and any exception there is dropped.
		/// </summary>
		private void CurrentVentilator_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IP_SPEED_MODE.P_SPEED_MODE))
                MainThread.BeginInvokeOnMainThread(() => 
                {
					try
					{
                        if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
						{
							ChangeValues();
						}
					}
					catch (Exception) { }
					
				});
        }

		void CheckBox1_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
		{

		}

		/// <summary>
		/// Handles a tap on the regular-speed choice by restoring a previous speed. A PrevSpeed of
		/// 1, 2 or 3 is sent as is. Any other value, including null when the ventilator is not a
		/// VentoViewModel, sends 1. Only in demo mode is P_SPEED_MODE also set here.
		/// </summary>
		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
				var parent = this.BindingContext as IStartPageViewModel;
				if (parent != null)
				{
					var ventIrface = parent.CurrentVentilator as IP_SPEED_MODE;

					if (ventIrface != null)
					{
						// PrevSpeed is read from the binding context's ventilator, the view model
						// of the connected device group, and the command goes through it too.
						switch ((parent.CurrentVentilator as VentoViewModel)?.PrevSpeed)
						{
							case 1:
								BaseModelDevice.SentReadWriteCommand(ventIrface.CreateSpeedModeCommand(1));
								if (parent.CurrentVentilator.IsDemo)
									ventIrface.P_SPEED_MODE = 1;
								break;
							case 2:
								BaseModelDevice.SentReadWriteCommand(ventIrface.CreateSpeedModeCommand(2));
								if (parent.CurrentVentilator.IsDemo)
									ventIrface.P_SPEED_MODE = 2;
								break;
							case 3:
								BaseModelDevice.SentReadWriteCommand(ventIrface.CreateSpeedModeCommand(3));
								if (parent.CurrentVentilator.IsDemo)
									ventIrface.P_SPEED_MODE = 3;
								break;
							default:
								BaseModelDevice.SentReadWriteCommand(ventIrface.CreateSpeedModeCommand(1));
								if (parent.CurrentVentilator.IsDemo)
									ventIrface.P_SPEED_MODE = 1;

								break;
						}
					}
				}
				// This runs even when the binding context or interface cast failed, so the panel
				// state flips whether or not a command was sent.
				StartCallPage.viewModel.ActivatedCheckSpeedView = !StartCallPage.viewModel.ActivatedCheckSpeedView;
			}
			catch (Exception ex)
			{
				CustomLogger.Error(String.Format("{0}", ex));
			}

		}

		/// <summary>
		/// Handles a tap on the 255 choice. Unlike the other handler, it sets P_SPEED_MODE locally
		/// whatever the demo flag. If the ventilator raises PropertyChanged for this, the buttons
		/// are refreshed through the handler above.
		/// </summary>
		private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
		{
			try
			{
				var parent = this.BindingContext as IStartPageViewModel;
				if (parent != null)
				{
					var ventIrface = parent.CurrentVentilator as IP_SPEED_MODE;

					if (ventIrface != null)
					{
						BaseModelDevice.SentReadWriteCommand(ventIrface.CreateSpeedModeCommand(255));
						ventIrface.P_SPEED_MODE = 255;
					}
				}
				StartCallPage.viewModel.ActivatedCheckSpeedView = !StartCallPage.viewModel.ActivatedCheckSpeedView;
			}
			catch (Exception ex)
			{
				CustomLogger.Error(String.Format("{0}", ex));
			}
		}

        private void StandartSpeed_RadioButton_Clicked(object sender, EventArgs e)
        {
		}
    }
}
