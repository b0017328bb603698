/*
 * Starts a door test with a mode and a lock sensor Href list.
 */
using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface ISupportsDoorTest
    {
        Task DoorStartTest(Guid doorGuid, int mode, string[] lockSensorsHref);
    }
}
