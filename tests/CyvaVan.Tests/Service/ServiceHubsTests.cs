/*
 * Drives the running service through ServiceClient in the same way the program's client does: call
 * a hub method, then wait with Next or Arrives for the reading, alert or request that the call
 * should push. Requests target the mock devices that test-all mode reports, named by product id
 * and serial. A notification test saves its setting through the fixture, announces it with
 * OnSettingsChanged, and at the end saves an empty notification for that sensor and resets the
 * alert state. This leaves the shared service without that alert for later tests. Small helpers
 * build cooler fan-mode requests and match readings by path code.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.DevicesDefinitions.PowerSupplyUnit;
using CyvaVan.Common.DevicesDefinitions.ValvoNia;
using CyvaVan.Common.DevicesDefinitions.Zalvivo;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DataSerialization.CpuId;
using CyvaVan.Common.Shared.DataSerialization.PowerSupplyUnit;
using CyvaVan.Common.Shared.DataSerialization.ValvoNia;
using CyvaVan.Common.Shared.DataSerialization.Zalvivo;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Targets;
using Xunit;

namespace CyvaVan.Tests.Service
{
    /// <summary>
    /// The hubs of the running service in test-all mode, used the way the client uses them.
    /// Each test works on devices of its own, so that their requests do not meet.
    /// </summary>
    [Collection("Service")]
    public class ServiceHubsTests
    {
        /// <summary>
        /// There is one ServiceFixture per collection, so every test talks to the same service and
        /// the same settings file.
        /// </summary>
        private readonly ServiceFixture service;

        public ServiceHubsTests(ServiceFixture service)
        {
            this.service = service;
        }

        [Fact]
        public async Task Start_ServesTheHubsOnTheUrlItLogs()
        {
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                // StartOutput is the console text captured while the service started; it must name
                // the fixture's URL.
                Assert.Contains("Server running on " + this.service.Url, this.service.StartOutput);
                Assert.Equal("1.0", await client.Configuration.Invoke<string>("GetVersion"));
            }
        }

        [Fact]
        public async Task OnData_PushesTheMockDevicesReadingsEveryPass()
        {
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                // Waits 1.5 s so that several passes are pushed, then takes a snapshot of Data
                // without removing anything.
                Thread.Sleep(1500);
                var data = client.Data.ToArray();

                // Coolers, digital and HX power supplies, processor and memory.
                var pids = data.Select(d => d.DeviceInfo.DeviceTypeInfo.Pid).Distinct().ToList();
                // Subset checks that the second set is contained in the first: each of the six
                // listed product ids must appear at least once, and other ids may appear too.
                Assert.Subset(pids.ToHashSet(), new[] { "0c02", "0c08", "1c02", "1c03", "cpuid", "dram" }.ToHashSet());
                var psuModel = ZalvivoPathTokenParser.Instance.CreateToken(ZalvivoSensorType.DeviceModel);
                // At least three DeviceModel readings from power supply mock0 within 1.5 s show
                // that this reading is pushed again on later passes, not just once.
                Assert.True(data.Count(d => d.DeviceInfo == Zalvivo("1c02", 0) && d.DevicePathToken.PathCode == psuModel.PathCode) >= 3);
            }
        }

        [Fact]
        public async Task OnData_FanRequestChangesWhatTheCoolerReportsNext()
        {
            var cooler = new DeviceInstance("0c02", "1b1c", "mock0");
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                foreach (var mode in new[] { ValvoNiaFanMode.Performance, ValvoNiaFanMode.Max })
                {
                    await client.ToServer.Invoke("OnData", CoolerFanMode(cooler, mode));

                    int rpm = mode == ValvoNiaFanMode.Max ? 2000 : 1500;
                    // Performance must show up as 1500 rpm and Max as 2000 rpm. Arrives takes and
                    // discards non-matching items for up to 10 s, so older readings are skipped
                    // over.
                    Assert.True(ServiceClient.Arrives(client.Data, d => CoolerFan(d, cooler) == rpm));
                }

                // A type name that a message carries is not read: the request is the data it holds.
                var request = JObject.FromObject(CoolerFanMode(cooler, ValvoNiaFanMode.Quiet));
                // Json.NET reads $type by default only when it is the object's first property, so
                // AddFirst puts it where it would count. The cooler still switching to Quiet (700
                // rpm) shows that the type name was ignored.
                request.AddFirst(new JProperty("$type", typeof(Version).AssemblyQualifiedName));
                await client.ToServer.Invoke("OnData", request);
                Assert.True(ServiceClient.Arrives(client.Data, d => CoolerFan(d, cooler) == 700));
            }
        }

        /// <summary>
        /// Each family's request reaches the component of its device type: liquid coolers of
        /// the second generation, digital power supplies (and the HID devices), HX power supplies.
        /// </summary>
        [Theory]
        [InlineData("0c08")]
        [InlineData("1c0e")]
        [InlineData("1c03")]
        public async Task OnData_RoutesTheRequestByDeviceType(string pid)
        {
            // Each pid picks a device, the requests to send in order, and the reading that proves
            // they arrived. The 0c08 cooler must reach 1500 rpm, the 1c0e supply 1800 after manual
            // mode and power 100, and the 1c03 supply above 2400.
            DeviceInstance device;
            DeviceCommunicationData[] requests;
            Func<DeviceCommunicationData, bool> changed;
            if (pid == "0c08")
            {
                device = new DeviceInstance(pid, "1b1c", "mock3");
                requests = new[] { CoolerFanMode(device, ValvoNiaFanMode.Performance) };
                changed = d => CoolerFan(d, device) == 1500;
            }
            else if (pid == "1c0e")
            {
                device = Zalvivo(pid, 1);
                var factory = new DeviceCommunicationDataFactory(device, ZalvivoPathTokenParser.Instance);
                requests = new[] { factory.CreateData(ZalvivoNativeFanModeType.Manual, ZalvivoControllerType.FanMode), factory.CreateData((byte)100, ZalvivoControllerType.FanPower) };
                changed = d => d.DeviceInfo == device && Is(d, ZalvivoPathTokenParser.Instance, ZalvivoSensorType.FanSpeed) && d.Data.ConvertDoubleFromBytes() == 1800;
            }
            else
            {
                device = new DeviceInstance(pid, "1b1c", "0");
                var factory = new DeviceCommunicationDataFactory(device, PowerSupplyUnitPathTokenParser.Instance);
                // For this family fan power is sent before fan mode, the reverse of the 1c0e case.
                requests = new[] { factory.CreateData((byte)100, PowerSupplyUnitControllerType.FanPower), factory.CreateData(PowerSupplyUnitNativeFanModeType.Manual, PowerSupplyUnitControllerType.FanMode) };
                changed = d => d.DeviceInfo == device && Is(d, PowerSupplyUnitPathTokenParser.Instance, PowerSupplyUnitSensorType.FanSpeed) && d.Data.ConvertDoubleFromBytes() > 2400;
            }

            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                foreach (var request in requests)
                {
                    await client.ToServer.Invoke("OnData", request);
                    Thread.Sleep(300);
                }

                Assert.True(ServiceClient.Arrives(client.Data, changed));
            }
        }

        [Fact]
        public async Task OnAlertSensor_AReadingAboveTheMaximumAlertsUntilReset()
        {
            // With IsMaxEnabled and MaxValue 0, any Temp reading above 0 on mock2 of 1c0f raises
            // an alert once the settings are announced.
            var sensor = new SensorInstance(Zalvivo("1c0f", 2), "Temp");
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor) { IsMaxEnabled = true, MaxValue = 0 });
                await client.ToServer.Invoke("OnSettingsChanged");
                Assert.Equal(sensor, ServiceClient.Next(client.Alerts, a => a == sensor));

                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor));
                await client.ToServer.Invoke("OnSettingsChanged");
                await client.ToServer.Invoke("OnResetAlertState", this.service.Settings.CurrentProfile);
                Thread.Sleep(600);
                client.Clear();
                // The notification is cleared, announced and reset, then the test waits 600 ms and
                // drops everything pushed so far. Nothing earlier is left to match, and no alert
                // for the sensor may arrive in the next 2 s.
                Assert.Equal(default(SensorInstance), ServiceClient.Next(client.Alerts, a => a == sensor, 2));
            }
        }

        [Fact]
        public async Task OnSettingsChanged_SavedSettingsTakeEffectOnlyThen()
        {
            var sensor = new SensorInstance(Zalvivo("1c10", 3), "Temp");
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor) { IsMaxEnabled = true, MaxValue = 0 });
                // Saved but not announced, the setting is not used yet, so no alert may come
                // within 2 s.
                Assert.Equal(default(SensorInstance), ServiceClient.Next(client.Alerts, a => a == sensor, 2));

                await client.ToServer.Invoke("OnSettingsChanged");
                Assert.Equal(sensor, ServiceClient.Next(client.Alerts, a => a == sensor));

                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor));
                await client.ToServer.Invoke("OnSettingsChanged");
                await client.ToServer.Invoke("OnResetAlertState", this.service.Settings.CurrentProfile);
            }
        }

        /// <summary>
        /// An alert's device actions reach every cooler: its fans to full, its LED to the colour.
        /// </summary>
        [Fact]
        public async Task OnAlertSensor_SetsAllFansToFullAndAllLedsToTheAlertsColour()
        {
            var cooler = new DeviceInstance("0c07", "1b1c", "mock2");
            var sensor = new SensorInstance(new DeviceInstance("0c09", "1b1c", "mock4"), "Fan");
            var red = new RgbColor(255, 0, 0);
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                await client.ToServer.Invoke("OnData", CoolerFanMode(cooler, ValvoNiaFanMode.Quiet));
                // The cooler is put on Quiet (700 rpm) first, so that the alert's full speed of
                // 2000 rpm is a change the test can see.
                Assert.True(ServiceClient.Arrives(client.Data, d => CoolerFan(d, cooler) == 700));

                // A minimum of 5000 on mock4's Fan reading raises the alert, whose actions are all
                // fans to full and all LEDs to red.
                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor) { IsMinEnabled = true, MinValue = 5000, IsSetAllFans100Percents = true, IsTriggerAllLeds = true, LedColor = red });
                await client.ToServer.Invoke("OnSettingsChanged");

                Assert.True(ServiceClient.Arrives(client.Data, d => CoolerFan(d, cooler) == 2000));
                // The LED colour reading matches only when its bytes equal red.ToByteArray().
                Assert.True(ServiceClient.Arrives(client.Data, d => d.DeviceInfo == cooler && Is(d, ValvoNiaPathTokenParser.Instance, ValvoNiaSensorType.LedColor) && d.Data.SequenceEqual(red.ToByteArray())));

                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor));
                await client.ToServer.Invoke("OnSettingsChanged");
                await client.ToServer.Invoke("OnResetAlertState", this.service.Settings.CurrentProfile);
            }
        }

        /// <summary>
        /// The notification rules: below the minimum alerts as above the maximum does, and an
        /// alert's actions (here the run-file request) run once per sensor until a reset.
        /// </summary>
        [Fact]
        public async Task OnRunFileRequest_SentOncePerAlertUntilReset()
        {
            var sensor = new SensorInstance(new DeviceInstance("0c03", "1b1c", "mock1"), "Fan");
            var requests = new BlockingCollection<string>();
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                // The handler is registered after connecting but before the notification is
                // announced, so the first request is not missed.
                client.FromServer.On<string>("OnRunFileRequest", requests.Add);
                var settings = new SensorNotificationData(sensor) { IsMinEnabled = true, MinValue = 5000, IsRunFile = true, FilePath = "alert.cmd" };
                this.service.Settings.SaveNotificationSettings(settings);
                await client.ToServer.Invoke("OnSettingsChanged");

                Assert.Equal("alert.cmd", ServiceClient.Next(requests, r => true));
                // A second Next that waits 2 s must return null, the default for string, because
                // the alert does not fire again on its own.
                Assert.Null(ServiceClient.Next(requests, r => true, 2));

                // Resetting the alert state lets the still-active notification fire again, so the
                // path arrives a second time.
                await client.ToServer.Invoke("OnResetAlertState", this.service.Settings.CurrentProfile);
                Assert.Equal("alert.cmd", ServiceClient.Next(requests, r => true));

                this.service.Settings.SaveNotificationSettings(new SensorNotificationData(sensor));
                await client.ToServer.Invoke("OnSettingsChanged");
                await client.ToServer.Invoke("OnResetAlertState", this.service.Settings.CurrentProfile);
            }
        }

        [Fact]
        public async Task OnDebugLoggingChanged_LogsIntoTheFolderTheSettingsName()
        {
            // A new folder named by a fresh Guid means a log file found there can only come from
            // this test.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                this.service.Store.GetGeneralStore().Set("DebugLoggingSettings", new DebugLoggingSettings { EnableDebugLogging = true, LoggingFolder = folder });
                await client.ToServer.Invoke("OnSettingsChanged");
                // OnSettingsChanged is sent before OnDebugLoggingChanged. After 1 s,
                // Service_Trace.log in that folder must contain "TIME =".
                await client.ToServer.Invoke("OnDebugLoggingChanged");
                Thread.Sleep(1000);

                Assert.Contains("TIME =", File.ReadAllText(Path.Combine(folder, "Service_Trace.log")));
            }
        }

        [Fact]
        public async Task HubInvocationLogger_LogsEachHubCall()
        {
            var memory = new MemoryTarget { Layout = "${message}" };
            LogManager.Configuration.AddRuleForAllLevels(memory);
            // Adds an in-memory target that keeps only the message text for all levels, and
            // assigns the configuration to itself so that NLog applies the added rule. The target
            // stays registered after this test.
            LogManager.Configuration = LogManager.Configuration;
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                await client.Configuration.Invoke<string>("GetVersion");
                Thread.Sleep(500);
            }

            // Logs holds whole messages, so each check needs an entry equal to the exact text: the
            // --> and <-- entries for GetVersion, and the --> entry for the pushed OnData.
            Assert.Contains("--> GetVersion", memory.Logs);
            Assert.Contains("<-- GetVersion", memory.Logs);
            Assert.Contains("--> OnData", memory.Logs);
        }

        [Fact]
        public async Task OnClientDeviceQuery_TheClientsDevicesJoinTheReadings()
        {
            var gpu = new DeviceInstance("display", "1b1c", "client");
            var reading = new DeviceCommunicationDataFactory(gpu, CpuIdDevicePathTokenParser.Instance).CreateData("Client GPU", CpuIdDeviceSensorType.DeviceName, CpuIdDeviceType.DisplayAdapter);
            using (var client = await ServiceClient.Connect(this.service.Url))
            {
                // The client answers the service's query with its own reading. The array is
                // wrapped in object[] so that Invoke's params pass it as one argument instead of
                // spreading it.
                client.FromServer.On("OnDeviceDataQueryRequest", () => client.ToServer.Invoke("OnClientDeviceQuery", new object[] { new[] { reading } }));

                // The reading must come back through OnData. Next gives null if none arrives
                // within 10 s, and ?. then makes Equal fail instead of throwing
                // NullReferenceException.
                Assert.Equal("Client GPU", ServiceClient.Next(client.Data, d => d.DeviceInfo == gpu).Data?.ConvertStringFromBytes());
            }
        }

        private static DeviceInstance Zalvivo(string pid, int index)
        {
            // Builds the mock device of the given product id with vendor 1b1c, named "mock"
            // followed by the index.
            return new DeviceInstance(pid, "1b1c", "mock" + index);
        }

        private static DeviceCommunicationData CoolerFanMode(DeviceInstance cooler, ValvoNiaFanMode mode)
        {
            // A FanMode control request whose only data byte is the mode.
            return new DeviceCommunicationData(cooler, ValvoNiaPathTokenParser.Instance.CreateToken(ValvoNiaControllerType.FanMode), new[] { (byte)mode });
        }

        private static int CoolerFan(DeviceCommunicationData data, DeviceInstance cooler)
        {
            // Returns -1 for any other device or sensor, a value none of the predicates here
            // compares with, so non-matching readings never pass.
            return data.DeviceInfo == cooler && Is(data, ValvoNiaPathTokenParser.Instance, ValvoNiaSensorType.FanRpm) ? data.Data.ConvertUInt16FromBytes() : -1;
        }

        private static bool Is<T>(DeviceCommunicationData data, BaseDevicePathTokenParser parser, T sensor) where T : struct, IConvertible
        {
            // T is boxed and then cast to Enum because a generic struct cannot be converted
            // directly; a T that is not an enum throws InvalidCastException here. Only the path
            // codes are compared.
            return data.DevicePathToken.PathCode == parser.CreateToken((Enum)(object)sensor).PathCode;
        }
    }
}
