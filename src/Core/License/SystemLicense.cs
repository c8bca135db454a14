namespace Evrerel.Core.License
{
    /// <summary>
    /// 系统许可
    /// </summary>
    public class SystemLicense
    {
        /// <summary>
        /// 与菜单的 SystemCatalogId 对应
        /// </summary>
        public string? SystemId { get; set; }
    }
}
