/*
 * A user group; its members and rights sit in separate tables.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 用户组
    /// </summary>
    public class SystemGroup
    {
        public string Id { get; set; }
        public string? Name { get; set; }
    }
}
