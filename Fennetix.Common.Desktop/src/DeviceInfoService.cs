/*
 * Supplies device information: the name comes from Environment.MachineName and the ID is a
 * constant string.
 */
using Fennetix.Common.Settings;
using System;

namespace Fennetix.Common.Desktop
{
    public class DeviceInfoService : IDeviceInfoService
    {
        public string DeviceName => Environment.MachineName;

        public string ID => "PENDIENTE...";
    }
}
