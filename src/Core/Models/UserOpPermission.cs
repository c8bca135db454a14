/*
 * One user's permission mask on one menu, e.g. 13 for u1 on m1.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 用户的菜单操作权限
    /// </summary>
    public class UserOpPermission
    {
        public string Id { get; set; }
        public string? UserId { get; set; }
        public string? LeftMenuId { get; set; }
        public int Permission { get; set; }
    }
}
