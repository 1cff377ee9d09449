// TODO(issue 4): Bluetooth LE transport, written in the next issue.
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Gardenor.Welnovo
{
    /// <summary>
    /// Pen device over Bluetooth LE (inherited PenDevice): the members PenDevice requires and
    /// WelnovoPen calls.
    /// </summary>
    public class BlePenDevice : PenDevice
    {
        public override Task<bool> ConnectAsync(ulong address)
        {
            throw new NotImplementedException();
        }
        public override Task<byte> GetBatteryAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<bool> SetUserIdAsync(string userCustomData)
        {
            throw new NotImplementedException();
        }
        public override Task<string> GetUserIdAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<bool> WriteCustomDataSectorAsync(int sectorIndex, byte[] customData)
        {
            throw new NotImplementedException();
        }
        public override Task<byte[]> GetCustomDataSectorAsync(int sectorIndex)
        {
            throw new NotImplementedException();
        }
        public override void PowerOffAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<bool> SetPenModeAsync(PenWorkingMode mode)
        {
            throw new NotImplementedException();
        }
        public override Task<string> GetVersionAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<byte[]> ReadNewCustomDataAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<bool> WriteNewCustomDataAsync(byte[] customData)
        {
            throw new NotImplementedException();
        }
        public override Task<float> GetMouseMoveCoefficientAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<bool> SetMouseMoveCoefficientAsync(float value)
        {
            throw new NotImplementedException();
        }
        public override Task<PenTypes> GetPenTypeAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<int> GetPressureAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<string> ReadPenSerialNumberAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<byte[]> ReadNewCustomDataUpgradeAsync()
        {
            throw new NotImplementedException();
        }
        public override Task<bool> WriteNewCustomDataUpgradeAsync(byte[] customData)
        {
            throw new NotImplementedException();
        }
        public Task<bool> WritePenSerialNumberAsync(string serialNumber)
        {
            throw new NotImplementedException();
        }
        public Task<bool> GetSensorAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> CalibrationSensorAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> GetCalibrateSensorStatusAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> GetChargeInStatusAsync()
        {
            throw new NotImplementedException();
        }
        public Task<string> GetPressureCalibrationParameterAsync()
        {
            throw new NotImplementedException();
        }
        public Task<string> GetBatteryCalibrationParameterAsync()
        {
            throw new NotImplementedException();
        }
        public Task<string> GetSensorCalibrationParameterAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> EnablePenpointNotificationAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> DisablePenpointNotificationAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> EnableButtonNotificationAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> DisableButtonNotificationAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> EnableMouseNotificationAsync(NotificationStatus enableNotify)
        {
            throw new NotImplementedException();
        }
        public Task<bool> CalibrationPressureRoofAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> GetCalibratePressureRoofStatusAsync()
        {
            throw new NotImplementedException();
        }
        public Task<string> GetPressureRoofCalibrationParameterAsync()
        {
            throw new NotImplementedException();
        }
        public Task<bool> SetTipColorAsync(Color color)
        {
            throw new NotImplementedException();
        }
    }
}
