/*
 * A group's permission mask on one menu; each member gains it, as u1 gains 2 on m1 through g1.
 */
namespace Evrerel.Core.Models
{
    /// <summary>
    /// 用户组的菜单操作权限
    /// </summary>
    public class SystemGroupPermission
    {
        public string Id { get; set; }
        public string? SystemGroupId { get; set; }
        public string? LeftMenuId { get; set; }
        public int Permission { get; set; }
    }
}
