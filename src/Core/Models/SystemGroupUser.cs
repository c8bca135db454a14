/*
 * Joins one user to one group, giving the user that group's permissions.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 用户组成员
    /// </summary>
    public class SystemGroupUser
    {
        public string Id { get; set; }
        public string? SystemGroupId { get; set; }
        public string? UserId { get; set; }
    }
}
