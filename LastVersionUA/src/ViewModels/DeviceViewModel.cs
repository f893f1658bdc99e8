/*
 * Wraps an IDevice model held in CurrentDevice as a bindable view model: most properties read and
 * write straight through to that model and raise PropertyChanged only when the stored value
 * changes. Commands wired in both constructors turn UI gestures into device writes sent through
 * BaseModelDevice, building each frame either from a parameter's own SendValueCreate or from a
 * page, address and value byte. While a control is being edited, its parameter is registered in
 * the model's SkipModule, and a one-second polling timer removes it once focus has stopped being
 * refreshed. Drag commands raise Flag_check_Click on BaseModelDevice.currentVentilator at once but
 * clear it only after a short delay, so a quick new drag keeps it set. The edit and delete
 * commands act only on iOS and drive views on DeviceListPage.Current.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using LastVersionUA.Interfaces;
using NLog;
using Xamarin.Forms;
using IxleNo;
using static IxleNo.Device;
using LastVersionUA.Models;
using LastVersionUA.Views.Vento.ViewModels;
using System.Net.Sockets;
using static IxleNo.ParametrInterfaces.ParametrInterfaceCreator;
using LastVersionUA.Views;
using System.Windows.Input;

namespace LastVersionUA.ViewModels
{
    /// <summary>
    /// Two instances are equal when their Id strings match. The RTC interface members are served by
    /// casting CurrentDevice, so the wrapped model must also implement IP_RTC_TIME and
    /// IP_RTC_CALENDAR.
    /// </summary>
    public class DeviceViewModel : ViewModelBase, IDevice, IP_RTC_TIME, IP_RTC_CALENDAR, IEquatable<DeviceViewModel>
    {
        /// <summary>
        /// Like most properties below, this reads and writes CurrentDevice directly. Assigning the
        /// value it already holds raises no notification.
        /// </summary>
        public bool IsDemo
        {
            get => CurrentDevice.IsDemo;
            set
            {
                if(CurrentDevice.IsDemo != value)
                {
                    CurrentDevice.IsDemo = value;
                    OnPropertyChanged();
                }
            }
        }


        public bool PWD_NOT_TRUE
        {
            get => CurrentDevice.PWD_NOT_TRUE;
            set
            {
                if (CurrentDevice.PWD_NOT_TRUE != value)
                {
                    CurrentDevice.PWD_NOT_TRUE = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Raised by the Update methods only after the new values are stored on the model, so
        /// handlers read the updated state.
        /// </summary>
        public event Action  UpdateDevice;
        public event Action<byte[], bool> SendedPaket;

        private bool checkMode;
        /// <summary>
        /// Selection state for check mode, kept on the view model only and not stored on
        /// CurrentDevice.
        /// </summary>
        public bool CheckMode
        {
            get { return checkMode; }
            set
            {
                if(checkMode != value)
                {
                    // The broadcast device can never enter check mode. A request to set it to true
                    // leaves the field false.
                    if (Id == IxleNo.Device.BroadCastDevice.Id)
                    {
                        checkMode = false;
                    }
                    else
                    {
                        checkMode = value;
                    }

                    // The notification still fires when a broadcast request was refused, so a
                    // bound control reads false back and returns to the unchecked state.
                    OnPropertyChanged();
                }
            }
        }

        private bool isSelected;
        public bool IsSelected
        {            
            get { return isSelected; }           
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;                 
                    OnPropertyChanged();
                }
            }
        }

        private bool checkedInCheckList;
        public bool CheckedInCheckList
        {
            get { return checkedInCheckList; }
            set
            {
                if(checkedInCheckList != value)
                {
                    // Same broadcast rule as CheckMode: the broadcast Id is never marked as
                    // checked in the list.
                    if (Id == IxleNo.Device.BroadCastDevice.Id)
                    {
                        checkedInCheckList = false;                        
                    }
                    else
                    {
                        checkedInCheckList = value;
                    }

                    OnPropertyChanged();                    
                }
            }
        }

        public ICommand LongPressCommand { get; set; }

        private bool inAccountAdded { get; set; }
        private bool inLocalAdded { get; set; }

        /// <summary>
        /// Each change also notifies AccStatus, because that status is computed from this flag and
        /// InLocalAdded and has no change event of its own.
        /// </summary>
        public bool InAccountAdded
        {
            get => inAccountAdded;
            set
            {                
                if (inAccountAdded != value)
                {
                    inAccountAdded = value;
                    OnPropertyChanged();                    
                    OnPropertyChanged(nameof(AccStatus));
                }
            }
        }

        public bool InLocalAdded
        {
            get => inLocalAdded;
            set
            {
                if (inLocalAdded != value)
                {
                    inLocalAdded = value;
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(AccStatus));
                }
            }
        }

        public enum AccountStatus { Account, AccLoc, Local, NoDeterminate };

        /// <summary>
        /// Combines the two membership flags into one status. Example: local true and account false
        /// gives Local, both true gives AccLoc, and both false gives NoDeterminate.
        /// </summary>
        AccountStatus accStatus
        {
            get
            {
                if (InLocalAdded && InAccountAdded)
                {
                    return AccountStatus.AccLoc;
                }
                else if (InLocalAdded)
                {
                    return AccountStatus.Local;
                }
                else if (InAccountAdded)
                {
                    return AccountStatus.Account;
                }
                else return AccountStatus.NoDeterminate;
            }
            set
            {

            }

        }

        /// <summary>
        /// Bindable form of the derived status. Its change notifications come from the
        /// InAccountAdded and InLocalAdded setters.
        /// </summary>
        public AccountStatus AccStatus
        {


            get => accStatus;
            set
            {
                if (accStatus != value)
                {

                    accStatus = value;
                    OnPropertyChanged();
                }
            }

        }
        public IDevice CurrentDevice { get; set; }

        public Command EditDeviceCommand { get; set; }
        public ICommand CheckAllCommand { get; protected set; }

        /// <summary>
        /// Builds a fresh DeviceModel from the StandartDevice defaults. Name is seeded from
        /// StandartDevice.Id, Group starts as NoValue and the protocol is RS_Only.
        /// </summary>
        public DeviceViewModel()
        {           
            CurrentDevice = new DeviceModel()
            {
                DevicePWD = StandartDevice.DevicePWD,
                DeviceType = StandartDevice.DeviceType,
                Group = IxleNo.AddedDevice.Groups.NoValue,
                Id = StandartDevice.Id,
                Name = StandartDevice.Id,
                Ip = StandartDevice.Ip,
                ProtocolType = (byte)ProtocolTypeName.RS_Only,
            };
            
            // Every command is created here so that XAML bindings never find a null command on a
            // default-constructed instance.
            EditDeviceCommand = new Command(async () => await EditDevice());
            CheckAllCommand = new Command(async () => await DeleteDevice());
            DragStartedCommand = new Command(() => DragStarted());
            DragCompletedCommand = new Command(() => DragCompleted());
            FocusElementCommand = new Command((obj) => FocusElement(obj));
            UnFocusElementCommand = new Command((obj) => UnFocusElement(obj));
            UnFocusOneElementCommand = new Command(x => FocusedTimer(x));
            SwitchCommand = new Command(obj => SwitchValue(obj));
            SwitchWrapCommand = new Command(obj => SwitchWrapValue(obj));
            SliderCommand = new Command(obj => SliderSendValue(obj));
            SendReadWriteCommand = new Command(obj => ReadWrite(obj));
        }

        /// <summary>
        /// Binds a parameter to this view model before its frame is built, so SendValueCreate reads
        /// this device. Subclasses can override it to bind a different device.
        /// </summary>
        public virtual void SetDeviceForCommands(IParametr param)
        {
            param.Device = this;
        }

        /// <summary>
        /// Ignores anything that is not an IParametr. Otherwise it binds the device, builds the
        /// frame and sends it as a read/write request.
        /// </summary>
        public void ReadWrite(object obj)
        {
            if (obj is IParametr)
            {
                var item = obj as IParametr;               

                SetDeviceForCommands(item);

                BaseModelDevice.SentReadWriteCommand(item.SendValueCreate(item));
            }
        }
        /// <summary>
        /// Writes a slider parameter while it is registered as focused. The focus is released
        /// through UnFocusElementCommand once the write decision has been made.
        /// </summary>
        public void SliderSendValue(object obj)
        {
            if (obj is IParametr)
            {
                var item = obj as IParametr;

                // Registers the parameter in SkipModule before anything is sent, then keeps the
                // focus flag alive during the send.
                FocusElementCommand?.Execute(item);

                SetDeviceForCommands(item);

                if (item.ActualValue == null) // если актуального значения нет, значит команда только записи и отправляем её сразу
                {
                    BaseModelDevice.SentWriteCommand(item.SendValueCreate(item));
                }
                else // если есть актуальное значение, нужно только проверить, отличаются ли они. Если да, отправляем 
                {
                    // Reads ActualValue before and after SendValueCreate runs and sends the frame
                    // only if those two readings differ. The delegate must return a boxed double,
                    // or the cast throws.
                    var actualVal = (double)item.ActualValue?.Invoke(item);
                    var val = item.SendValueCreate(item);
                    var newActualVal = (double)item.ActualValue?.Invoke(item);

                    if(actualVal != newActualVal)
                    {
                        BaseModelDevice.SentWriteCommand(val);
                    }
                }

                // Starts the release timer when none is running, instead of clearing focus at
                // once.
                UnFocusElementCommand?.Execute(item);
            }
        }
        /// <summary>
        /// Toggle handler that accepts either a numeric string or a parameter.
        /// </summary>
        void SwitchValue(object obj)
        {
            if (obj is string)
            {
                // The string must parse as a byte. For example, "12" sends a two-character string
                // of 0x0C followed by 0x02, while "300" or "abc" fails TryParse and sends nothing.
                if (obj != null && byte.TryParse(obj as string, out byte result))
                {
                    // The parsed byte itself is registered in SkipModule through FocusElement.
                    FocusElementCommand?.Execute(result);
                    BaseModelDevice.SentReadWriteCommand(((char)result) + ((char)0x02).ToString());                     
                    UnFocusElementCommand?.Execute(result);
                }
            }
            else if (obj is IParametr)
            {
                var item = obj as IParametr;

                FocusElementCommand?.Execute(item);

                // Binds the parameter to this device directly, without calling the overridable
                // SetDeviceForCommands.
                item.Device = this;

                if (item.Value != null && item.Value is bool) // значит пришло значение
                {
                    // Maps true to 0x01 and false to 0x00.
                    var _val = ((bool)item.Value) ? (byte)0x01 : (byte)0x00;
                    var address = (ushort)ParametrList.GetConstValue(item);
                    // Frame layout: the page prefix produced by BGCP for the address, then the
                    // address as one char, then the value byte as one char.
                    BaseModelDevice.SentReadWriteCommand((BGCP.SetPage(BGCP.GetPage(address)) + ((char)address)) + (((char)_val)).ToString());
                }
                else //пришла команда
                {
                    // This branch expects ActualValue to be set and to return a boxed double. A
                    // null result makes the cast throw, and the exception is not caught here.
                    var value = (double)item.ActualValue?.Invoke(item);

                    // Inverts the current reading. For example, an actual value of 0 sends 1,
                    // while 1 or 2 sends 0.
                    item.Value = value == 0 ? 1 : 0;

                    BaseModelDevice.SentReadWriteCommand(item.SendValueCreate(item));
                }
                
                UnFocusElementCommand?.Execute(item);
            }
        }
        /// <summary>
        /// Wraps an existing model without copying it, so every setter on this view model writes
        /// into the passed device object. Wires the same commands as the default constructor.
        /// </summary>
        public DeviceViewModel(IDevice device)
        {
            CurrentDevice = device;

            EditDeviceCommand = new Command(async () => await EditDevice());
            CheckAllCommand = new Command(async () => await DeleteDevice());
            DragStartedCommand = new Command(() => DragStarted());
            DragCompletedCommand = new Command(() => DragCompleted());
            FocusElementCommand = new Command((obj) => FocusElement(obj));
            UnFocusElementCommand = new Command((obj) => UnFocusElement(obj));
            SwitchCommand = new Command(obj => SwitchValue(obj));
            SwitchWrapCommand = new Command(obj => SwitchWrapValue(obj));
            SliderCommand = new Command(obj => SliderSendValue(obj));
            SendReadWriteCommand = new Command(obj => ReadWrite(obj));
            UnFocusOneElementCommand = new Command(x => FocusedTimer(x));
        }
        /// <summary>
        /// Same string path as SwitchValue. For parameters, it always uses the page, address and
        /// value frame.
        /// </summary>
        void SwitchWrapValue(object obj)
        {
            if (obj is string)
            {
                if (obj != null && byte.TryParse(obj as string, out byte result))
                {
                    FocusElementCommand?.Execute(result);
                    BaseModelDevice.SentReadWriteCommand(((char)result) + ((char)0x02).ToString());
                    UnFocusElementCommand?.Execute(result);
                }
            }
            else if (obj is IParametr)
            {
                var item = obj as IParametr;

                FocusElementCommand?.Execute(item);

                item.Device = this;

                // The byte mapping is the reverse of SwitchValue: a true Value sends 0x00 and
                // false sends 0x01. Value must hold a bool, or the cast throws.
                var _val = (bool)item.Value ? (byte)0x00 : (byte)0x01;
                var address = (ushort)ParametrList.GetConstValue(item);
                BaseModelDevice.SentReadWriteCommand((BGCP.SetPage(BGCP.GetPage(address)) + ((char)address)) + (((char)_val)).ToString());
                UnFocusElementCommand?.Execute(item);
            }
        }

        /// <summary>
        /// True from the first FocusElement call until a focus timer finishes.
        /// </summary>
        public bool AnyElementHasFocus
        {

            get => anyElementHasFocus;
            set
            {
                if (anyElementHasFocus != value)
                {
                    anyElementHasFocus = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Guards against starting a second focus timer while one is already polling.
        /// </summary>
        public bool TimerIsActive
        {

            get => timerIsActive;
            set
            {
                if (timerIsActive != value)
                {
                    timerIsActive = value;
                    OnPropertyChanged();
                }
            }
        }

       

        /// <summary>
        /// Refresh flag. FocusElement sets it, and each timer pass clears it before waiting, so the
        /// timer runs on only while focus keeps being renewed.
        /// </summary>
        bool focusIsActive { get; set; }

        private bool timerIsActive;

        private bool anyElementHasFocus;

        /// <summary>
        /// Starts the timer that clears every entry in SkipModule, but only when no timer is
        /// already running. Otherwise the running timer handles the release.
        /// </summary>
        void UnFocusElement(object obj)
        {
            try
            {
                if (!TimerIsActive)
                {
                    FocusedTimer();                    
                }
            }
            catch (Exception e)
            {

            }
                    
        }

        /// <summary>
        /// Releases a single parameter. It does nothing when obj is not a Parametr or when another
        /// timer is already active; in that case the running timer decides what is released.
        /// </summary>
        async void FocusedTimer(object obj)
        {
            try
            {
                var item = obj as Parametr;
                if(item != null)
                {                    
                    if(TimerIsActive == false)
                    {
                        TimerIsActive = true;
                        // Polls once per second. Example: the flag is set at t=0, so the loop
                        // clears it and waits until t=1. If FocusElement runs again at t=0.5, the
                        // loop repeats until t=2. If the flag is already false at the start, the
                        // loop exits at once.
                        while (focusIsActive == true)
                        {
                            focusIsActive = false;
                            await Task.Delay(1000);
                        }
                        TimerIsActive = false;
                        AnyElementHasFocus = false;
                        // Removes only the entry with the same ConstValue, leaving other
                        // parameters registered in SkipModule.
                        var checkElement = SkipModule.List.FirstOrDefault(x => x.ConstValue == item.ConstValue);
                        if (checkElement != null)
                        {
                            SkipModule.List.Remove(checkElement);
                        }
                    }
                    
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Same polling loop as the parameterised timer, but at the end it empties the entire
        /// SkipModule list.
        /// </summary>
        async void FocusedTimer()
        {                    

                TimerIsActive = true;
                while (focusIsActive == true)
                {
                    focusIsActive = false;
                    await Task.Delay(1000);
                }

                TimerIsActive = false;                
                AnyElementHasFocus = false;
                SkipModule.List.Clear();            
        }

        /// <summary>
        /// Marks focus as active and registers the given key in SkipModule unless Check reports it
        /// is already there, so no duplicates are added.
        /// </summary>
        void FocusElement(object obj)
        {
            try
            {
                // Setting this while a timer is running adds at least one more second to its wait.
                focusIsActive = true;
                AnyElementHasFocus = true;

                if (obj != null)
                {
                    // A string key is parsed as a byte; a char or byte is stored as a byte; a
                    // ushort is stored as is; a parameter is stored as the parameter object.
                    if (obj is string)
                    {
                        if (byte.TryParse(obj as string, out byte result))
                        {
                            if (!SkipModule.Check(result))
                            {
                                SkipModule?.Add(result);
                            }
                        }

                    }
                    else if (obj is char)
                    {
                        if (!SkipModule.Check((byte)(char)obj))
                        {
                            SkipModule?.Add((byte)(char)obj);
                        }
                    }
                    else if (obj is byte)
                    {
                        if (!SkipModule.Check((byte)obj))
                        {
                            SkipModule?.Add((byte)obj);
                        }
                    }
                    else if (obj is ushort)
                    {

                        if (!SkipModule.Check((ushort)obj))
                        {
                            SkipModule?.Add((ushort)obj);
                        }
                    }
                    else if (obj is IParametr)
                    {
                        if (!SkipModule.Check((IParametr)obj))
                        {
                            SkipModule.Add((obj as IParametr));
                            // A parameter whose ConstValue is 10 also registers
                            // ParametrList.P_SetTIMER_MINUTES in the same step.
                            if ((obj as IParametr).ConstValue == 10)
                            {
                                SkipModule.Add(ParametrList.P_SetTIMER_MINUTES);
                            }
                        }
                    }
                }
                
            }
            catch(Exception e)
            {

            }
        }

        public Command UnFocusElementCommand { get; set; }
        public Command FocusElementCommand { get; set; }
        
        /// <summary>
        /// Bound to the overload of FocusedTimer that takes a parameter, so only that parameter is
        /// released.
        /// </summary>
        public Command UnFocusOneElementCommand { get; set; }

        /// <summary>
        /// Per-class NLog logger. The edit, delete and drag handlers use it to record mode switches
        /// and caught exceptions.
        /// </summary>
        private readonly Logger CustomLogger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only on iOS: turns on delete mode in DeviceListPage.Current and gives it a one-item list
        /// containing this device. On other platforms it does nothing.
        /// </summary>
        async Task DeleteDevice()
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    DeviceListPage.Current.DeleteDeviceView.viewModel.Activated = true;

                    CustomLogger.Info($"Включение РЕЖИМА УДАЛЕНИЯ УСТРОЙСТВ: {DeviceListPage.Current.DeleteDeviceView.viewModel.Activated}");

                    // Replaces the delete view's list outright rather than adding to it, so this
                    // device becomes the only one listed.
                    DeviceListPage.Current.DeleteDeviceView.viewModel.DeviceViewModelList = new System.Collections.ObjectModel.ObservableCollection<DeviceViewModel>
                    {
                        this
                    };

                    CustomLogger.Info($"Установка СПИСКА УСТРОЙСТВА для РЕЖИМА УДАЛЕНИЯ УСТРОЙСТВ, количество: " +
                        $"{DeviceListPage.Current.DeleteDeviceView.viewModel.DeviceViewModelList.Count}");
                }
            }
            catch (Exception e)
            {
                CustomLogger.Error($"{e}");
            }

        }

        /// <summary>
        /// Only on iOS: opens the edit view for this device through
        /// DeviceListPage.Current.ChangeEditDevice.
        /// </summary>
        async Task<bool> EditDevice()
        {
            try
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    // App.ClickControl acts as a shared gate. It is cleared while the edit view is
                    // being opened, so a second tap during that time is ignored, and set again
                    // afterwards.
                    if (App.ClickControl)
                    {
                        App.ClickControl = false;

                        DeviceListPage.Current.EditDeviceView.viewModel.Activated = true;

                        CustomLogger.Info($"Установка УСТРОЙСТВА для РЕЖИМА РЕДАКТИРОВАНИЯ УСТРОЙСТВА: {this.Id}");
                        CustomLogger.Info($"Запуск режима редактирования устройства: {this.Id}");
                        DeviceListPage.Current.ChangeEditDevice(this);
                        CustomLogger.Info($"Включение РЕЖИМА РЕДАКТИРОВАНИЯ УСТРОЙСТВА: {DeviceListPage.Current.EditDeviceView.viewModel.Activated}");

                        App.ClickControl = true;
                    }
                }              

            }
            catch(Exception e)
            {
                CustomLogger.Error($"{e}");
            }
            // The result is always true, whether or not the edit view was opened.
            return await Task.FromResult(true);
        }

        #region IDevice region
        public string Name
        {
            get => CurrentDevice.Name;
            set
            {
                if (CurrentDevice.Name != value)
                {
                    CurrentDevice.Name = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Besides storing the value, every assignment updates BaseModelDevice's alarm state, even
        /// when the value is unchanged. Only a value of 1 counts as active.
        /// </summary>
        public byte P_ALARM
        {
            get { return CurrentDevice.P_ALARM; }
            set
            {
                if (CurrentDevice.P_ALARM != value)
                {
                    CurrentDevice.P_ALARM = value;
                    OnPropertyChanged();
                }
                BaseModelDevice.SetAlarmIsActive(value == (byte)1);
            }
        }

        public string Ip
        {
            get => CurrentDevice.Ip;
            set
            {
                if (CurrentDevice.Ip != value)
                {
                    CurrentDevice.Ip = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte ProtocolType
        {
            get => CurrentDevice.ProtocolType;
            set
            {
                if (CurrentDevice.ProtocolType != value)
                {
                    CurrentDevice.ProtocolType = value;
                    OnPropertyChanged();
                }
            }
        }

        public string DevicePWD
        {
            get => CurrentDevice.DevicePWD;
            set
            {
                if (CurrentDevice.DevicePWD != value)
                {
                    CurrentDevice.DevicePWD = value;
                    OnPropertyChanged();
                }
            }
        }

        public TypeDevice DeviceType
        {
            get => CurrentDevice.DeviceType;
            set
            {
                if (CurrentDevice.DeviceType != value)
                {
                    CurrentDevice.DeviceType = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Id
        {
            get => CurrentDevice.Id;
            set
            {
                if (CurrentDevice.Id != value)
                {
                    CurrentDevice.Id = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// True when at least one of Name, DevicePWD or Id has non-blank text. All three must be
        /// non-null because Trim is called on each of them.
        /// </summary>
        public bool IsValid
        {
            get => !String.IsNullOrEmpty(this.Name.Trim()) || !String.IsNullOrEmpty(this.DevicePWD.Trim()) || !String.IsNullOrEmpty(this.Id.Trim());
        }

        private bool addedDevice;
        public bool AddedDevice
        {
            get => addedDevice;
            set
            {
                if (addedDevice != value)
                {
                    addedDevice = value;
                    OnPropertyChanged();
                }
            }
        }

        #region methods

        public override string ToString()
        {
            return "ID: " + this.Id;
        }

        /// <summary>
        /// Every instance returns the same hash, so hash-based collections fall back to Equals,
        /// which compares Id, on each lookup.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// Compares Id strings with ordinal, case-sensitive equality. A null argument gives false,
        /// but this instance's Id must be non-null.
        /// </summary>
        public bool Equals(DeviceViewModel other)
        {
            if (other == null)
            {
                return false;
            }
            return Id.Equals(other.Id);
        }

        /// <summary>
        /// Each Update method changes the model through the notifying setters first, then raises
        /// UpdateDevice once.
        /// </summary>
        public void UpdateName(string name)
        {
            this.Name = name;
            UpdateDevice?.Invoke();
        }

        public void Update(string name, string devicePWD)
        {
            this.Name = name;
            this.DevicePWD = devicePWD;
            UpdateDevice?.Invoke();
        }

        public void UpdateDevicePWD(string devicePWD)
        {
            this.DevicePWD = devicePWD;
            UpdateDevice?.Invoke();
        }

        /// <summary>
        /// Group is derived again from the new type through IxleNo.AddedDevice.CheckGroup, so type
        /// and group stay consistent before listeners are notified.
        /// </summary>
        public void UpdateDeviceType(TypeDevice type)
        {
            this.DeviceType = type;
            this.Group = IxleNo.AddedDevice.CheckGroup(DeviceType);
            UpdateDevice?.Invoke();
        }

        #endregion
        #endregion



        #region temp models
        public bool Flag_search_Device
        {
            get { return CurrentDevice.Flag_search_Device; }
            set
            {
                if (CurrentDevice.Flag_search_Device != value)
                {
                    CurrentDevice.Flag_search_Device = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool Connection
        {
            get { return CurrentDevice.Connection; }
            set
            {
                if (CurrentDevice.Connection != value)
                {
                    CurrentDevice.Connection = value;
                    OnPropertyChanged();
                }
            }
        }

        public int Ping
        {
            get => CurrentDevice.Ping;
            set
            {
                if (CurrentDevice.Ping != value)
                {
                    CurrentDevice.Ping = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool Flag_check_Click
        {
            get => CurrentDevice.Flag_check_Click;
            set
            {
                if (CurrentDevice.Flag_check_Click != value)
                {
                    CurrentDevice.Flag_check_Click = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte P_CLOUD_CTRL
        {
            get => CurrentDevice.P_CLOUD_CTRL;
            set
            {
                if (CurrentDevice.P_CLOUD_CTRL != value)
                {
                    CurrentDevice.P_CLOUD_CTRL = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Changes are detected by list reference only, and no notification is raised here.
        /// Additions and removals are announced by the two helper methods instead.
        /// </summary>
        public List<ushort> NotWorkedParametrs
        {
            get => CurrentDevice.NotWorkedParametrs;
            set
            {
                if (CurrentDevice.NotWorkedParametrs != value)
                {
                    CurrentDevice.NotWorkedParametrs = value;
                }
            }
        }

        public IxleNo.AddedDevice.Groups Group
        {
            get => CurrentDevice.Group;
            set
            {
                if (CurrentDevice.Group != value)
                {
                    CurrentDevice.Group = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool CloudNotSupport
        {
            get => CurrentDevice.CloudNotSupport;
            set
            {
                if (CurrentDevice.CloudNotSupport != value)
                {
                    CurrentDevice.CloudNotSupport = value;
                    OnPropertyChanged();
                }
            }
        }        

        /// <summary>
        /// Clears the drag marker first, so that SetFlag_check_Click can tell after its delay
        /// whether a new drag has begun.
        /// </summary>
        void DragCompleted()
        {
            try
            {
                draged = false;
                SetFlag_check_Click(false);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }

        }

        /// <summary>
        /// Sets the drag marker before raising the click flag on the current ventilator.
        /// </summary>
        void DragStarted()
        {
            try
            {
                draged = true;                
                SetFlag_check_Click(true);
            }
            catch (Exception ex)
            {
                CustomLogger.Error($"{ex}");
            }

        }

        /// <summary>
        /// Raising the flag is immediate. Clearing it waits 700 ms when the static switch is on,
        /// then takes effect only if no drag has started in the meantime. Example: a drag ends at
        /// t=0 and another starts at t=0.3, so at t=0.7 draged is true and the flag stays set.
        /// </summary>
        public async void SetFlag_check_Click(bool value)
        {
            if (value == true)
            {
                BaseModelDevice.currentVentilator.Flag_check_Click = value;
            }
            else
            {
                if (FlagCheckClick_Delay_Activated)
                {
                    await Task.Delay(700);
                }

                if (draged == false)
                {
                    BaseModelDevice.currentVentilator.Flag_check_Click = value;
                }
            }
        }

        private bool draged = false;
        /// <summary>
        /// Static, so turning the delay off affects every DeviceViewModel instance.
        /// </summary>
        public static bool FlagCheckClick_Delay_Activated { get; set; } = true;
        #endregion

        #region virtual methods region

        /// <summary>
        /// List.Add allows duplicates, so adding the same parameter twice stores two entries.
        /// </summary>
        public void AddNotWorkedParametrs(ushort parametr)
        {
            NotWorkedParametrs.Add(parametr);
            OnPropertyChanged(nameof(NotWorkedParametrs));
        }

        /// <summary>
        /// Removes only the first matching entry. A missing value is ignored, but a notification is
        /// still raised.
        /// </summary>
        public void RemoveNotWorkedParametrs(ushort parametr)
        {
            NotWorkedParametrs.Remove(parametr);
            OnPropertyChanged(nameof(NotWorkedParametrs));
        }

        /// <summary>
        /// These virtual members forward to CurrentDevice, so overrides can change protocol
        /// handling without touching the model.
        /// </summary>
        public virtual void GetStandartDevice(IDevice device)
        {
            this.CurrentDevice.GetStandartDevice(device);
        }

        public virtual bool CheckStartProtocol(byte[] data, IDevice ventilator, byte protocolType) => CurrentDevice.CheckStartProtocol(data, ventilator, protocolType);
        public virtual byte[] GenerateMessageTCP(string data, byte protocol_Function, IDevice device) => CurrentDevice.GenerateMessageTCP(data, protocol_Function, device);
        public virtual bool SendMessage(UdpClient UDPClient, string data, byte protocol_Function, int remotePort, IDevice device) => CurrentDevice.SendMessage(UDPClient, data, protocol_Function, remotePort, device);
        #endregion

        public Command DragStartedCommand { get; set; }
        public Command DragCompletedCommand { get; set; }

        string p_P_VerPanel_FMW_Version;
        public string P_VerPanel_FMW_Version
        {
            // Built from the firmware tuple each time it is read. For example, Version1 3 and
            // Version2 12 display as "3.12".
            get => $"{CurrentDevice.P_VerPanel_FMW.Version1}.{CurrentDevice.P_VerPanel_FMW.Version2}";
            set
            {
                if(p_P_VerPanel_FMW_Version != value)
                {
                    p_P_VerPanel_FMW_Version = value;
                    OnPropertyChanged(nameof(P_VerPanel_FMW_Version));
                }
            }
        }
        DateTime p_P_VerPanel_FMW_Date;
        public DateTime P_VerPanel_FMW_Date
        {
            // Read from the tuple as well, so it changes only when P_VerPanel_FMW is assigned.
            get => CurrentDevice.P_VerPanel_FMW.Date;
            set
            {
                if(p_P_VerPanel_FMW_Date != value)
                {
                    p_P_VerPanel_FMW_Date = value;
                    OnPropertyChanged(nameof(P_VerPanel_FMW_Date));
                }
            }
        }

        /// <summary>
        /// A change in any one of the three fields replaces the whole tuple. The setter then
        /// notifies the two derived display properties, because they have no change path of their
        /// own.
        /// </summary>
        public (byte Version1, byte Version2, DateTime Date) P_VerPanel_FMW
        {
            get => CurrentDevice.P_VerPanel_FMW;
            set
            {
                if(CurrentDevice.P_VerPanel_FMW.Version1 != value.Version1 ||
                   CurrentDevice.P_VerPanel_FMW.Version2 != value.Version2 ||
                   CurrentDevice.P_VerPanel_FMW.Date != value.Date)
                {
                    CurrentDevice.P_VerPanel_FMW = value;
                    OnPropertyChanged(nameof(P_VerPanel_FMW));
                    OnPropertyChanged(nameof(P_VerPanel_FMW_Version));
                    OnPropertyChanged(nameof(P_VerPanel_FMW_Date));
                }
            }
        }


        string p_VerMAIN_FMW_Version;
        public string P_VerMAIN_FMW_Version
        {
            get => $"{CurrentDevice.P_VerMAIN_FMW.Version1}.{CurrentDevice.P_VerMAIN_FMW.Version2}";
            set
            {
                if (p_VerMAIN_FMW_Version != value)
                {
                    p_VerMAIN_FMW_Version = value;
                    OnPropertyChanged(nameof(P_VerMAIN_FMW_Version));
                }
            }
        }
        DateTime p_VerMAIN_FMW_Date;
        public DateTime P_VerMAIN_FMW_Date
        {
            get => CurrentDevice.P_VerMAIN_FMW.Date;
            set
            {
                if (p_VerMAIN_FMW_Date != value)
                {
                    p_VerMAIN_FMW_Date = value;
                    OnPropertyChanged(nameof(P_VerMAIN_FMW_Date));
                }
            }
        }

        /// <summary>
        /// Same pattern as the panel firmware tuple, applied to the main firmware version and date.
        /// </summary>
        public (byte Version1, byte Version2, DateTime Date) P_VerMAIN_FMW
        {
            get => CurrentDevice.P_VerMAIN_FMW;
            set
            {
                if (CurrentDevice.P_VerMAIN_FMW.Version1 != value.Version1 ||
                   CurrentDevice.P_VerMAIN_FMW.Version2 != value.Version2 ||
                   CurrentDevice.P_VerMAIN_FMW.Date != value.Date)
                {
                    CurrentDevice.P_VerMAIN_FMW = value;
                    OnPropertyChanged(nameof(P_VerMAIN_FMW));
                    OnPropertyChanged(nameof(P_VerMAIN_FMW_Version));
                    OnPropertyChanged(nameof(P_VerMAIN_FMW_Date));
                }
            }
        }

        #region WIFI
        public byte P_WIFI_MODE
        {
            get => CurrentDevice.P_WIFI_MODE;
            set
            {
                if (CurrentDevice.P_WIFI_MODE != value)
                {
                    CurrentDevice.P_WIFI_MODE = value;
                    OnPropertyChanged();
                }
            }
        }

        public string P_WIFI_SSID
        {
            get => CurrentDevice.P_WIFI_SSID;
            set
            {
                if (CurrentDevice.P_WIFI_SSID != value)
                {
                    CurrentDevice.P_WIFI_SSID = value;
                    OnPropertyChanged();
                }

                // Every assignment marks the Wi-Fi settings as checked, even when the SSID is
                // unchanged.
                WiFiViewModel.WiFiSettingIsChecked = true;
            }
        }

        public string P_WIFI_PWD
        {
            get => CurrentDevice.P_WIFI_PWD;
            set
            {
                if (CurrentDevice.P_WIFI_PWD != value)
                {
                    CurrentDevice.P_WIFI_PWD = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte P_WIFI_SECURITY
        {
            get => CurrentDevice.P_WIFI_SECURITY;
            set
            {
                if (CurrentDevice.P_WIFI_SECURITY != value)
                {
                    CurrentDevice.P_WIFI_SECURITY = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte P_WIFI_CHANNEL
        {
            get => CurrentDevice.P_WIFI_CHANNEL;
            set
            {
                if (CurrentDevice.P_WIFI_CHANNEL != value)
                {
                    CurrentDevice.P_WIFI_CHANNEL = value;
                    OnPropertyChanged();
                }
            }
        }

        public byte P_WIFI_DHCP
        {
            get => CurrentDevice.P_WIFI_DHCP;
            set
            {
                if (CurrentDevice.P_WIFI_DHCP != value)
                {
                    CurrentDevice.P_WIFI_DHCP = value;
                    OnPropertyChanged();
                }
            }
        }

        public string P_SetWIFI_IP
        {
            get => CurrentDevice.P_SetWIFI_IP;
            set
            {
                if (CurrentDevice.P_SetWIFI_IP != value)
                {
                    CurrentDevice.P_SetWIFI_IP = value;
                    OnPropertyChanged();
                }
            }
        }

        public string P_WIFI_SubnetMASK
        {
            get => CurrentDevice.P_WIFI_SubnetMASK;
            set
            {
                if (CurrentDevice.P_WIFI_SubnetMASK != value)
                {
                    CurrentDevice.P_WIFI_SubnetMASK = value;
                    OnPropertyChanged();
                }
            }
        }

        public string P_WIFI_GATEWAY
        {
            get => CurrentDevice.P_WIFI_GATEWAY;
            set
            {
                if (CurrentDevice.P_WIFI_GATEWAY != value)
                {
                    CurrentDevice.P_WIFI_GATEWAY = value;
                    OnPropertyChanged();
                }
            }
        }

        public string P_WIFI_DNS
        {
            get => CurrentDevice.P_WIFI_DNS;
            set
            {
                if (CurrentDevice.P_WIFI_DNS != value)
                {
                    CurrentDevice.P_WIFI_DNS = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region RTC

        /// <summary>
        /// Requires CurrentDevice to implement IP_RTC_CALENDAR. Otherwise both the getter and the
        /// setter throw InvalidCastException.
        /// </summary>
        public DateTime P_RTC_CALENDAR
        {
            get => ((IP_RTC_CALENDAR)CurrentDevice).P_RTC_CALENDAR;
            set
            {
                if (((IP_RTC_CALENDAR)CurrentDevice).P_RTC_CALENDAR != value)
                {
                    ((IP_RTC_CALENDAR)CurrentDevice).P_RTC_CALENDAR = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same casting rule as the calendar, here using IP_RTC_TIME.
        /// </summary>
        public TimeSpan P_RTC_TIME
        {
            get => ((IP_RTC_TIME)CurrentDevice).P_RTC_TIME;
            set
            {
                if (((IP_RTC_TIME)CurrentDevice).P_RTC_TIME != value)
                {
                    ((IP_RTC_TIME)CurrentDevice).P_RTC_TIME = value;
                    OnPropertyChanged();
                }
            }

        }

        #endregion
        /// <summary>
        /// The same SkipModule instance as CurrentDevice's, so the focus code here and any other
        /// code using the model share one list.
        /// </summary>
        public ParametrSkipModule SkipModule => CurrentDevice.SkipModule;


        public Command SwitchCommand { get; set; }
        public Command SwitchWrapCommand { get; set; }
        public Command SliderCommand { get; set; }
        public Command SendReadWriteCommand { get; set; }

        /// <summary>
        /// Arrays are compared by reference. A new array with identical bytes still raises a
        /// notification, while changes made inside the same array do not.
        /// </summary>
        public byte[] LastReceiveParametrs
        {
            get => CurrentDevice.LastReceiveParametrs;
            set
            {
                if (CurrentDevice.LastReceiveParametrs != value)
                {
                    CurrentDevice.LastReceiveParametrs = value;
                    OnPropertyChanged();
                }
            }
        }

        public TypeUpdates UpdateType
        {
            get => CurrentDevice.UpdateType;
            set
            {
                if (CurrentDevice.UpdateType != value)
                {
                    CurrentDevice.UpdateType = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same reference comparison as LastReceiveParametrs.
        /// </summary>
        public byte[] LastSendParametrs
        {
            get => CurrentDevice.LastSendParametrs;
            set
            {
                if (CurrentDevice.LastSendParametrs != value)
                {
                    CurrentDevice.LastSendParametrs = value;
                    OnPropertyChanged();
                }
            }
        }

        public int CountNotWorkedParametrsInLastPaket
        {
            get => CurrentDevice.CountNotWorkedParametrsInLastPaket;
            set
            {
                if (CurrentDevice.CountNotWorkedParametrsInLastPaket != value)
                {
                    CurrentDevice.CountNotWorkedParametrsInLastPaket = value;
                    OnPropertyChanged();
                }
            }
        }

        #region ConnectionLogging
        /// <summary>
        /// The UDP and TCP link states and their ping values are stored on the model separately
        /// from the general Connection and Ping properties.
        /// </summary>
        public bool UdpConnection
        {
            get => CurrentDevice.UdpConnection;
            set
            {
                if (CurrentDevice.UdpConnection != value)
                {
                    CurrentDevice.UdpConnection = value;
                    OnPropertyChanged();
                }
            }
        }        

        public int PingUDP
        {
            get => CurrentDevice.PingUDP;
            set
            {
                if (CurrentDevice.PingUDP != value)
                {
                    CurrentDevice.PingUDP = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool TcpConnection
        {
            get => CurrentDevice.TcpConnection;
            set
            {
                if (CurrentDevice.TcpConnection != value)
                {
                    CurrentDevice.TcpConnection = value;
                    OnPropertyChanged();
                }
            }
        }

        public int PingTCP
        {
            get => CurrentDevice.PingTCP;
            set
            {
                if (CurrentDevice.PingTCP != value)
                {
                    CurrentDevice.PingTCP = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion
    }
}
