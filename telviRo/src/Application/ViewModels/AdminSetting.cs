using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// The settings the admin screen edits: the addresses and ports of the servers, the update interval and the automatic log-off time, and where and how the EKG monitor hands over its cases.
    /// </summary>
    public class AdminSetting : Model
    {
        #region Instance Variables
        private string serverAddress;
        private string dataTransferPort;
        private string realTimePort;
        private string updateInterval;
        private string autoLogoffTimeInMinutes;
        private string cadserveraddress;
        private string cadport;
        private string commServerAddress;
        private string philipsImportDirectory;
        private ObservableCollection<LookupValue> zollTransmitMethods;
        private LookupValue zollTransmitMethod;
        private ObservableCollection<LookupValue> zollComPorts;
        private LookupValue zollComPort;
        private string zollBaudRate;
        private string zollDrive;
        private string zollMemoryWindow;
        private bool isPhilipsImportDirectory;
        private bool isZollTransmitMethod;
        private bool isZollComPort;
        private bool isZollBaudRate;
        private bool isZollDrive;
        private bool isZollMemoryWindow;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the AdminSetting class.
        /// </summary>
        public AdminSetting()
        {
            // Zoll monitors send their cases over a serial port (1), to a drive (2), over
            // Bluetooth (3) or through a memory window (5).
            this.zollTransmitMethods = new ObservableCollection<LookupValue>
            {
                new LookupValue { Display = "Serial", Value = 1 },
                new LookupValue { Display = "Drive", Value = 2 },
                new LookupValue { Display = "Bluetooth", Value = 3 },
                new LookupValue { Display = "Memory Window", Value = 5 }
            };
            this.zollComPorts = new ObservableCollection<LookupValue>(SerialPort.GetPortNames().Select(p => new LookupValue { Display = p, Value = p }));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the address of the mobile server.
        /// </summary>
        public string ServerAddress
        {
            get { return this.serverAddress; }
            set
            {
                this.serverAddress = value;
                this.RaisePropertyChanged("ServerAddress");
            }
        }

        /// <summary>
        /// Gets or sets the data transfer port.
        /// </summary>
        public string DataTransferPort
        {
            get { return this.dataTransferPort; }
            set
            {
                this.dataTransferPort = value;
                this.RaisePropertyChanged("DataTransferPort");
            }
        }

        /// <summary>
        /// Gets or sets the real time port.
        /// </summary>
        public string RealTimePort
        {
            get { return this.realTimePort; }
            set
            {
                this.realTimePort = value;
                this.RaisePropertyChanged("RealTimePort");
            }
        }

        /// <summary>
        /// Gets or sets the update interval.
        /// </summary>
        public string UpdateInterval
        {
            get { return this.updateInterval; }
            set
            {
                this.updateInterval = value;
                this.RaisePropertyChanged("UpdateInterval");
            }
        }

        /// <summary>
        /// Gets or sets the time, in minutes, after which an idle user is logged off.
        /// </summary>
        public string AutoLogoffTimeInMinutes
        {
            get { return this.autoLogoffTimeInMinutes; }
            set
            {
                this.autoLogoffTimeInMinutes = value;
                this.RaisePropertyChanged("AutoLogoffTimeInMinutes");
            }
        }

        /// <summary>
        /// Gets or sets the address of the CAD server.
        /// </summary>
        public string CADServerAddress
        {
            get { return this.cadserveraddress; }
            set
            {
                this.cadserveraddress = value;
                this.RaisePropertyChanged("CADServerAddress");
            }
        }

        /// <summary>
        /// Gets or sets the port of the CAD server.
        /// </summary>
        public string CADPort
        {
            get { return this.cadport; }
            set
            {
                this.cadport = value;
                this.RaisePropertyChanged("CADPort");
            }
        }

        /// <summary>
        /// Gets or sets the address of the communication server.
        /// </summary>
        public string CommServerAddress
        {
            get { return this.commServerAddress; }
            set
            {
                this.commServerAddress = value;
                this.RaisePropertyChanged("CommServerAddress");
            }
        }

        /// <summary>
        /// Gets or sets the folder the monitor exports its cases to.
        /// </summary>
        public string PhilipsImportDirectory
        {
            get { return this.philipsImportDirectory; }
            set
            {
                this.philipsImportDirectory = value;
                this.RaisePropertyChanged("PhilipsImportDirectory");
            }
        }

        /// <summary>
        /// Gets the ways a Zoll monitor sends its cases.
        /// </summary>
        public ObservableCollection<LookupValue> ZollTransmitMethods
        {
            get { return this.zollTransmitMethods; }
        }

        /// <summary>
        /// Gets or sets the way the Zoll monitor sends its cases.
        /// </summary>
        public LookupValue ZollTransmitMethod
        {
            get { return this.zollTransmitMethod; }
            set
            {
                this.zollTransmitMethod = value;
                this.RaisePropertyChanged("ZollTransmitMethod");
            }
        }

        /// <summary>
        /// Gets the serial ports of the device.
        /// </summary>
        public ObservableCollection<LookupValue> ZollComPorts
        {
            get { return this.zollComPorts; }
        }

        /// <summary>
        /// Gets or sets the serial port of the Zoll monitor.
        /// </summary>
        public LookupValue ZollComPort
        {
            get { return this.zollComPort; }
            set
            {
                this.zollComPort = value;
                this.RaisePropertyChanged("ZollComPort");
            }
        }

        /// <summary>
        /// Gets or sets the baud rate of the serial port.
        /// </summary>
        public string ZollBaudRate
        {
            get { return this.zollBaudRate; }
            set
            {
                this.zollBaudRate = value;
                this.RaisePropertyChanged("ZollBaudRate");
            }
        }

        /// <summary>
        /// Gets or sets the drive the Zoll monitor writes to.
        /// </summary>
        public string ZollDrive
        {
            get { return this.zollDrive; }
            set
            {
                this.zollDrive = value;
                this.RaisePropertyChanged("ZollDrive");
            }
        }

        /// <summary>
        /// Gets or sets the memory window of the Zoll monitor.
        /// </summary>
        public string ZollMemoryWindow
        {
            get { return this.zollMemoryWindow; }
            set
            {
                this.zollMemoryWindow = value;
                this.RaisePropertyChanged("ZollMemoryWindow");
            }
        }

        /// <summary>
        /// Gets or sets whether the import folder is shown.
        /// </summary>
        public bool IsPhilipsImportDirectory
        {
            get { return this.isPhilipsImportDirectory; }
            set
            {
                this.isPhilipsImportDirectory = value;
                this.RaisePropertyChanged("IsPhilipsImportDirectory");
            }
        }

        /// <summary>
        /// Gets or sets whether the transmit method is shown.
        /// </summary>
        public bool IsZollTransmitMethod
        {
            get { return this.isZollTransmitMethod; }
            set
            {
                this.isZollTransmitMethod = value;
                this.RaisePropertyChanged("IsZollTransmitMethod");
            }
        }

        /// <summary>
        /// Gets or sets whether the serial port is shown.
        /// </summary>
        public bool IsZollComPort
        {
            get { return this.isZollComPort; }
            set
            {
                this.isZollComPort = value;
                this.RaisePropertyChanged("IsZollComPort");
            }
        }

        /// <summary>
        /// Gets or sets whether the baud rate is shown.
        /// </summary>
        public bool IsZollBaudRate
        {
            get { return this.isZollBaudRate; }
            set
            {
                this.isZollBaudRate = value;
                this.RaisePropertyChanged("IsZollBaudRate");
            }
        }

        /// <summary>
        /// Gets or sets whether the drive is shown.
        /// </summary>
        public bool IsZollDrive
        {
            get { return this.isZollDrive; }
            set
            {
                this.isZollDrive = value;
                this.RaisePropertyChanged("IsZollDrive");
            }
        }

        /// <summary>
        /// Gets or sets whether the memory window is shown.
        /// </summary>
        public bool IsZollMemoryWindow
        {
            get { return this.isZollMemoryWindow; }
            set
            {
                this.isZollMemoryWindow = value;
                this.RaisePropertyChanged("IsZollMemoryWindow");
            }
        }
        #endregion
    }
}
