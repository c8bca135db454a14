using System;

namespace Evrerel.Core.License
{
    /// <summary>
    /// 许可服务, 由应用程序提供实现
    /// </summary>
    public interface ILicenseManage<T>
    {
        /// <summary>
        /// 当前许可
        /// </summary>
        T CurrentLicense { get; }

        bool LicenseValid();

        DateTimeOffset GetStopDate();

        /// <summary>
        /// 许可即将到期时返回true
        /// </summary>
        bool LicenseExpireSoon();

        /// <summary>
        /// 获取限额
        /// </summary>
        (int employeeLimit, int approverLimit, int computerLimit, int customerLimit) GetLimitQty();
    }
}
