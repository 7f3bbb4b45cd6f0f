using System;
using System.Data;
using System.Linq;
using meldaRel;
using MDTComm;
using Microsoft.Win32;
using Xunit;

namespace telviRo.Tests.MeldaRel
{
    /// <summary>
    /// Device registration as telviRo's setup does it (sign-in, service, RegisterDevice), and the
    /// refusals of a wrong password, of an unregistered device and of a registration.
    /// </summary>
    public class DeviceRegistrationTests : CommunicationsTest
    {
        [Fact]
        public void TheServerKeepsTheRegisteredDeviceAndTheClientItsIdEncrypted()
        {
            DataTable services = Communications.VerifyUserAccount(ServerData.UserName, ServerData.Password);
            // Only row 0 is compared; its SERVICE_ID comes back as a decimal, hence the cast.
            Assert.Equal(new object[] { (decimal)ServerData.ServiceId }, new[] { services.Rows[0]["SERVICE_ID"] });
            // VerifyUserAccount sets CurrentUserID from the server's answer.
            Assert.Equal(ServerData.UserId, Communications.CurrentUserID);
            // CurrentServiceID has to be set before RegisterDevice, since the server checks the
            // user against this service.
            Communications.CurrentServiceID = ServerData.ServiceId;

            Assert.True(Communications.RegisterDevice("Medic 7"));

            DataRow device = Assert.Single(this.Received.Tables["DEVICES"].Rows.Cast<DataRow>());
            Assert.Equal("Medic 7", device["DEVICE_NAME"]);
            Assert.Equal(ServerData.ServiceId, device["SERVICE_ID"]);
            Assert.Equal(ServerData.UserId, device["CREATED_BY"]);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\evteZa\\telviRo\\3.0"))
            {
                Assert.Equal("Medic 7", key.GetValue("DeviceCommonName"));
                string stored = (string)key.GetValue("DeviceID");
                Assert.NotEqual(device["MACHINE_ID"], stored);
                // The registry's DeviceID is Base64 of the tripleDES-encrypted MACHINE_ID; it
                // differs from the plain value, and decrypting it gives the server's value back.
                Assert.Equal(device["MACHINE_ID"], new tripleDES().Decrypt(Convert.FromBase64String(stored)));
            }
        }

        [Fact]
        public void AWrongPasswordAnUnregisteredDeviceAndARegistrationForAnotherServiceAreRefused()
        {
            // A wrong password fails as ComCommunicationsException.
            Assert.Throws<ComCommunicationsException>(() => Communications.VerifyUserAccount(ServerData.UserName, "wrong"));

            Communications.VerifyUserAccount(ServerData.UserName, ServerData.Password);
            Communications.CurrentServiceID = ServerData.ServiceId;
            // A sign-in alone is not enough: without RegisterDevice the look-up fails locally with
            // ComConfigurationException.
            var local = Assert.Throws<ComConfigurationException>(() => Communications.LookupPatientName("Rivera"));
            Assert.Equal("Device is not registered.", local.Message);

            // The user may not use service 8: the server refuses the registration, the refusal
            // reaches the caller (ServiceSettingController shows it) and the client keeps no device.
            Communications.CurrentServiceID = 8;
            var refused = Assert.Throws<ComConfigurationException>(() => Communications.RegisterDevice("Medic 8"));
            Assert.Equal("User 31 may not register devices for service 8.", refused.Message);
            Assert.Empty(this.Received.Tables["DEVICES"].Rows);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\evteZa\\telviRo\\3.0"))
                Assert.Null(key?.GetValue("DeviceCommonName"));
        }
    }
}
