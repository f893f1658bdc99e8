/*
 * Steps a temperature setpoint up or down while one of two touch targets is held, and repeats the
 * step from a background loop. The touch handlers set the direction in inc and the held flag. The
 * loop is started in the constructor and again by OnParentSet after a reattach. While a target is
 * held, it clamps the setpoint to 15–30 through SpeedCorrector, stores it in the shared
 * application resource, executes the wheel's send command and mirrors it into the view model.
 * Detaching clears the thread field, which ends the loop.
 */
using System;
using System.Threading;
using LastVersionUA.Renderers;
using LastVersionUA.ViewModels;
using LastVersionUA.Views.Micra.ViewModels;
using LastVersionUA.Views.Vento.ViewModels;
using NLog;
using IxleNo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Command = Xamarin.Forms.Command;

namespace LastVersionUA.Views.Micra.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TemperatureView : ContentView
	{
		/// <summary>
		/// Volatile so the loop sees the reassignment made on the UI thread; each loop exits once
		/// this field no longer refers to its own thread.
		/// </summary>
		volatile Thread SpeedSenderer;
		private bool movedIsActive;
		public bool MovedIsActive {
			get { return movedIsActive; }
			set
			{
				// Only a real change touches the start page, so swiping there is off exactly while
				// a button is held.
				if (movedIsActive!=value)
				{
					movedIsActive = value;
					if (startPageViewModel!=null)
						startPageViewModel.IsSwipeEnable = !value;
				}
			}
		}
		public StartPageViewModel startPageViewModel { get; set; }
		public IMicraViewModel viewModel { get; set; }
		private Logger CustomLogger = LogManager.GetCurrentClassLogger();

		public TemperatureView(StartPageViewModel context)
		{
			// The loop runs while the view is attached, polling every 100 ms while nothing is held.
			SpeedSenderer = new Thread(SendnewSped);
			SpeedSenderer.IsBackground = true;
			SpeedSenderer.Start();
			// viewModel stays null unless the context's model is an IMicraViewModel.
			if (context.BaseModelVithVentilator is IMicraViewModel)
				viewModel = context.BaseModelVithVentilator as IMicraViewModel;
			context.ChangeControlModeCommand = new Command((obj) =>
			{
				viewModel.CurrentVentoViewModel.SliderCommand?.Execute(obj);
				// Clears the flag that TapGestureRecognizer_Tapped sets.
				context.ActiveTemperatureCheck = false;
			});

			BindingContext = context;
			InitializeComponent();
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();
			// Nulling the field is the only stop signal; the running thread finishes its current
			// sleep and then leaves its loop.
			if (Parent == null)
			{
				SpeedSenderer = null;
			}
			else if (SpeedSenderer == null)
			{
				// A new Thread object is needed because a finished thread cannot be started again.
				var sender = new Thread(SendnewSped);
				sender.IsBackground = true;
				SpeedSenderer = sender;
				sender.Start();
			}
		}

		private void SendnewSped()
		{
			try
			{
				int delay = 100;
				int count = 0;
				while (Thread.CurrentThread == SpeedSenderer)
				{
					try
					{
						if (movedIsActive)
						{
							viewModel.CurrentVentoViewModel.FocusElementCommand?.Execute(ParametrList.P_SetTEMP);
							if (inc != 0)
							{
								// With count 0 the delay is 100 ms, with count 1 it is 520 ms, and
								// after that 20 ms. Holding therefore steps at once, again after
								// 100 ms, again after 520 ms more, and then every 20 ms.
								if (count == 1)
								{
									delay = 520;
								}
								if (count >= 2)
								{
									delay = 20;
								}
								var (oldSpeed, newSpeed) = SpeedCorrector(inc);

								((IParametr)Application.Current.Resources[ParametrList.P_SetTEMP.Name]).Value = newSpeed;
								cutWhell.SendCommand?.Execute(Application.Current.Resources[ParametrList.P_SetTEMP.Name]);
								cutWhell_ValueChanged_1(this, new ValueChangedEventArgs(oldSpeed, newSpeed));
								count++;
							}
						}
						else
						{
							// Resetting here gives the next hold the same timing from the start.
							count = 0;
							delay = 100;
						}
						Thread.Sleep(delay);
					}
					catch (Exception ex)
					{
						// An error in one pass is logged and the loop carries on.
						CustomLogger.Error(string.Format("{0}", ex));
					}
				}
			}
			catch (Exception except)
			{
				// Errors that escape the loop are logged only when BaseModelDevice.PageIsCreated
				// is set.
				if (BaseModelDevice.PageIsCreated)
					CustomLogger.Error(string.Format("{0}", except));
			}
		}
		/// <summary>
		/// A val of 1 raises and 2 lowers the setpoint by one within 15..30; any other value leaves
		/// it as it is. Returns (old, new): 30 with 1 gives (30, 30), and 22 with 2 gives (22, 21).
		/// </summary>
		private (byte, byte) SpeedCorrector(byte val)
		{
			byte oldspeed = viewModel.CurrentVentoViewModel.P_SetTEMP;
			try
			{

				if (val == 1)
				{
					if (viewModel.CurrentVentoViewModel.P_SetTEMP >= 30)
						viewModel.CurrentVentoViewModel.P_SetTEMP = 30;
					else viewModel.CurrentVentoViewModel.P_SetTEMP += 1;
				}
				else if (val == 2)
				{
					if (viewModel.CurrentVentoViewModel.P_SetTEMP <= 15)
						viewModel.CurrentVentoViewModel.P_SetTEMP = 15;
					else viewModel.CurrentVentoViewModel.P_SetTEMP -= 1;
				}
				return (oldspeed, viewModel.CurrentVentoViewModel.P_SetTEMP);
			}
			catch (Exception ex)
			{
				CustomLogger.Error(string.Format("{0}", ex));
			}
			return (oldspeed, viewModel.CurrentVentoViewModel.P_SetTEMP);
		}
		/// <summary>
		/// 0 means idle, 1 up and 2 down; the touch handlers write it and the loop reads it.
		/// </summary>
		byte inc { get; set; } = 0;
		/// <summary>
		/// Increase target: pressing, entering or moving starts a hold with direction 1; releasing,
		/// exiting or cancelling stops it and unfocuses the parameter.
		/// </summary>
		private void TouchEffect_TouchAction(object sender, SkiaLib.TouchActionEventArgs args)
		{
			switch (args.Type)
			{
				case SkiaLib.TouchActionType.Cancelled:
				case SkiaLib.TouchActionType.Exited:
				case SkiaLib.TouchActionType.Released:
					inc = 0;
					MovedIsActive = false;
					viewModel.CurrentVentoViewModel.UnFocusElementCommand?.Execute(ParametrList.P_SetTEMP);
					break;
				case SkiaLib.TouchActionType.Entered:
				case SkiaLib.TouchActionType.Pressed:
					inc = 1;
					MovedIsActive = true;
					break;
				case SkiaLib.TouchActionType.Moved:
					inc = 1;
					MovedIsActive = true;
					break;
			}
		}
		/// <summary>
		/// Decrease target, handled like the increase target but with direction 2.
		/// </summary>
		private void TouchEffect_TouchAction_1(object sender, SkiaLib.TouchActionEventArgs args)
		{
			switch (args.Type)
			{
				case SkiaLib.TouchActionType.Cancelled:
				case SkiaLib.TouchActionType.Exited:
				case SkiaLib.TouchActionType.Released:
					inc = 0;
					MovedIsActive = false;
					viewModel.CurrentVentoViewModel.UnFocusElementCommand?.Execute(ParametrList.P_SetTEMP);
					break;
				case SkiaLib.TouchActionType.Entered:
				case SkiaLib.TouchActionType.Pressed:
					inc = 2;
					MovedIsActive = true;
					break;
				case SkiaLib.TouchActionType.Moved:
					inc = 2;
					MovedIsActive = true;
					break;
			}
		}

		private void cutWhell_ValueChanged_1(object arg1, Xamarin.Forms.ValueChangedEventArgs arg2)
		{
			// Skipped when the parameter is listed in NotWorkedParametrs; the log line then shows
			// the unchanged value.
			if (!viewModel.CurrentVentoViewModel.NotWorkedParametrs.Contains(ParametrList.P_SetTEMP.ConstValue))
				viewModel.CurrentVentoViewModel.P_SetTEMP = (byte)arg2.NewValue;
			CustomLogger.Info(string.Format("Задание скорости через колесо:{0}", viewModel.CurrentVentoViewModel.P_SetTEMP));

		}

		private void cutWhell_CircleClicked()
		{
		}
		private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Acts only when the binding context is the StartPageViewModel that the constructor
			// assigns.
			if (BindingContext is StartPageViewModel viewModelStartPage)
			{
				viewModelStartPage.CheckControlModeIsVisble = true;
				viewModelStartPage.ActiveTemperatureCheck = true;
			}
		}
	}
}
