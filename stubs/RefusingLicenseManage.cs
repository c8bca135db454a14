// Stand-in for the licence service that an application hands in: it always refuses the licence.
using System;
using Evrerel.Core.License;

namespace Stubs
{
    public class RefusingLicenseManage : ILicenseManage<SystemLicense>
    {
        public RefusingLicenseManage(string? systemId)
        {
            CurrentLicense = new SystemLicense() { SystemId = systemId };
        }

        public SystemLicense CurrentLicense { get; }

        public bool LicenseValid()
        {
            return false;
        }

        public DateTimeOffset GetStopDate()
        {
            return DateTimeOffset.MinValue;
        }

        public bool LicenseExpireSoon()
        {
            return false;
        }

        public (int employeeLimit, int approverLimit, int computerLimit, int customerLimit) GetLimitQty()
        {
            return (0, 0, 0, 0);
        }
    }
}
